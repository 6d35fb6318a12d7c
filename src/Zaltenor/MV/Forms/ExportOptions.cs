namespace Zaltenor.MV.Forms
{
    /// <summary>
    /// What the export subject dialog exports.
    /// </summary>
    public enum ExportSubject
    {
        MailListSelection,
        ProjectTreeSelection
    }

    /// <summary>
    /// The project tree selection offered to the export subject dialog: its folder, item count and
    /// option (taken as checked or not by the dialog).
    /// </summary>
    internal class ExportOptions
    {
        internal enum SourceKind
        {
            Project,
            Folder
        }

        private readonly string folderName;
        private readonly long itemCount;
        private readonly string optionLabel;
        private readonly SourceKind sourceKind;
        private bool optionChecked;

        internal ExportOptions(string folderName, long itemCount, string optionLabel, SourceKind sourceKind, bool optionChecked)
        {
            this.folderName = folderName;
            this.itemCount = itemCount;
            this.optionLabel = optionLabel;
            this.sourceKind = sourceKind;
            this.optionChecked = optionChecked;
        }

        internal string GetFolderName() { return folderName; }

        internal long GetItemCount() { return itemCount; }

        internal string GetOptionLabel() { return optionLabel; }

        internal SourceKind GetSourceKind() { return sourceKind; }

        internal bool GetOptionChecked() { return optionChecked; }

        internal void SetOptionChecked(bool value) { optionChecked = value; }
    }
}
