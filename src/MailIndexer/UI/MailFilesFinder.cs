/*
 * Builds a flat list of mail files under a folder, descending into every subfolder when recur is
 * true. Paths containing Localizer.Outlook_folder_ are searched with GetNoExtFiles, and all others
 * with GetFilesByExtensions over exts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using MailIndexer.Indexing.Resources;
using log4net;

namespace MailIndexer.UI
{
    public class MailFilesFinder
    {
        static readonly ILog log = LogManager.GetLogger(typeof(MailFilesFinder));

        public static IEnumerable<FileInfo> SearchLocation(string location, IList<string> exts, bool recur = false)
        {
            var fileList = new List<FileInfo>();
            DirectoryInfo dir = new DirectoryInfo(location);
            if (!dir.Exists)
                throw new ArgumentException(Localizer.Specified_folder_location_does_not_exist_);
            try
            {
                IEnumerable<FileInfo> foundFiles = null;
                // Only the path is lowercased, so this matches only if the Localizer text is
                // lowercase too.
                if (location.ToLower().Contains(Localizer.Outlook_folder_))
                    foundFiles = dir.GetNoExtFiles();
                else
                    foundFiles = dir.GetFilesByExtensions(exts.ToArray());

                fileList.AddRange(foundFiles);
                if (recur)
                {
                    foreach (DirectoryInfo subdir in dir.GetDirectories())
                        fileList.AddRange(SearchLocation(subdir.FullName, exts, recur));
                }
            }
            catch (UnauthorizedAccessException uaex)
            {
                log.Error("mailIndexer exception: ", uaex);
            }
            return fileList;
        }
    }
}
