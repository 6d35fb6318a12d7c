/*
 * Zaltenor.Toys.MailContainerPath: one path string for "a mail container file + a folder inside
 * it", written "<file>::<folder>" (an entry list may follow after '|'). Folder paths use '\' as
 * separator and "\" for the root; '/', '\', '|' and '%' inside a folder name are escaped as
 * %2F, %5C, %7C and %25.
 */
using System;

namespace Zaltenor.Toys
{
    public class MailContainerPath
    {
        public const string Separator = "::";
        public const string FolderSeparator = "\\";

        public MailContainerPath(string filePath, string folder, bool recursively)
        {
            FilePath = filePath;
            Folder = folder;
            Recursively = recursively;
        }

        public string FilePath { get; set; }
        public string Folder { get; set; }
        public bool Recursively { get; set; }

        /// <summary>"C:\a.pst::\Inbox|e1" gives FilePath "C:\a.pst", Folder "\Inbox"; false without "::".</summary>
        public static bool TryParse(string path, out MailContainerPath result)
        {
            result = null;
            if (string.IsNullOrEmpty(path))
                return false;
            int sep = path.IndexOf(Separator, StringComparison.Ordinal);
            if (sep <= 0)
                return false;
            string folder = path.Substring(sep + Separator.Length);
            int pipe = folder.IndexOf('|');
            if (pipe >= 0)
                folder = folder.Substring(0, pipe);
            result = new MailContainerPath(path.Substring(0, sep), folder.Length == 0 ? FolderSeparator : folder, false);
            return true;
        }

        /// <summary>The parsed path, or null when path is no container path.</summary>
        public static MailContainerPath Parse(string path)
        {
            MailContainerPath result;
            return TryParse(path, out result) ? result : null;
        }

        public static string MakeString(string filePath, string folderPath)
        {
            return filePath + Separator + (string.IsNullOrEmpty(folderPath) ? FolderSeparator : folderPath);
        }

        /// <summary>The folder path of a subfolder: "\Inbox" + "a/b" gives "\Inbox\a%2Fb".</summary>
        public static string CombinePath(string folderPath, string name)
        {
            return (folderPath ?? string.Empty).TrimEnd('\\') + FolderSeparator + EscapeName(name);
        }

        /// <summary>The last (still escaped) name of a folder path; empty for the root.</summary>
        public static string GetLastFolder(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath))
                return string.Empty;
            string trimmed = folderPath.TrimEnd('\\');
            return trimmed.Substring(trimmed.LastIndexOf('\\') + 1);
        }

        public static string EscapeName(string name)
        {
            return (name ?? string.Empty).Replace("%", "%25").Replace("/", "%2F").Replace("\\", "%5C").Replace("|", "%7C");
        }

        public override string ToString()
        {
            return MakeString(FilePath, Folder);
        }
    }
}
