/*
 * Holds the target of one search: the index directory that Query opens, an optional resource path
 * filter with a flag saying whether it names a directory, and a mail folder.
 */
using MailIndexer.Indexing.Resources;

namespace MailIndexer.Search
{
    public class SearchSubject
    {
        private MailFolder mailFolder;

        public MailFolder MailFolder
        {
            get
            {
                return mailFolder;
            }
            set
            {
                mailFolder = value;
            }
        }

        private string dbPath;

        public string DbPath
        {
            get
            {
                return dbPath;
            }
            set
            {
                dbPath = value;
            }
        }

        private string resPath;

        public string ResPath
        {
            get
            {
                return resPath;
            }
            set
            {
                resPath = value;
            }
        }

        /// <summary>
        /// CreateConstantQuery uses this flag: when true, ResPath is matched as a wildcard pattern,
        /// and when false, as one exact file path term.
        /// </summary>
        bool isDirectory;
        public bool IsDirectory
        {
            get
            {
                return isDirectory;
            }
            set
            {
                isDirectory = value;
            }
        }
    }
}
