/*
 * Loads mail headers from a folder, a single mail file or a container file into headerList on a
 * BackgroundWorker, and hands them to the UI in batches. Run picks the route from the path:
 * folders are scanned through DirHelperMT with incomingFile as the handler, message files are
 * opened one at a time, and containers are read through a ReaderFactory reader. Header and Action
 * receive the headers, swap headerList for a new list, send the old one with ReportProgress, and
 * wait until the receiver has emptied it. Stop halts the scan and closes the open reader.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.ComponentModel;
using System.Threading;
using Zaltenor.Toys;
using Zaltenor.Mail;
using Zaltenor.MV.Mail;
using Zaltenor.MD;
using MailDex.Lib.Readers;
using MailDex.Lib.PST.Messaging;
using MailDex.Lib.Messaging;
using log4net;

namespace Zaltenor.MailDex.Jobs
{
    public class OpenFolder : IJob
    {
        protected int HeaderCounter { get; set; } = 0;

        /// <summary>
        /// Expected number of headers, used as the percent base in Header; zero turns that percent
        /// off.
        /// </summary>
        protected virtual int TotalEmails { get; set; } = 0;

        public bool OpenAttachment { get; set; } = false;

        public bool OpenFromAnotherApp { get; set; } = false;

        /// <summary>
        /// Once 20 headers have arrived, a batch is also sent between multiples of 20 when the
        /// stopwatch reaches 4 seconds.
        /// </summary>
        private const int CHECK_TIMER_MS = 4000;

        /// <summary>
        /// Kept in a field so Stop can close the reader that
        /// OpenSelectedAttachments(MailContainerPath) is reading from.
        /// </summary>
        IReader reader = null;

        string path;
        bool recursively;

        public string FirstFile { get; set; } = null;

        public bool OpenFile { get; set; } = false;

        /// <summary>
        /// countFileNames is the total from the last handler call's dwReserved0. countFileIncome
        /// counts message files seen, less those that failed to open. countSearchedFiles counts
        /// files checked by ApplySearch.
        /// </summary>
        private int countFileNames = 0;
        private int countFileIncome = 0;
        private int countSearchedFiles = 0;
        private int numEmailsFound = 0;

        private const int CHECK_TIMER_S = 1;

        protected System.DateTime begin = System.DateTime.MinValue;
        private List<string> fileNames = new List<string>();
        protected BackgroundWorker bgWorker;
        protected ManualResetEvent cancelEvent = new ManualResetEvent(false);

        private DirHelperMT DirHelperMT = null;

        protected Stopwatch stopWatch = null;

        /// <summary>
        /// Time of the last progress report; every report path requires more than CHECK_TIMER_S
        /// seconds to have passed since it.
        /// </summary>
        private DateTime prevTime = System.DateTime.Now;

        /// <summary>
        /// Buffer of headers not yet sent. It is replaced rather than cleared when a batch goes
        /// out, and the receiver owns the list it was sent.
        /// </summary>
        public List<MailHeader> headerList = new List<MailHeader>();

        public OpenFolder(string path, bool recursively)
        {
            this.path = path;
            this.recursively = recursively;
            this.OpenAttachment = false;
        }

        /// <summary>
        /// Subclasses turn search on. Then only headers for which ApplySearch returns true are
        /// kept, and the progress text counts searched files.
        /// </summary>
        protected virtual bool IsSearchEnabled => false;

        protected virtual bool ApplySearch(MailHeader header, IMailItem item)
        {
            return true;
        }

        /// <summary>
        /// Stops a folder scan and closes the container reader; the list-based subclasses override
        /// it with an empty body.
        /// </summary>
        public virtual void Stop()
        {
            if (this.DirHelperMT != null)
            {
                this.DirHelperMT.go = false;
            }

            if (reader != null)
            {
                reader.Close();
            }
        }

        public virtual bool Run(BackgroundWorker bgw)
        {
            bool bRes = true;
            
            this.stopWatch = Stopwatch.StartNew();
            this.bgWorker = bgw;
            this.begin = DateTime.Now;
            this.bgWorker.ReportProgress(0, Localizer.Action_EnumFiles_Name);

            EnumerationTotalObtainedData totalObtaiedData = new EnumerationTotalObtainedData
            {
                TotalEmails = this.TotalEmails,
            };

            // Passes TotalEmails to the receiver in an EnumerationTotalObtainedData object, after
            // the status string sent just above.
            this.bgWorker.ReportProgress(0, totalObtaiedData);

            MailContainerPath p;
            // A path that parses as a container path names a folder inside a mail file; the scan
            // depth comes from the job, not from the parsed path.
            if (MailContainerPath.TryParse(this.path, out p))
            {
                p.Recursively = this.recursively;

                // Example: C:\Mail\Box.PST gives .PST, then pst after lowering and trimming. That
                // value must equal one format's GetExtension result to take the reader-based
                // loader; anything else goes through HanldleMailsST.
                var ext = Path.GetExtension(p.FilePath).ToLower().Trim('.').Trim();
                if (ext == MailFileFormat.PST.GetExtension() || ext == MailFileFormat.NSF.GetExtension() || ext == MailFileFormat.BINMBOX.GetExtension() || ext == MailFileFormat.OST.GetExtension() || ext == MailFileFormat.MSG.GetExtension())
                {
                    this.OpenSelectedAttachments(p);
                }
                else
                {
                    this.HanldleMailsST(p);
                }

            }
            else if (File.Exists(this.path) || Directory.Exists(this.path))
            {
                bool isDirectory = false;
                try
                {
                    FileAttributes attr = File.GetAttributes(this.path);

                    if ((attr & FileAttributes.Directory) != 0)
                    {
                        // A given FirstFile is opened before the scan so that it shows first;
                        // incomingFile later skips it so it is not loaded twice.
                        if ((!string.IsNullOrEmpty(this.FirstFile) && !this.OpenAttachment && !this.OpenFromAnotherApp))
                        {
                            this.OpenSelectedAttachments(this.FirstFile, new DirHelper.WIN32_FIND_DATAW());
                        }

                        isDirectory = true;
                        // Stored in a field so Stop can clear its go flag while ScanDir blocks
                        // this thread.
                        this.DirHelperMT = new DirHelperMT();

                        if (!this.OpenFromAnotherApp)
                        {
                            // Blocks until the scan ends, is stopped, or incomingFile returns
                            // false on cancellation; ProcessContainers decides whether container
                            // files are queued.
                            this.DirHelperMT.ScanDir(this.path, new DirHelper.FileHandler(this.incomingFile), this.recursively, this.ProcessContainers);
                        }

                        this.bgWorker.ReportProgress(100, Localizer.Action_EnumFiles_Complete);
                    }
                }
                catch (Exception ex)
                {
                    // A failure in the folder branch is traced and makes Run return false, but the
                    // extension checks below still run.
                    Tracer.TraceException(ex, Localizer.Action_EnumMails_LoadErr + Environment.NewLine + this.path, ErrorLevel.WARN);
                    bRes = false;
                }

                string ext = Path.GetExtension(this.path).ToLower().Trim('.').Trim();
                // A path containing .mailbox with no extension is read as a mailbox container.
                bool dotMailbox = this.path.ToLower().Contains(".mailbox") && String.IsNullOrEmpty(ext);
                if (ext == MailFileFormat.PST.GetExtension() || ext == MailFileFormat.NSF.GetExtension() || ext == MailFileFormat.BINMBOX.GetExtension() || ext == MailFileFormat.OST.GetExtension() || ext == MailFileFormat.MSG.GetExtension())
                {
                    this.OpenSelectedAttachments(new MailContainerPath(this.path, "[ROOT]", this.recursively));
                }
                else if ((!isDirectory && Zaltenor.Mail.Helper.GetFileTypeByExtension(this.path) == MailFileFormat.PST || Zaltenor.Mail.Helper.GetFileTypeByExtension(this.path) == MailFileFormat.BINMBOX)
                            || dotMailbox)
                {
                    this.HanldleMailsST(new MailContainerPath(this.path, "[ROOT]", this.recursively));
                }
            }

            if (this.bgWorker.CancellationPending)
            {
                this.headerList.Clear();
            }

            this.bgWorker = null;

            return bRes;
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(OpenFolder));

        /// <summary>
        /// Reads the one message in a single mail file and passes its header to action, returning
        /// true only when a header was passed. Single throws when the file holds zero or several
        /// messages, and every exception is swallowed, which gives false.
        /// </summary>
        private bool OpenSelectedAttachments(string pathToAttachment, HeaderAction action)
        {

            bool bRes = false;

            try
            {
                using (IReader rdr = global::MailDex.Lib.Readers.ReaderFactory.GetReader(pathToAttachment))
                {

                    IEnumerable<Message> foundMessages = rdr.ReadMessages(rdr.RootFolder, false);
                    MessageMailItem item = new MessageMailItem(foundMessages.Single(), pathToAttachment);

                    if (foundMessages.Any())
                    {
                        if (this.IsSearchEnabled)
                        {
                            // With search on, the header is passed with the ApplySearch result as
                            // its matched flag, and the file counts as searched either way.
                            bool match = this.ApplySearch(item.Header, item);
                            bRes = true;

                            action(item.Header, match);
                            this.countSearchedFiles++;

                        }
                        else
                        {
                            bRes = true;
                            action(item.Header, true);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return bRes;
        }

        // отображение писем
        protected virtual void ForEachHeader(IReader reader, HeaderAction action, bool recursive)
        {
            // Passes every message in the root folder, and in subfolders when recursive is set, to
            // action as a matched header; CollectLinksJob overrides this to read selected entries.
            foreach (Message msg in reader.ReadMessages(reader.RootFolder, recursive))
            {
                MailHeader h = MessageToMailHeader.Wrap(msg, reader.FilePath); 

                action(h, true);
            }
        }

        /// <summary>
        /// Callback for container reading. It buffers the header, counts it, and decides whether to
        /// send a batch or a progress text.
        /// </summary>
        private void Header(MailHeader mailheader, bool matched)
        {
            int curProgress = 0;
            if (mailheader != null)
            {
                // Without search every header is kept; with search only matched ones are.
                if (this.IsSearchEnabled && matched || !this.IsSearchEnabled)
                {
                    this.headerList.Add(mailheader);
                }
            }

            if (matched)
            {
                numEmailsFound++;
            }

            this.HeaderCounter++;

            // The percent base is the smaller of DisplayResultsLimit and TotalEmails. Example:
            // with TotalEmails 500 and a limit of 1000, the 50th header gives 50 * 100 / 500 = 10.
            int maxEmailsAllowed = AppContext.Settings.DisplayResultsLimit > this.TotalEmails ? this.TotalEmails : AppContext.Settings.DisplayResultsLimit;
            int uiPercentCapped =  this.TotalEmails != 0 ? (this.HeaderCounter * 100) / maxEmailsAllowed : 0;

            // The first 19 headers and every 20th one may send a batch at once, subject to the
            // one-second gap.
            if (this.HeaderCounter < 20 || this.HeaderCounter % 20 == 0)
            {
                if (this.headerList.Count > 0 && !this.bgWorker.CancellationPending && (DateTime.Now - this.prevTime > new TimeSpan(0, 0, CHECK_TIMER_S)))
                {
                    List<MailHeader> tmpHeaders = this.headerList;
                    this.headerList = new List<MailHeader>();

                    // ReportProgress raises ProgressChanged through the worker's synchronization
                    // context, so this thread waits in 10 ms steps until the receiver has emptied
                    // the list. A receiver that never clears it blocks the job.
                    this.bgWorker.ReportProgress(uiPercentCapped, tmpHeaders);
                    this.prevTime =  DateTime.Now;

                    while (tmpHeaders.Count != 0)
                    {
                        Thread.Sleep(10);
                    }
                }
                // Timing of the 4-second window starts at the 20th header, after HanldleMailsST
                // has reset the stopwatch.
                if (this.HeaderCounter == 20)
                {
                    this.stopWatch.Start();
                }

                if (this.IsSearchEnabled && (DateTime.Now - this.prevTime > new TimeSpan(0, 0, CHECK_TIMER_S)) && this.HeaderCounter % 20 == 0)
                {
                    this.bgWorker.ReportProgress(uiPercentCapped, GetProgressMessage(numEmailsFound, this.countSearchedFiles));
                    this.prevTime =  DateTime.Now;
                }
            }
            else
            {
                // Between multiples of 20, a batch is sent only once the stopwatch has run 4
                // seconds; the stopwatch is then reset and restarted to begin the next window.
                if (this.stopWatch.ElapsedMilliseconds >= CHECK_TIMER_MS)
                {
                    this.stopWatch.Reset();

                    if (!this.bgWorker.CancellationPending)
                    {
                        if (this.headerList.Count > 0 && (DateTime.Now - this.prevTime > new TimeSpan(0, 0, CHECK_TIMER_S)))
                        {
                            List<MailHeader> tmp = this.headerList;
                            this.headerList = new List<MailHeader>();

                            this.bgWorker.ReportProgress(uiPercentCapped, tmp);
                            this.prevTime =  DateTime.Now;

                            while (tmp.Count != 0)
                            {
                                Thread.Sleep(10);
                            }
                        }

                        if (this.IsSearchEnabled && (DateTime.Now - this.prevTime > new TimeSpan(0, 0, CHECK_TIMER_S)))
                        {
                            this.bgWorker.ReportProgress(uiPercentCapped, GetProgressMessage(numEmailsFound, this.countSearchedFiles));
                            this.prevTime =  DateTime.Now;
                        }
                    }

                    this.stopWatch.Start();
                }
                else
                {
                    if (this.IsSearchEnabled)
                    {
                        // With search on, the percent is headers per searched file rather than per
                        // expected email, and no batch is sent on this path.
                        uiPercentCapped = this.countSearchedFiles != 0 ? (this.HeaderCounter * 100) / this.countSearchedFiles : 0;
                        if (this.HeaderCounter % 20 == 0)
                        {
                            if ((DateTime.Now - this.prevTime > new TimeSpan(0, 0, CHECK_TIMER_S)))
                            {
                                this.bgWorker.ReportProgress(uiPercentCapped, GetProgressMessage(numEmailsFound, this.countSearchedFiles));
                                this.prevTime =  DateTime.Now;
                            }
                        }
                        return;
                    }
                    else
                    {
                        // curProgress starts at 0 on every call, so any nonzero percent leads to a
                        // count text, still limited to one per second.
                        if (uiPercentCapped != curProgress)
                        {
                            curProgress = uiPercentCapped;
                            if ((DateTime.Now - this.prevTime > new TimeSpan(0, 0, CHECK_TIMER_S)))
                            {
                                this.bgWorker.ReportProgress(uiPercentCapped, GetProgressMessage(this.HeaderCounter, this.TotalEmails));
                                this.prevTime =  DateTime.Now;
                            }
                        }
                    }
                }
            }
        }

        protected virtual string GetProgressMessage(int nMsg, int nFiles)
        {
            return String.Format(Localizer.Action_EnumMails_Progress + global::MailDex.Lib.Common.END_OF_SENTENCE, nMsg, nFiles);
        }

        protected virtual bool ProcessContainers
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Builds headers directly from the reader's messages for one container folder and all its
        /// subfolders, feeding each to Header. The reader is closed in finally even on failure, but
        /// exceptions are not caught here and leave through Run.
        /// </summary>
        private void OpenSelectedAttachments(MailContainerPath path)
        {
            try
            {
                this.reader = global::MailDex.Lib.Readers.ReaderFactory.GetReader(path.FilePath);

                Folder folder = this.reader.GetFolder(path.Folder);

                foreach (var message in this.reader.ReadMessages(folder, true))
                {
                    // Cancellation is checked before each message, so a cancel stops reading at
                    // the next one.
                    if (this.bgWorker != null && this.bgWorker.CancellationPending)
                        break;

                    // Tag keeps the source message object on the header; sizes and times are
                    // copied as the reader reports them.
                    MailHeader h = new MailHeader()
                    {
                        Subject = message.Subject,
                        SubmitTime = message.SubmittedTime,
                        HasAttachments = message.HasAttachments,
                        From = new MailAddress(message.FromName, message.FromEmailAddress, MailAddressType.SMTP),
                        SourceFormat = Zaltenor.Mail.Helper.GetFileTypeByExtension(path.FilePath),
                        SourcePath = path.FilePath,
                        Size = (long)message.Size,
                        SizeKB = message.SizeKB,
                        DeliveryTime = message.DeliveryTime,
                        Tag = message
                    };

                    // Recipient lists are set only when the message has at least one entry,
                    // leaving To, CC or BCC unset otherwise; every address is typed SMTP.
                    if (message.To != null && message.To.Count > 0)
                    {
                        MailAddresses list = new MailAddresses();
                        foreach (var recipient in message.To)
                        {
                            list.Add(new MailAddress(recipient.DisplayName, recipient.EmailAddress, MailAddressType.SMTP));
                        }
                        h.To = list;
                    }

                    if (message.CC != null && message.CC.Count > 0)
                    {
                        MailAddresses list = new MailAddresses();
                        foreach (var recipient in message.CC)
                        {
                            list.Add(new MailAddress(recipient.DisplayName, recipient.EmailAddress, MailAddressType.SMTP));
                        }
                        h.CC = list;
                    }

                    if (message.BCC != null && message.BCC.Count > 0)
                    {
                        MailAddresses list = new MailAddresses();
                        foreach (var recipient in message.BCC)
                        {
                            list.Add(new MailAddress(recipient.DisplayName, recipient.EmailAddress, MailAddressType.SMTP));
                        }
                        h.BCC = list;
                    }
                    this.Header(h, true);
                }
            }
            finally
            {
                if (this.reader != null)
                {
                    this.reader.Close();
                }
            }

        }
        /// <summary>
        /// Reads one container, or the fileNames list when cont_path is null, feeding the headers
        /// to Header. It returns false only when there is no worker or a cancel is pending; read
        /// errors are traced and still give true.
        /// </summary>
        protected bool HanldleMailsST(MailContainerPath cont_path)
        {
            Log.DebugFormat(Zaltenor.MD.Localizer.OpenFolder_HanldleMailsST_cont_pathFormat, cont_path);
            if (this.bgWorker == null)
                return false;
            if (this.bgWorker.CancellationPending)
                return false;

            // Stops and zeroes the stopwatch before reading; Header restarts it when HeaderCounter
            // reaches 20 and after each 4-second send.
            this.stopWatch.Reset();

            this.bgWorker.ReportProgress(0, Localizer.Action_EnumMails_Name);

            Log.Error(UiStrings.SX());

            bool bRes = true;

            HeaderAction action = new HeaderAction(this.Header);

            Log.Error(Zaltenor.MD.Localizer.OpenFolder_HanldleMailsST_cont_pathNoneAttachments);

            if (cont_path == null)
            {
                this.TotalEmails = fileNames.Count;
                Log.ErrorFormat(Zaltenor.MD.Localizer.OpenFolder_HanldleMailsST_TotalEmails, this.TotalEmails);
                if (this.TotalEmails == 0)
                    return true;
                // a list of files
                foreach (var fileName in fileNames)
                {
                    this.OpenSelectedAttachments(fileName, action);
                    
                    if (this.bgWorker != null && this.bgWorker.CancellationPending)
                        break;
                }
            }
            else if (!this.bgWorker.CancellationPending)
            {
                Log.ErrorFormat(Zaltenor.MD.Localizer.OpenFolderNewMsgReaderCreation);

                try
                {
                    // code here works well for all data files (pst, msg, ost, nsf, etc.)
                    using (IReader msgr = global::MailDex.Lib.Readers.ReaderFactory.GetReader(cont_path.FilePath))
                    {
                        if (msgr != null)
                        {
                            Log.Error(Zaltenor.MD.Localizer.STLOG_While_Open_Container);
                            if (msgr != null)
                            {
                                if (!this.bgWorker.CancellationPending)
                                    this.ForEachHeader(msgr, action, cont_path.Recursively);
                            }

                            msgr.Close();
                            Log.Error(Zaltenor.MD.Localizer.STLOG_Close_container);                            
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.StackTrace);
                    Tracer.TraceException(ex, ErrorLevel.WARN);
                }
            }

            return bRes;
        }

        /// <summary>
        /// Returns null for an empty file, and otherwise the header of the file's single message.
        /// Unlike OpenSelectedAttachments, failures here propagate to the caller, including Single
        /// on a file with zero or several messages.
        /// </summary>
        public MailHeader MailHeaderFromFile(string filePath)
        {
            var fileInfo = new System.IO.FileInfo(filePath);

            if (fileInfo.Length == 0)
            {
                return null;
            }

            using (IReader rdr = global::MailDex.Lib.Readers.ReaderFactory.GetReader(filePath))
            {
                IMailItem item = new MessageMailItem(rdr.ReadMessages(rdr.RootFolder, false).Single(), filePath);
                return item.Header;
            }
        }

        /// <summary>
        /// File handler for DirHelperMT and the list-based subclasses; returning false makes
        /// DirHelperMT.ScanDir stop. FirstFile was already opened in Run and is skipped by a
        /// case-insensitive match.
        /// </summary>
        protected bool incomingFile(string path, DirHelper.WIN32_FIND_DATAW file)
        {
            if (bgWorker.CancellationPending) return false;

            if (!string.IsNullOrEmpty(FirstFile) && path.Equals(FirstFile, StringComparison.InvariantCultureIgnoreCase))
            {
                return !bgWorker.CancellationPending;
            }
            return OpenSelectedAttachments(path, file);
        }

        /// <summary>
        /// Counts and opens one message file, or a container when ProcessContainers is on; returns
        /// false once a cancel is pending so the caller stops.
        /// </summary>
        private bool OpenSelectedAttachments(string fileName, DirHelper.WIN32_FIND_DATAW fileInfo)
        {
            if (bgWorker.CancellationPending) return false;

            // dwReserved0 carries the file total: the running queue count from DirHelperMT, or the
            // list length from the list processors.
            countFileNames = fileInfo.dwReserved0;
            MailFileFormat dof = Zaltenor.Mail.Helper.GetFileTypeByExtension(!String.IsNullOrEmpty(fileInfo.cAlternateFileName) ? fileInfo.cAlternateFileName : Path.GetFileName(fileName));

            if (dof == MailFileFormat.MSG || dof == MailFileFormat.EML || dof == MailFileFormat.MHT)
            {
                countFileIncome++;
                // Example: 30 of 120 files gives 30 * 100 / 120 = 25; once countFileIncome reaches
                // countFileNames, the percent shows 0.
                int uiCappedCount = countFileNames > countFileIncome ? (countFileIncome * 100) / countFileNames : 0;
                if (DateTime.Now - this.prevTime > new TimeSpan(0, 0, CHECK_TIMER_S))
                {
                    this.bgWorker.ReportProgress(uiCappedCount, String.Format(Localizer.Action_SearchMail_Progress, countFileIncome, countFileNames));
                    this.prevTime =  DateTime.Now;
                }

                // Single files use Action, which batches by file count, instead of Header.
                HeaderAction action = new HeaderAction(this.Action);
                TotalEmails = 1;
                if (!this.OpenSelectedAttachments(fileName, action))
                {
                    // A file that could not be read is taken back out of the count.
                    countFileIncome--;
                }
            }
            else
            {
                if (this.ProcessContainers)
                {
                    if (dof == MailFileFormat.PST || dof == MailFileFormat.NSF || dof == MailFileFormat.BINMBOX)
                    {
                        MailContainerPath p = new MailContainerPath(fileName, "[ROOT]", this.recursively);
                        this.HanldleMailsST(p);
                    }
                }
            }

            return !bgWorker.CancellationPending;
        }

        /// <summary>
        /// Header callback for single files. It buffers the header as Header does, then may send
        /// the buffer. The send check passes for the first file, for counts that are not a multiple
        /// of 10, and whenever the stopwatch has run 4 seconds; the one-second gap still applies.
        /// </summary>
        private void Action(MailHeader mailHeader, bool matched)
        {
            if (mailHeader != null)
            {
                if (this.IsSearchEnabled && matched || !this.IsSearchEnabled)
                {
                    this.headerList.Add(mailHeader);
                }
            }

            if (this.countFileIncome == 1 || this.countFileIncome % 10 != 0 || this.stopWatch.ElapsedMilliseconds >= CHECK_TIMER_MS)
            {
                this.stopWatch.Reset();

                if (!this.bgWorker.CancellationPending)
                {
                    if (DateTime.Now - this.prevTime > new TimeSpan(0, 0, CHECK_TIMER_S))
                    {
                        List<MailHeader> lstHeaders = this.headerList;
                        this.headerList = new List<MailHeader>();

                        // Batches from this path report 0 percent, because the percent for single
                        // files is sent with the count text instead. This thread then waits until
                        // the receiver empties the list.
                        this.bgWorker.ReportProgress(0, lstHeaders);

                        while (lstHeaders.Count != 0)
                        {
                            Thread.Sleep(10);
                        }

                        this.prevTime = DateTime.Now;
                    }
                }

                this.stopWatch.Start();
            }
        }
    }
}
