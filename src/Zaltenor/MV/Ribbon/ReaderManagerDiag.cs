using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using MailDex.Lib.Util;

namespace Zaltenor.MV.Ribbon
{
    /// <summary>
    /// The reader manager diagnostics (Ctrl+D in the main window): the mail files the shared
    /// MailReaderManager holds open, whether each reader is in use and by which thread. The list
    /// refreshes every second while the window is shown. Closing only hides the window, so the
    /// main window can show the same instance again.
    /// </summary>
    public class ReaderManagerDiag : XtraForm
    {
        private readonly ListView readersList;
        private readonly Timer refreshTimer;

        public ReaderManagerDiag()
        {
            Text = "Reader manager";
            ClientSize = new System.Drawing.Size(520, 240);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            readersList = new ListView();
            readersList.Dock = DockStyle.Fill;
            readersList.View = View.Details;
            readersList.FullRowSelect = true;
            readersList.Columns.Add("File", 300);
            readersList.Columns.Add("In use", 80);
            readersList.Columns.Add("Thread", 80);
            Controls.Add(readersList);

            refreshTimer = new Timer();
            refreshTimer.Interval = 1000;
            refreshTimer.Tick += (s, e) => RefreshReaders();
        }

        /// <summary>Fills the list from the reader pool, one row per pooled reader.</summary>
        internal void RefreshReaders()
        {
            readersList.BeginUpdate();
            readersList.Items.Clear();
            foreach (ReaderWithUsage reader in MailReaderManager.Instance.PooledReaders)
            {
                ListViewItem item = new ListViewItem(reader.FileName ?? string.Empty);
                item.SubItems.Add(reader.IsInUse.ToString());
                item.SubItems.Add(reader.InUseByThreadWithAnIdEx.ToString());
                readersList.Items.Add(item);
            }
            readersList.EndUpdate();
        }

        internal ListView ReadersList
        {
            get { return readersList; }
        }

        /// <summary>
        /// Shows the window, or brings it to the front when it is already shown (a second Ctrl+D).
        /// </summary>
        public new void Show(IWin32Window owner)
        {
            if (Visible)
            {
                Activate();
                return;
            }
            base.Show(owner);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                RefreshReaders();
                refreshTimer.Start();
            }
            else
            {
                refreshTimer.Stop();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                refreshTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
