/*
 * Pairs a file with a selection flag for the import list.
 */
using System.Collections.Generic;
using System.IO;

namespace MailIndexer.UI
{
    public class CheckedFileInfo
    {
        FileInfo fileInfo;
        bool check;

        public FileInfo FileInfo
        {
            get { return fileInfo; }
            set { fileInfo = value; }
        }
        
        public bool Checked
        {
            get { return check; }
            set { check = value; }
        }

        /// <summary>
        /// Wraps each file, in list order, with Checked set to true, so a fresh list starts fully
        /// selected.
        /// </summary>
        public static List<CheckedFileInfo> FromFileInfos(List<FileInfo> fileInfos)
        {
            List<CheckedFileInfo> checkedFileInfos = new List<CheckedFileInfo>();
            fileInfos.ForEach(p => checkedFileInfos.Add(new CheckedFileInfo { Checked = true, FileInfo = p }));
            return checkedFileInfos;
        }
    }
}
