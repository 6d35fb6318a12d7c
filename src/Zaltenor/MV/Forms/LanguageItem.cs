namespace Zaltenor.MV.Forms
{
    /// <summary>
    /// A language of the settings dialog's list: the name of its file in the languages folder.
    /// </summary>
    internal class LanguageItem
    {
        public LanguageItem(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; private set; }

        public override string ToString()
        {
            return FileName;
        }
    }
}
