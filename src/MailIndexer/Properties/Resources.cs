/*
 * The query form's toolbar art. The images are not in the repository, so each one is a blank
 * 32x32 placeholder.
 */
using System.Drawing;

namespace MailIndexer.Properties
{
    internal static class Resources
    {
        private static Bitmap Blank() => new Bitmap(32, 32);

        internal static Bitmap AddClause => Blank();
        internal static Bitmap AddGroup => Blank();
        internal static Bitmap Remove => Blank();
        internal static Bitmap Find => Blank();
        internal static Bitmap Save => Blank();
        internal static Bitmap SaveAsNew => Blank();
        internal static Bitmap Delete => Blank();
    }
}
