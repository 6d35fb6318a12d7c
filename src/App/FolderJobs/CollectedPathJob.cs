/*
 * Loads mail for a fixed set of links. CollectList groups the links into CollectPath entries. An
 * entry that parses as a container path is read through the inherited HanldleMailsST, and
 * _currentPath is set for that one call so ForEachHeader reads only the entry's listed messages.
 * Any other entry is treated as a standalone file and passed to incomingFile, and all headers then
 * go through the inherited batching and progress reporting.
 */
namespace App.FolderJobs {

  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics;

  using App.Localization;
  using MailDex.Lib.Readers;
  using Zaltenor.Mail;
  using Zaltenor.Mail.Classes;
  using Zaltenor.MV;
  using Zaltenor.MV.Jobs;
  using Zaltenor.MV.Mail;
  using Zaltenor.Toys;

  using log4net;

  using Localizer = Zaltenor.MV.Localizer;

  internal class CollectedPathJob : OpenFolder {
    private static readonly ILog _l = LogManager.GetLogger(typeof(CollectedPathJob));

    private ICollection<MailLink> _links;

    private CollectPath _currentPath;

    public CollectedPathJob(ICollection<MailLink> links)
      : base(null, false) => this._links = links;

    public override void Stop() { }

    public override bool Run(BackgroundWorker bgw) {
      bool flag = true;

      stopWatch = Stopwatch.StartNew();

      this.bgWorker = bgw;

      begin = DateTime.Now;

      bgWorker.ReportProgress(0, Localizer.Action_EnumFiles_Name);

      DirHelper.WIN32_FIND_DATAW @file = new DirHelper.WIN32_FIND_DATAW();

      // incomingFileInternal divides by dwReserved0 for its percentage, so with 8 links the second
      // mail file reports 2*100/8 = 25.
      @file.dwReserved0 = this._links.Count;

      CollectList collectList = new CollectList();
      foreach (MailLink link in this._links) {
        collectList.Add(link);
      }

      MailContainerPath myContainerPath;
      foreach (CollectPath collectPath in collectList) {
        if (MailContainerPath.TryParse(collectPath.Path, out myContainerPath)) {
          this._currentPath = collectPath;
          this.HanldleMailsST(myContainerPath);
          // Cleared after each container, otherwise a PST met later through incomingFile would be
          // read with the previous entry list.
          this._currentPath = null;
        } else {
          this.incomingFile(collectPath.Path, @file);
        }
      }

      bgWorker.ReportProgress(100, StringTable.GetText44());

      return flag;
    }

    protected override bool ProcessContainers {
      get { return true; }
    }

    protected override void ForEachHeader(IReader reader, HeaderAction action, bool recursive) {
      // With no current entry, or one marked LoadAll, the base class reads every message from the
      // root. Otherwise only the listed entry ids are read, and the recursive flag is not used.
      if (this._currentPath != null && !this._currentPath.LoadAll) {
        foreach (string entryId in this._currentPath.Entries) {
          IMailItem mailItem = null;
          lock (MailReader.SyncObj) {
            _l.Debug(StringTable.Ta());
            mailItem = new MessageMailItem(reader.ReadMessage(entryId), reader.FilePath);
          }
          _l.Debug(StringTable.TB());
          if (mailItem != null) {
            MailHeader header = mailItem.Header;
            action(header, true);
          }
          // Cancellation is checked after each entry, so at most one more message is read once it
          // is requested.
          if (bgWorker != null && bgWorker.CancellationPending)
            return;
        }
        return;
      }

      base.ForEachHeader(reader, action, recursive);
    }
  }
}
