/*
 * Turns a path into MailHeader objects reported through a BackgroundWorker. Run chooses the route:
 * container paths and PST, OST or MBOX files go to HanldleMailsST, which opens a reader and lets
 * the overridable ForEachHeader feed incomingHeader. Address books go to HandleAddressBook.
 * Directories are scanned by DirHelperMT, which calls incomingFile per file, and single-message
 * files reach enumator_incomingHeader through IncomingMessage. Both header callbacks collect into
 * headerList and periodically hand the whole list to ReportProgress. incomingFile and the
 * callbacks use bgWorker without a null check, so Run must set it first.
 */
namespace Zaltenor.MV.Jobs {
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.IO;
  using System.Linq;
  using System.Threading;

  using App.Localization;

  using global::MailDex.Lib.Messaging;
  using global::MailDex.Lib.Readers;
  using global::MailDex.Lib.PST.Messaging;

  using Zaltenor.Mail;
  using Zaltenor.MV.Mail;
  using Zaltenor.Toys;

  using log4net;

  using AppContext = Zaltenor.MV.AppContext;
  using MailHeader = Zaltenor.Mail.MailHeader;
  using Localizer = Zaltenor.MV.Localizer;

  public class OpenFolder : IJob {
    private int _HeaderCounter;
    private int _TotalEmails;
    /// <summary>
    /// After this long, a header callback flushes pending headers even when its count rule would
    /// not; the time is measured by stopWatch.
    /// </summary>
    private const int MILLISECONDS_TIMEOUT = 4 * 1000; // 4 seconds
    /// <summary>
    /// Held in a field only by HandleAddressBook, so that Stop can close it while an address book
    /// is being read.
    /// </summary>
    private IReader _reader;
    private string _path;
    private bool _recursively;
    private int TotalEmails_c;
    private int TotalFiles_c;
    private int _emailsFound;
    private const int FROM_FILE = 1;
    private const int FROM_WIZARDS = 1;
    protected BackgroundWorker bgWorker;
    private DirHelperMT _dirHelperMT;
    protected Stopwatch stopWatch;
    private bool openAttachment;
    private bool _openFromAnotherApp;
    private bool _openFile = false;

    public OpenFolder(string path, bool recursively) {
      this._path = path;
      this._recursively = recursively;
      this.OpenAttachment = false;
    }

    protected int HeaderCounter {
      get { return _HeaderCounter; }
      set { _HeaderCounter = value; }
    }

    protected virtual int TotalEmails {
      get { return _TotalEmails; }
      set { _TotalEmails = value; }
    }

    protected DateTime begin = DateTime.MinValue;

    static readonly ILog _l = LogManager.GetLogger(typeof(OpenFolder));

    protected ManualResetEvent cancelEvent = new ManualResetEvent(false);

    /// <summary>
    /// Single-message file paths read when HanldleMailsST gets a null container path.
    /// </summary>
    private List<String> filesToEnum = new List<string>();

    /// <summary>
    /// Progress reports are throttled to at most one per second by comparing against this time.
    /// </summary>
    private DateTime lastProgress = DateTime.Now;

    /// <summary>
    /// Headers waiting to be reported. Each flush replaces it with a new list and gives the old one
    /// to ReportProgress as user state.
    /// </summary>
    public List<MailHeader> headerList = new List<MailHeader>();

    /// <summary>
    /// A file inside the scanned directory that Run reads first; incomingFile then skips it so it
    /// is not read twice.
    /// </summary>
    public string FirstFile { get; set; }

    public bool OpenAttachment
    {
      get
      {
        return this.openAttachment;
      }
      set
      {
        this.openAttachment = value;
      }
    }

    public bool OpenFromAnotherApp
    {
      get
      {
        return this._openFromAnotherApp;
      }
      set
      {
        this._openFromAnotherApp = value;
      }
    }

    public bool OpenFile
    {
      get
      {
        return this._openFile;
      }
      set
      {
        this._openFile = value;
      }
    }

    protected virtual bool IsSearchEnabled {
      get { return false; }
    }

    protected virtual bool ApplySearch(MailHeader header, IMailItem item) {
      return true;
    }

    /// <summary>
    /// Stops a directory scan by clearing DirHelperMT.go and closes the address-book reader.
    /// Reading through HanldleMailsST ends through the cancellation checks instead.
    /// </summary>
    public virtual void Stop() {
      if (_dirHelperMT != null) {
        _dirHelperMT.go = false;
      }

      if (_reader != null) {
        _reader.Close();
      }
    }

    public virtual bool Run(BackgroundWorker bgw) {
      bool retVal = true;

      stopWatch = Stopwatch.StartNew();

      bgWorker = bgw;
      begin = DateTime.Now;

      bgWorker.ReportProgress(0, Localizer.Action_EnumFiles_Name);
      // Reports TotalEmails before enumeration; it is 0 here unless a subclass overrides it or set
      // it earlier.
      bgWorker.ReportProgress(0, new EnumerationTotalObtainedData() { TotalEmails = TotalEmails });

      MailContainerPath container_path;

      if (MailContainerPath.TryParse(this._path, out container_path)) {
        container_path.Recursively = this._recursively;

        string filePathExtension = Path.GetExtension(container_path.FilePath).ToLower().Trim('.').Trim();

        // Address books ending in pab, wab or wgz are read through HandleAddressBook. Any other
        // container goes to HanldleMailsST with the constructor's recursion flag.
        if (filePathExtension == "pab" || filePathExtension == "PAB" || filePathExtension == "wab" || filePathExtension == "WAB" || filePathExtension == "wgz") {

          this.HandleAddressBook(container_path);
        } else {
          this.HanldleMailsST(container_path);
        }

      } else if (File.Exists(this._path) || Directory.Exists(this._path)) {


        FileAttributes attr;
        bool is_dir = false;
        try {
          attr = File.GetAttributes(this._path);
          // For a directory, FirstFile is read before the scan unless OpenAttachment or
          // OpenFromAnotherApp is set. With OpenFromAnotherApp set, the scan is skipped as well.
          if ((attr & FileAttributes.Directory) == FileAttributes.Directory) {
            // Навигация по файлам или каталогам, при необходимости
            if (!string.IsNullOrEmpty(this.FirstFile) && !this.OpenAttachment && !this._openFromAnotherApp)
              this.incomingFileInternal(this.FirstFile, new DirHelper.WIN32_FIND_DATAW());

            is_dir = true;
            this._dirHelperMT = new DirHelperMT();
            if (!this._openFromAnotherApp)

              // Сканируем файлы во всех поддиректориях
              this._dirHelperMT.ScanDir(this._path, new DirHelper.FileHandler(this.incomingFile), this._recursively, this.ProcessContainers);

            bgWorker.ReportProgress(100, StringTable.GetText44());
          }


        } catch (Exception ex) {
          // A failure here makes Run return false, but the extension checks below still run.
          Tracer.TraceException(ex);
          retVal = false;
        }

        // These checks run for directories and files alike. An address-book extension always goes
        // to HandleAddressBook, and PST or MBOX is opened only when the path is not a directory.
        // OST, or a path containing "nks_ngsk" with no extension, is always opened with the folder
        // from StringTable.CachedString578.
        string fileExtension = Path.GetExtension(this._path).ToLower().Trim('.').Trim();
        bool isWAB_NKD = this._path.ToLower().Contains("nks_ngsk") && string.IsNullOrEmpty(fileExtension);
        MailFileFormat format = Helper.GetFileTypeByExtension(this._path);
        if (fileExtension == "pab" || fileExtension == "PAB" || fileExtension == "wab" || fileExtension == "WAB" || fileExtension == "wgz") {
          this.HandleAddressBook(new MailContainerPath(this._path, StringTable.CachedString578(), this._recursively));
        } else if ((!is_dir && (format == MailFileFormat.PST || format == MailFileFormat.MBOX)) || format == MailFileFormat.OST || isWAB_NKD) {

          this.HanldleMailsST(new MailContainerPath(this._path, StringTable.CachedString578(), this._recursively));
        }

      }

      // Headers still pending when cancellation was requested are dropped rather than reported.
      if (bgWorker.CancellationPending) {
        headerList.Clear();
      }

      bgWorker = null;

      return retVal;
    }

    /// <summary>
    /// Reads a file expected to hold exactly one message and passes its header to action, returning
    /// true only when a header was passed. Single throws for zero or several messages, and every
    /// exception is swallowed, so such files return false.
    /// </summary>
    private bool IncomingMessage(string path, HeaderAction action) {
      bool result = false;
      try {
        using (IReader reader = ReaderFactory.GetReader(path)) {
          IEnumerable<Message> messages = reader.ReadMessages(reader.RootFolder, false);
          MessageMailItem mailItem = new MessageMailItem(messages.Single(), path);
          if (messages.Any()) {
            // With search on, the header is passed with whatever the search result is, and
            // _emailsFound counts every file read this way, not only matches.
            if (this.IsSearchEnabled) {
              bool searchResult = this.ApplySearch(mailItem.Header, mailItem);
              result = true;
              action(mailItem.Header, searchResult);
              _emailsFound++;
            } else {
              result = true;
              action(mailItem.Header, true);
            }
          }
        }
      } catch (Exception) {
      }
      return result;
    }

    protected virtual string GetProgressMessage(int nMsg, int nFiles) {
      return string.Format(Localizer.Action_EnumMails_Progress + StringTable.Se(), nMsg, nFiles);
    }


    /// <summary>
    /// When true, PST, OST and embedded message containers met during a scan are opened and
    /// enumerated; the value is also passed to DirHelperMT.ScanDir.
    /// </summary>
    protected virtual bool ProcessContainers {
      get { return true; }
    }

    /// <summary>
    /// Reads every message of the addressed folder and its subfolders into headers. The finally
    /// block closes the reader even on cancellation, and exceptions are not caught here.
    /// </summary>
    private void HandleAddressBook(MailContainerPath contPath) {
      try {
        this._reader = ReaderFactory.GetReader(contPath.FilePath);
        Folder folder = this._reader.GetFolder(contPath.Folder);
        foreach (Message message in this._reader.ReadMessages(folder, true)) {
          if (bgWorker != null && bgWorker.CancellationPending) {
            return;
          }

          MailHeader header = new MailHeader(AppContext.DateFormat)
          {
            Subject = message.Subject,
            SubmitTime = message.SubmittedTime,
            HasAttachments = message.HasAttachments,
            From = new MailAddress(message.FromName, message.FromEmailAddress, MailAddressType.SMTP),
            DeliveryTime = message.DeliveryTime
          };
          header.SourceFormat = MailFileFormat.EmbededMessagContainer;
          header.SourcePath = contPath.FilePath;
          header.Size = message.Size;
          header.SizeKB = message.SizeKB;
          header.Tag = message;
          // Each recipient list is set only when the message has at least one recipient of that
          // kind.
          if (message.To != null && message.To.Count > 0) {
            MailAddresses to = new MailAddresses();
            foreach (Recipient recipient in message.To) {
              to.Add(new MailAddress(recipient.DisplayName, recipient.EmailAddress, MailAddressType.SMTP));
            }
            header.To = to;
          }
          if (message.CC != null && message.CC.Count > 0) {
            MailAddresses cc = new MailAddresses();
            foreach (Recipient recipient in message.CC) {
              cc.Add(new MailAddress(recipient.DisplayName, recipient.EmailAddress, MailAddressType.SMTP));
            }
            header.CC = cc;
          }
          if (message.BCC != null && message.BCC.Count > 0) {
            MailAddresses bcc = new MailAddresses();
            foreach (Recipient recipient in message.BCC) {
              bcc.Add(new MailAddress(recipient.DisplayName, recipient.EmailAddress, MailAddressType.SMTP));
            }
            header.BCC = bcc;
          }

          this.incomingHeader(header, true);
        }
        return;
      } finally {
        if (this._reader != null) {
          this._reader.Close();
        }
      }
    }

    /// <summary>
    /// Returns false without reading when there is no worker or cancellation is pending. Otherwise
    /// it returns true, even when opening or reading failed, since those exceptions are traced and
    /// swallowed.
    /// </summary>
    protected bool HanldleMailsST(MailContainerPath cont_path) {
      _l.DebugFormat("{0}", cont_path);

      if (bgWorker == null) {
        return false;
      }

      if (bgWorker.CancellationPending) {
        return false;
      }

      // Reset stops the timer at zero; incomingHeader starts it again when HeaderCounter reaches
      // 20.
      stopWatch.Reset();

      bgWorker.ReportProgress(0, Localizer.Action_EnumMails_Name);

      _l.Error("1");

      bool retVal = true;

      HeaderAction incomingHeader = this.incomingHeader;

      _l.Error("2");

      // A null container path reads the queued filesToEnum instead, with TotalEmails set to their
      // count.
      if (cont_path == null) {
        TotalEmails = filesToEnum.Count;
        _l.ErrorFormat("Total emails {0}", TotalEmails);

        if (TotalEmails == 0) {
          return true;
        }

        foreach (string path in filesToEnum) {
          this.IncomingMessage(path, incomingHeader);
          if (bgWorker != null && bgWorker.CancellationPending)
            break;
        }
      } else if (!bgWorker.CancellationPending) {
        _l.ErrorFormat("Entering reader...");
        try {
          using (IReader reader = ReaderFactory.GetReader(cont_path.FilePath)) {
            if (reader != null) {
              _l.Error("");
              if (reader != null && !bgWorker.CancellationPending) {
                this.ForEachHeader(reader, incomingHeader, cont_path.Recursively);
              }
              reader.Close();
              _l.Error("");
            }
          }
        } catch (Exception ex) {
          Console.WriteLine(ex.StackTrace);
          Tracer.TraceException(ex);
        }
      }
      return retVal;
    }

    /// <summary>
    /// Reads every message under the root folder, descending into subfolders when recursive is
    /// true, and passes each as a match; subclasses narrow this.
    /// </summary>
    protected virtual void ForEachHeader(IReader reader, HeaderAction action, bool recursive) {
      foreach (Message message in reader.ReadMessages(reader.RootFolder, recursive)) {
        MailHeader header = MessageToMailHeader.Wrap(message, reader.FilePath);
        action(header, true);

      }
    }

    /// <summary>
    /// Returns null for an empty file. For any other file, Single requires exactly one message, and
    /// its exception is not caught here.
    /// </summary>
    public MailHeader MailHeaderFromFile(string filePath) {

      FileInfo fi = new FileInfo(filePath);
      if (fi.Length == 0) {
        return null;
      }

      using (IReader reader = ReaderFactory.GetReader(filePath)) {

        MessageMailItem mailItem = new MessageMailItem(reader.ReadMessages(reader.RootFolder, false).Single(), filePath);

        return mailItem.Header;
      }
    }

    /// <summary>
    /// Handles headers from containers: a header is kept when search is off or it matched, and
    /// HeaderCounter counts every call.
    /// </summary>
    private void incomingHeader(MailHeader header, bool searchResult) {
      int percent = 0;
      int count = 0;

      if (header != null) {
        if (this.IsSearchEnabled && searchResult || !this.IsSearchEnabled)
          headerList.Add(header);
      }
      if (searchResult) {
        count++;
      }
      // Подсчитываем протобранные файлы
      HeaderCounter++;

      // The percentage is taken against the smaller of DisplayResultsLimit and TotalEmails. With a
      // limit of 500 and 2000 emails, the 50th header gives 50*100/500 = 10.
      int total_extimated = AppContext.Settings.DisplayResultsLimit <= this.TotalEmails ? AppContext.Settings.DisplayResultsLimit : this.TotalEmails;
      int prog = ((this.TotalEmails != 0) ? ((this.HeaderCounter) * 100 / (total_extimated)) : 0);

      // The first 19 headers and then every 20th are handled here; all others take the time-based
      // branch.
      if (HeaderCounter < 20 || HeaderCounter % 20 == 0) {

        // Обновляем на экране только если накопилось 20 результатов поиска
        if (headerList.Count > 0 && !bgWorker.CancellationPending && (DateTime.Now - lastProgress) > new TimeSpan(0, 0, 1)) {
          // The list is swapped rather than cleared, so new headers can collect while the receiver
          // consumes the old one.
          List<Zaltenor.Mail.MailHeader> temp = headerList;
          headerList = new List<Zaltenor.Mail.MailHeader>();

          bgWorker.ReportProgress(prog, temp);
          lastProgress = DateTime.Now;
          // Blocks until the ProgressChanged receiver empties the handed-over list; a receiver
          // that keeps the items keeps this loop waiting.
          while (temp.Count != 0) {
            Thread.Sleep(10);
          }
        }
        if (HeaderCounter == 20) {
          stopWatch.Start();
        }

        // In search mode, every 20th header also reports a text message and ends the call.
        if (IsSearchEnabled && (DateTime.Now - lastProgress) > new TimeSpan(0, 0, 1) && HeaderCounter % 20 == 0) {
          bgWorker.ReportProgress(prog, GetProgressMessage(count, _emailsFound));
          lastProgress = DateTime.Now;
          return;
        }

      } else {
        // Обновляем каждые N секунд, сколько бы результатов не было
        if (stopWatch.ElapsedMilliseconds >= MILLISECONDS_TIMEOUT) {
          // Once four seconds have passed, pending headers are flushed regardless of count and the
          // search text is reported, then the timer restarts.
          stopWatch.Reset();

          if (!bgWorker.CancellationPending) {
            if (headerList.Count > 0 && (DateTime.Now - lastProgress) > new TimeSpan(0, 0, 1)) {
              List<MailHeader> temp = headerList;
              headerList = new List<MailHeader>();
              bgWorker.ReportProgress(prog, temp);
              lastProgress = DateTime.Now;
              while (temp.Count != 0) {
                Thread.Sleep(10);
              }
            }

            if (IsSearchEnabled && (DateTime.Now - lastProgress) > new TimeSpan(0, 0, 1)) {
              bgWorker.ReportProgress(
                prog, GetProgressMessage(count, _emailsFound));

              lastProgress = DateTime.Now;
            }

          }
          stopWatch.Start();
          return;
        }

        // Поиск 
        if (this.IsSearchEnabled) {
          // In search mode the percentage is taken against _emailsFound instead.
          prog = (_emailsFound != 0) ? ((this.HeaderCounter) * 100 / (_emailsFound)) : 0;
          if (HeaderCounter % 20 == 0) {
            percent = prog;
            if ((DateTime.Now - lastProgress) > new TimeSpan(0, 0, 1)) {
              bgWorker.ReportProgress(prog, GetProgressMessage(count, _emailsFound));
              lastProgress = DateTime.Now;
              return;
            }
          }
        }
        // обработка мейлов
        else {
          // percent starts at 0 on every call, so this reports whenever prog is non-zero, still at
          // most once a second.
          if (prog != percent) {
            percent = prog;
            if ((DateTime.Now - lastProgress) > new TimeSpan(0, 0, 1)) {
              bgWorker.ReportProgress(prog, GetProgressMessage(HeaderCounter, TotalEmails));
              lastProgress = DateTime.Now;
            }
          }
        }
      }
    }

    /// <summary>
    /// Scan callback whose return tells the scan whether to continue, false once cancellation is
    /// requested. FirstFile is matched case-insensitively and skipped because Run already read it.
    /// </summary>
    protected bool incomingFile(string path, DirHelper.WIN32_FIND_DATAW file) {
      if (bgWorker.CancellationPending) {
        return false;
      }

      if (!string.IsNullOrEmpty(FirstFile) && path.Equals(FirstFile, StringComparison.InvariantCultureIgnoreCase))
        return !bgWorker.CancellationPending;


      return incomingFileInternal(path, file);
    }

    protected int TotalFilesFound {
      get { return TotalFiles_c; }
      set { TotalFiles_c = value; }
    }

    /// <summary>
    /// Picks the file format from the short name when the scan supplies one, otherwise from the
    /// file name of the path.
    /// </summary>
    private bool incomingFileInternal(string path, DirHelper.WIN32_FIND_DATAW file) {
      if (bgWorker.CancellationPending) {
        return false;
      }
      TotalEmails_c = file.dwReserved0;
      string name = string.IsNullOrEmpty(file.cAlternateFileName) ? Path.GetFileName(path) : file.cAlternateFileName;

      MailFileFormat fileFormat = Helper.GetFileTypeByExtension(name);
      if (
        fileFormat == MailFileFormat.EML ||
        fileFormat == MailFileFormat.MSG ||
        fileFormat == MailFileFormat.WinmailDat
      ) {
        TotalFilesFound++;
        // Percentage of mail files against the caller's total, for example 40 of 200 gives 20; it
        // is 0 once the count reaches the total.
        int percent = TotalEmails_c > TotalFilesFound ? TotalFilesFound * 100 / TotalEmails_c : 0;

        if ((DateTime.Now - this.lastProgress) > new TimeSpan(0, 0, 1)) {
          bgWorker.ReportProgress(percent, string.Format(Localizer.Action_SearchMail_Progress, TotalFilesFound, TotalEmails_c));
          lastProgress = DateTime.Now;
        }
        HeaderAction headerAction = enumator_incomingHeader;
        TotalEmails = 1;
        // A file that yields no header is taken back out of the count, so the count shows only
        // readable messages.
        if (!this.IncomingMessage(path, headerAction))
          TotalFilesFound--;
      } else {
        // Other files are opened only when ProcessContainers is true and the format is PST, OST or
        // an embedded message container; everything else is skipped.
        if (this.ProcessContainers) {
          if (fileFormat == MailFileFormat.PST || fileFormat == MailFileFormat.EmbededMessagContainer || fileFormat == MailFileFormat.OST) {
            MailContainerPath myContainerPath = new MailContainerPath(path, StringTable.CachedString578(), this._recursively);
            HanldleMailsST(myContainerPath);
          }
        }
      }
      return !bgWorker.CancellationPending;
    }

    /// <summary>
    /// Handles headers from single-message files and keeps them as incomingHeader does. Batches are
    /// reported with 0 percent because incomingFileInternal reports the file percentage.
    /// </summary>
    private void enumator_incomingHeader(MailHeader header, bool searchResult) {
      if (header != null) {
        if (this.IsSearchEnabled && searchResult || !this.IsSearchEnabled)
          headerList.Add(header);
      }

      // A flush is tried on the first file, on any count not a multiple of 10, or after four
      // seconds. At 10, 20 or 30 files it therefore waits for the timer, and the one-second
      // throttle still applies.
      if ((TotalFilesFound == 1) || (TotalFilesFound % 10 != 0) || (this.stopWatch.ElapsedMilliseconds >= MILLISECONDS_TIMEOUT)) {
        this.stopWatch.Reset();
        if (!bgWorker.CancellationPending && (DateTime.Now - lastProgress) > new TimeSpan(0, 0, 1)) {
          List<MailHeader> temp = headerList;
          headerList = new List<MailHeader>();

          bgWorker.ReportProgress(0, temp);

          while (temp.Count != 0) {
            Thread.Sleep(10);
          }

          lastProgress = DateTime.Now;
        }
        stopWatch.Start();
      }
    }
  }
}
