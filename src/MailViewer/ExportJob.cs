/*
 * Runs one export of a list of mail headers under a given profile on a BackgroundWorker. Run
 * creates the ExportManager once, subscribes to its progress and calls DoExport. Progress events
 * are relayed to the worker, and a pending cancellation becomes StopExport plus a cancelled flag
 * on the event. completedCallback runs after every Run, whatever the outcome.
 */
namespace MailViewer {

  using Zaltenor.Export;
  using Zaltenor.Mail;
  using Zaltenor.Toys;
  using Zaltenor.MV;
  using Zaltenor.MV.Detail;
  using Zaltenor.MV.Jobs;

  using log4net;

  using System;
  using System.Collections.Generic;
  using System.ComponentModel;

  using AppContext = Zaltenor.MV.AppContext;

  internal class ExportJob : IJob {
    public bool IsExcludeCui()
      => this._excludeCui;

    public void SetExcludeCui(bool b)
      => this._excludeCui = b;

    private static readonly ILog _l = LogManager.GetLogger(typeof(ExportJob));

    private List<MailHeader> _header_list;

    private ExportProfile _profile;

    private BackgroundWorker _bgWorker;

    /// <summary>
    /// Created on the first Run and reused afterwards, so Stop does nothing before the first Run.
    /// </summary>
    private ExportManager _exportManager;

    private bool _excludeCui;

    public System.Action completedCallback;

    public ExportJob(ExportProfile profile, List<MailHeader> mails) {
      this._header_list = mails;
      this._profile = profile;
    }

    public void Stop() {
      if (this._exportManager != null)
        this._exportManager.StopExport(this, EventArgs.Empty);
    }

    public bool Run(BackgroundWorker bgw) {

      System.Diagnostics.Stopwatch _ = new System.Diagnostics.Stopwatch();

      _.Start();

      bool flag = false;
      this._bgWorker = bgw;
      if (this._exportManager == null) {
        this._exportManager = new ExportManager(
          AppContext.DateFormat,
          AppContext.ExportTimeout,
          AppContext.ExportThreadsCount);
        this._exportManager.ExportProgress +=
          new EventHandler<ProgressStatusEventArgs>(this.exportManager_ExportProgress);
      }
      // Copied on every Run, so a SetExcludeCui call between runs takes effect on the next one.
      this._exportManager.ExcludeCUI = this.IsExcludeCui();
      try {
        MailCollection mailCollection = new MailCollection();
        mailCollection.AddRange(this._header_list);
        // Success is only whether DoExport returned without throwing.
        this._exportManager.DoExport(
          mailCollection,
          this._profile);
        flag = true;

        if (_ != null) _.Stop();

        TimeSpan elapsed = TimeSpan.FromMilliseconds(_.ElapsedMilliseconds);

        _l.Debug(elapsed);
      } catch (CancelException) {
        // A cancelled export returns false without tracing, while any other exception is traced
        // and also returns false.
        flag = false;
      } catch (Exception exception) {
        Tracer.TraceException(exception);
        flag = false;
      } finally {
        if (this.completedCallback != null)
          this.completedCallback();
      }

      // Cleared so that progress events arriving after Run has ended are dropped by
      // exportManager_ExportProgress.
      this._bgWorker = (BackgroundWorker)null;
      return flag;
    }

    private void exportManager_ExportProgress(object sender, ProgressStatusEventArgs args) {
      if (this._bgWorker == null)
        return;
      // When cancellation is pending, the export is stopped and the event is marked cancelled for
      // the ExportManager that raised it. Otherwise the event args go to the worker as user state
      // with the percentage.
      if (this._bgWorker.CancellationPending) {
        if (this._exportManager == null)
          return;
        this._exportManager.StopExport(this, EventArgs.Empty);
        args.Canceled = true;
      } else
        this._bgWorker.ReportProgress(args.Status.Percent, args);
    }
  }
}
