/*
 * Opens the messages named by a set of mail links, reading only the listed entries of a container
 * where a link asks for that. Run collects the links into a CollectList and then handles each
 * resulting path. Container paths go through HanldleMailsST with the current path held in
 * container, and the ForEachHeader override uses it to pick entries. Other paths go to
 * incomingFile as single files.
 */
using Zaltenor.Mail;
using Zaltenor.Mail.Attachments;
using Zaltenor.MailDex.Jobs;
using Zaltenor.Toys;
using log4net;
using MailDex.Lib.Readers;
using System;
using System.Collections.Generic;

namespace App.Collect
{
    internal class CollectLinksJob : OpenFolder
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(CollectLinksJob));

        private ICollection<MailLink> linksToProcess;
        /// <summary>
        /// Set only while HanldleMailsST runs for one container path and null otherwise, so
        /// ForEachHeader knows which link it serves.
        /// </summary>
        private Zaltenor.Mail.Classes.CollectPath container;

        public CollectLinksJob(ICollection<MailLink> links)
            : base(null, false)
        {
            this.linksToProcess = links;
        }

        public override void Stop() //Оставить пустым
        {
        }

        public override bool Run(System.ComponentModel.BackgroundWorker bgw)
        {
            bool bRes = true;

            stopWatch = System.Diagnostics.Stopwatch.StartNew();
            bgWorker = bgw;
            begin = DateTime.Now;
            bgWorker.ReportProgress(0, Zaltenor.MailDex.Localizer.Action_EnumFiles_Name);

            DirHelper.WIN32_FIND_DATAW fileInfo = new DirHelper.WIN32_FIND_DATAW();
            // The link count before merging serves as the file total for progress.
            fileInfo.dwReserved0 = linksToProcess.Count;

            var mergedLinksByHashs = new Zaltenor.Mail.Classes.CollectList();
            foreach (MailLink link in this.linksToProcess)
            {
                mergedLinksByHashs.Add(link);
            }

            foreach (Zaltenor.Mail.Classes.CollectPath link in mergedLinksByHashs)
            {
                MailContainerPath p;

                if (MailContainerPath.TryParse(link.Path, out p))
                {
                    this.container = link;
                    HanldleMailsST(p);
                    this.container = null;
                }
                else
                {
                    incomingFile(link.Path, fileInfo);
                }
            }

            bgWorker.ReportProgress(100, Zaltenor.MD.Localizer.Action_EnumComplete);
            return bRes;
        }

        /// <summary>
        /// Containers met as plain files are opened as well.
        /// </summary>
        protected override bool ProcessContainers
        {
            get
            {
                return true;
            }

        }

        protected override void ForEachHeader(IReader reader, HeaderAction action, bool recursive)
        {
            // When the link does not ask for the whole container, only its Entries are read one by
            // one. Each header is passed as matched, and cancellation is checked after each entry.
            if (this.container != null && this.container.LoadAll == false)
            {
                foreach (var fileName in this.container.Entries)
                {
                    IMailItem item = null;

                    Log.Debug(Zaltenor.MD.Localizer.SP_LoadEmailFromPST);
                    item = new Zaltenor.MV.Mail.MessageMailItem(reader.ReadMessage(fileName), reader.FilePath);

                    if (item != null)
                    {
                        MailHeader h = item.Header;

                        action(h, true);
                    }
                    if (bgWorker != null && bgWorker.CancellationPending)
                        break;
                }

                return;
            }
            // else try to read all items
            base.ForEachHeader(reader, action, recursive);
        }
    }
}
