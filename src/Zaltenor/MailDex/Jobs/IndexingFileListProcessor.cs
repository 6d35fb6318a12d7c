/*
 * Processes a file list exactly as FileListProcessor does, while also carrying a Project and a
 * Resource given at construction.
 */
using System.Collections.Generic;
using Zaltenor.MailDex.Detail;
using Zaltenor.Mail;
using Zaltenor.Toys;
using log4net;
using MailIndexer.Indexing.Resources;
using MailIndexer.ProjectManagement;
using Zaltenor.Mail.Classes;
using Zaltenor.MV.Mail;

namespace Zaltenor.MailDex.Jobs
{
    public class IndexingFileListProcessor : FileListProcessor
    {
        /// <summary>
        /// Settable after construction; nothing in this class reads them.
        /// </summary>
        public Project Project { get; set; }
        public Resource Resource { get; set; }

        public IndexingFileListProcessor(ICollection<string> files, Project project, Resource resource) : base(files)
        {
            this.Project = project;
            this.Resource = resource;
        }
    }
}
