// TEMPORARY (issue 8, until the main window joins the build with issue 9): the members of
// MailViewer.MainForm2 that the start (AppContext, ActionAppPostStart) calls, on a plain window, so
// that the start, the command line and the tests behind the activation check build and run.
// MailViewer.csproj drops this folder when 008_Zaltenor/src/MailViewer/MainForm2*.cs compile.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaltenor.Mail;
using Zaltenor.MV.Interfaces;
using Zaltenor.Toys;

namespace MailViewer
{
    internal class MainForm2 : DevExpress.XtraEditors.XtraForm, IViewerStatus, IViewer
    {
        private BackgroundWorker worker;

        public MainForm2()
        {
            Text = Application.ProductName;
            Zaltenor.Toys.Context.MainForm = this;
        }

        public bool GetIsLoading() { return false; }

        internal void UpdateJobButtonState() { }

        public MailIndexer.UI.IOpenFileFromWindowsHandler GetOpenFileHandler() { return null; }

        public IViewerStatus ViewerStatus { get { return this; } }

        public IMailTable MailList { get { return null; } }

        public void SetProgressStatus(long total, long step) { }

        public void Init() { }

        public void Run() { Application.Run(this); }

        public void Done() { }

        public void RestoreLastFolderPosition() { }

        public void ScheduleJob(IJob job)
        {
            if (worker != null && worker.IsBusy)
            {
                worker.CancelAsync();
            }
            worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            BackgroundWorker current = worker;
            current.DoWork += (s, e) => job.Run(current);
            current.RunWorkerAsync();
        }
    }
}
