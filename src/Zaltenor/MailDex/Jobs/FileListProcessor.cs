/*
 * Loads headers for an explicit list of paths instead of scanning a folder, reusing OpenFolder's
 * handlers. Entries that parse as container paths are read through HanldleMailsST. Other entries
 * go to incomingFile as single files, with the list length as the file total for progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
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
    public class FileListProcessor : OpenFolder
    {
        private ICollection<string> filesToProcess;

        public FileListProcessor(ICollection<string> files)
            : base(null, false)
        {
            this.filesToProcess = files;
        }

        /// <summary>
        /// Stop does nothing, so the run ends only through the worker's cancellation flag.
        /// </summary>
        public override void Stop() //Оставить пустым
        {
        }

        public override bool Run(BackgroundWorker bgw)
        {
            bool bRes = true;

            // The stopwatch and worker must be set before any handler runs, because HanldleMailsST
            // resets the stopwatch and returns false without a worker.
            stopWatch = Stopwatch.StartNew();
            bgWorker = bgw;
            begin = DateTime.Now;
            bgWorker.ReportProgress(0, Localizer.Action_EnumFiles_Name);

            DirHelper.WIN32_FIND_DATAW fileInfo = new DirHelper.WIN32_FIND_DATAW();
            fileInfo.dwReserved0 = filesToProcess.Count;

            foreach (var oneFile in filesToProcess)
            {
                MailContainerPath p;

                if (MailContainerPath.TryParse(oneFile, out p))
                {
                    //Attachment files are files in S!xxx directory. However parsed here
                    //contain file paths NOT of attachments. So we override these defaul settings:
                    p.Recursively = false;

                    HanldleMailsST(p);
                }
                else
                {
                    incomingFile(oneFile, fileInfo);
                }
            }
            bgWorker.ReportProgress(100, Localizer.Action_EnumComplete);

            return bRes;
        }
    }
}
