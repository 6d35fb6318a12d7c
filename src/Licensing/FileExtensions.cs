using System.Drawing;

namespace Licensing
{
    /// <summary>
    /// The pictures of the file-association dialog. The art is missing; the label shows none.
    /// </summary>
    internal static class FileExtensions
    {
        internal static Image M()
        {
            return null;
        }
    }
}
