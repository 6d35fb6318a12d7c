/*
 * Runs one export of a fixed set of mail headers with a chosen profile on a BackgroundWorker. Run
 * builds an ExportManager once, passes it the exclude-CUI setting, and exports the headers as a
 * MailCollection. The manager's progress events are relayed to the worker or, when cancellation is
 * pending, turned into a stop request. OnFinished fires after every run, whether it succeeds, is
 * cancelled or fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Zaltenor.Export;
using Zaltenor.Mail;
using Zaltenor.MailDex.Detail;
using Zaltenor.MailDex.Jobs;
using Zaltenor.Toys;
using log4net;

namespace App.Export
{
    internal class ExportJob : IJob
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ExportJob));

        private List<MailHeader> headers;
        private ExportProfile profile;
        private BackgroundWorker bgWorker;
        private ExportManager exportManager;
        private bool excludeCUI;

        public System.Action OnFinished;

        public ExportJob(ExportProfile profile, List<MailHeader> headers)
        {
            this.headers = headers;
            this.profile = profile;
        }

        /// <summary>
        /// Returns null until Run has created the export manager.
        /// </summary>
        public ExportReport GetExportReport()
        {
            if (this.exportManager != null)
            {
                return this.exportManager.ExportReport;
            }
            return null;
        }

        public bool GetExcludeCUI()
        {
            return this.excludeCUI;
        }

        public void SetExcludeCUI(bool value)
        {
            this.excludeCUI = value;
        }

        /// <summary>
        /// Does nothing before Run has created the export manager.
        /// </summary>
        public void Stop()
        {
            if (this.exportManager != null)
            {
                this.exportManager.StopExport(this, EventArgs.Empty);
            }
        }

        public bool Run(BackgroundWorker bgw)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            bool result = false;
            this.bgWorker = bgw;

            // The manager and its progress subscription are made on the first run only, so later
            // runs reuse them without adding a second handler.
            if (this.exportManager == null)
            {
                this.exportManager = new ExportManager(Zaltenor.MailDex.AppContext.DateFormat, Zaltenor.MailDex.AppContext.ExportTimeout, Zaltenor.MailDex.AppContext.ExportThreadsCount);
                this.exportManager.ExportProgress += new EventHandler<ProgressStatusEventArgs>(this.OnExportProgress);
            }

            this.exportManager.ExcludeCUI = this.GetExcludeCUI();

            try
            {
                MailCollection mails = new MailCollection();
                mails.AddRange(this.headers);

                this.exportManager.DoExport((ICollection<IMailItem>)mails, this.profile);
                result = true;

                stopwatch.Stop();
                TimeSpan elapsed = TimeSpan.FromMilliseconds(stopwatch.ElapsedMilliseconds);
                Log.Debug(elapsed);
            }
            catch (CancelException)
            {
                // A cancelled export is not traced and makes Run return false.
                result = false;
            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex, true, ErrorLevel.WARN);
                result = false;
            }
            finally
            {
                // OnFinished is invoked on every exit path, including after a traced exception.
                if (this.OnFinished != null)
                {
                    this.OnFinished.Invoke();
                }
            }

            // With the worker dropped, late progress events return without reporting.
            this.bgWorker = null;
            return result;
        }

        private void OnExportProgress(object sender, ProgressStatusEventArgs e)
        {
            if (this.bgWorker == null)
            {
                return;
            }

            // A pending cancel asks the manager to stop and flags the event as cancelled.
            // Otherwise the percent and the whole event args go to ReportProgress.
            if (this.bgWorker.CancellationPending)
            {
                if (this.exportManager != null)
                {
                    this.exportManager.StopExport(this, EventArgs.Empty);
                    e.Canceled = true;
                }
            }
            else
            {
                this.bgWorker.ReportProgress(e.Status.Percent, e);
            }
        }
    }
}
