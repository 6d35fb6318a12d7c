/*
 * Tokens of the "searchLocations" configuration: a location path may start with one of the folder
 * tokens, which the import wizard replaces with the user's special folder, and a path that holds
 * SubDir is searched with its subfolders.
 */
namespace MailIndexer
{
    public static class Constants
    {
        public const string ApplicationData = "%APPDATA%";
        public const string LocalApplicationData = "%LOCALAPPDATA%";
        public const string MyDocuments = "%MYDOCUMENTS%";
        /// <summary>Compared with a lowercased path.</summary>
        public const string SubDir = "profiles";
    }
}
