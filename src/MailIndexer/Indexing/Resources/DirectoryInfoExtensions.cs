/*
 * Adds file filters to DirectoryInfo that are used while scanning project folders.
 * GetFilesByExtensions keeps files whose lowercased extension is in a given list, plus
 * extensionless files whose lowercased full path contains "thunderbird". GetNoExtFiles keeps files
 * with no extension.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System;

namespace MailIndexer.Indexing.Resources
{
    public static class DirectoryInfoExtensions
    {
        public static IEnumerable<FileInfo> GetFilesByExtensions(this DirectoryInfo dir, params string[] extensions)
        {
            if (extensions == null)
                throw new ArgumentNullException("extensions");
            // List entries must be lowercase and include the dot, such as ".mbox", since
            // FileInfo.Extension includes it. Enumeration is lazy and covers only the top level of
            // the folder.
            return dir.EnumerateFiles().Where(f => extensions.Contains(f.Extension.ToLower()) || (f.FullName.ToLower().Contains("thunderbird") && string.IsNullOrEmpty(Path.GetExtension(f.Name).ToLower())));            
        }

        public static IEnumerable<FileInfo> GetNoExtFiles(this DirectoryInfo dir)
        {
            return dir.EnumerateFiles().Where(f => string.IsNullOrWhiteSpace(f.Extension.Trim()));
        }
    }
}
