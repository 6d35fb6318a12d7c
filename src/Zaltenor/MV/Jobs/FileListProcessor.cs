/*
 * Loads mail from an explicit list of paths instead of scanning a folder. A path that parses as a
 * container path is read through HanldleMailsST, and every other path goes to incomingFile as a
 * single file. IndexingFileListProcessor only adds Project and Resource properties and keeps this
 * processing unchanged.
 */
namespace Zaltenor.MV.Jobs {
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics;

  using App.Localization;
  using Zaltenor.Mail;
  using Zaltenor.Toys;
  using MailIndexer.Indexing.Resources;
  using MailIndexer.ProjectManagement;
  using Localizer = Zaltenor.MV.Localizer;

  public class FileListProcessor : OpenFolder {
    private ICollection<string> files;

    public FileListProcessor(ICollection<string> files)
      : base(null, false) => this.files = files;

    public override void Stop() { }

    public override bool Run(BackgroundWorker bgw) {
      bool flag = true;

      stopWatch = Stopwatch.StartNew();

      this.bgWorker = bgw;

      begin = DateTime.Now;

      bgWorker.ReportProgress(0, Localizer.Action_EnumFiles_Name);

      DirHelper.WIN32_FIND_DATAW @file = new DirHelper.WIN32_FIND_DATAW();

      // The list size is the total that incomingFileInternal divides by for its file percentage.
      @file.dwReserved0 = this.files.Count;

      MailContainerPath myContainerPath;
      foreach (string path in this.files) {
        if (MailContainerPath.TryParse(path, out myContainerPath)) {
          // Forced off so only the named folder is read, not its subfolders.
          myContainerPath.Recursively = false;
          this.HanldleMailsST(myContainerPath);
        } else {
          this.incomingFile(path, @file);
        }
      }

      bgWorker.ReportProgress(100, StringTable.GetText44());

      return flag;
    }
  }

  public class IndexingFileListProcessor : FileListProcessor {
    public Project Project { get; set; }

    public Resource Resource { get; set; }

    public IndexingFileListProcessor(
        ICollection<string> files,
        Project project,
        Resource resource)
      : base(files) {
      this.Project = project;
      this.Resource = resource;
    }

  }
}
