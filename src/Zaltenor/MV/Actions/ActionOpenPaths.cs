using System;
using System.Collections.Generic;
using System.IO;
using App.Localization;
using Zaltenor.MV.Jobs;
using Zaltenor.Toys;
using log4net;
using Zaltenor.Mail;
using MailIndexer.UI;

namespace Zaltenor.MV.Actions
{
  /// <summary>
  /// Only the first path in the collection decides which of the three ways to open is used.
  /// </summary>
  public class ActionOpenPaths : Zaltenor.Toys.Action
  {
    /// <summary>
    /// Both flags start false, and the handler is kept for the mail-container case.
    /// </summary>
    public ActionOpenPaths(ICollection<string> paths, IOpenFileFromWindowsHandler openFileFromWindowsHandler)
      : base(StringTable.GetText44(), StringTable.GetText44())
    {
      this.paths = paths;
      this.OpenAttachment = false;
      this.OpenFromAnotherApp = false;
      this.openFileFromWindowsHandler = openFileFromWindowsHandler;
    }

    public bool OpenFromCommandLine
    {
      get { return openerCommandLine; }
      set { openerCommandLine = value; }
    }

    /// <summary>
    /// Attachment
    /// </summary>
    public bool OpenAttachment { get; set; }

    /// <summary>
    /// Controls whether the files are opened from another application.
    /// </summary>
    public bool OpenFromAnotherApp { get; set; }

    /// <summary>
    /// Opens a dropped or passed set of paths by looking at the first one: a folder is scheduled as
    /// an open-folder job on the viewer, a mail container hands the whole collection to the Windows
    /// open handler, and any other file is read as one message and shown in a separate window. A
    /// path whose attributes cannot be read is traced and ends the action without opening anything.
    /// </summary>
    protected override void DoWork()
    {
      // An empty collection does nothing.
      if (paths.Count >= 1)
      {
        // ICollection has no indexer, so the first element is taken through an enumerator.
        var enumerator = paths.GetEnumerator();
        enumerator.MoveNext();
        string path = enumerator.Current;
        FileAttributes attributes;
        try
        {
          // GetAttributes throws for a missing or inaccessible path; that is traced and the action
          // stops.
          attributes = System.IO.File.GetAttributes(path);
        }
        catch (Exception ex)
        {          
          Tracer.TraceException(ex, true);
          return;
        }
        // Masking keeps only the Directory bit, so folders with other attributes set, such as
        // hidden or read-only, still match.
        if (FileAttributes.Directory == (attributes & FileAttributes.Directory))
        {
          IJob job = new OpenFolder(path, false);
          AppContext.Viewer.ScheduleJob(job);
        }
        else if (Zaltenor.Mail.Helper.IsMailContainer(path))
        {
          // The full collection is passed on here, not just the first path.
          this.openFileFromWindowsHandler.HadleOpeningFilesFromWindows(paths);
        } else
        {
          // The message is read from the path, wrapped as a mail header with that path, and opened
          // by a separate open action.
          new ActionOpenSeparate(MV.Mail.MessageToMailHeader.Wrap(global::MailDex.Lib.Util.MailReaderManager
            .Instance.ReadMessage(path, null), path)).Run();
        }
      }
    }

    private static readonly ILog log = LogManager.GetLogger(typeof (ActionOpenPaths));
    private ICollection<string> paths;
    private bool openerCommandLine;

    private IOpenFileFromWindowsHandler openFileFromWindowsHandler;

    private IMailTable mailTable = AppContext.Viewer.MailList;
  }
}
