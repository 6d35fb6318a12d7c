using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraLayout.Utils;
using MailDex.Lib.Util;
using Xunit;
using Zaltenor.Mail;
using Zaltenor.MV;
using Zaltenor.MV.Interfaces;
using Zaltenor.MV.Ribbon;
using Zaltenor.Toys;
using MailViewer.Tests.Start;
using static MailViewer.Tests.Start.StartHarness;
using AppContext = Zaltenor.MV.AppContext;
using Localizer = Zaltenor.MV.Localizer;

namespace MailViewer.Tests.MainWindow
{
    /// <summary>
    /// The main window's mail module and the pieces around it:
    /// the module navigator, the start-up clean-up and the mail list's batches.
    /// </summary>
    [Collection("Start")]
    public class MailModuleTests
    {
        /// <summary>Settings in a run profile of their own, as the start makes them.</summary>
        private static object InitSettings()
        {
            Reset();
            AppContext.InitCommandLineProcessor();
            object commandLine = typeof(AppContext).GetProperty("CommandLine", All).GetValue(null);
            commandLine.GetType().GetField("CommRunProfile").SetValue(commandLine, NewProfile());
            AppContext.InitSettings();
            return typeof(AppContext).GetProperty("Settings", All).GetValue(null);
        }

        private static Mail NewMail(Form host)
        {
            host.Size = new System.Drawing.Size(1000, 700);
            Mail mail = new Mail { Dock = DockStyle.Fill };
            host.Controls.Add(mail);
            host.Show();
            // The explorer tree fits its root on a 20 ms timer after loading.
            DateTime until = DateTime.Now.AddMilliseconds(200);
            while (DateTime.Now < until)
            {
                Application.DoEvents();
            }
            return mail;
        }

        private static MailHeader Header(string subject, string from, string path = null)
        {
            return new MailHeader { Subject = subject, From = new MailAddress(from, from, MailAddressType.SMTP), SubmitTime = new DateTime(2024, 5, 1), SourcePath = path };
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, All).GetValue(owner);
        }

        private static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, All).Invoke(owner, args);
        }

        [Fact]
        public void ListedMails_AreChosenSelectedAndGrouped()
        {
            InitSettings();
            using (Form host = new Form())
            {
                Mail mail = NewMail(host);
                List<MailHeader> chosen = new List<MailHeader>();
                mail.MailChose += (s, e) => chosen.Add(e.Mail);

                mail.Headers.Add(new[] { Header("b", "x@example.org"), Header("a", "y@example.org"), Header("c", "x@example.org") });

                Assert.Equal(3, mail.GridView.DataRowCount);
                Assert.Equal("b", chosen.Last().Subject);
                mail.GridView.Columns["From"].GroupIndex = 0;
                mail.GridView.SelectAll();
                List<MailHeader> selection = new List<MailHeader>();
                mail.SelectionCollect(selection);
                // Group rows carry no mail: three mails under two group rows.
                Assert.Equal(5, mail.GridView.RowCount);
                Assert.Equal(new[] { "b", "c", "a" }, selection.Select(h => h.Subject));
                Assert.Equal(3, mail.SelectionCount);
                mail.ClearSelection();
                Assert.Equal(0, mail.SelectionCount);

                ((ICollection<MailHeader>)mail.Headers).Clear();
                Assert.Null(chosen.Last());
            }
        }

        [Fact]
        public void ListKeys_OpenDeleteAndSelectAll()
        {
            InitSettings();
            using (Form host = new Form())
            {
                Mail mail = NewMail(host);
                mail.Headers.Add(new[] { Header("one", "x@example.org"), Header("two", "y@example.org") });
                MailHeader opened = null;
                List<bool> deletes = new List<bool>();
                mail.MailOpen += (s, e) => opened = e.Mail;
                mail.MailDelete += (s, e) => deletes.Add(e.UseRecycleBin);

                Call(mail, "HandleListKey", new KeyEventArgs(Keys.Enter));
                Call(mail, "HandleListKey", new KeyEventArgs(Keys.Delete));
                Call(mail, "HandleListKey", new KeyEventArgs(Keys.Delete | Keys.Shift));
                Call(mail, "HandleListKey", new KeyEventArgs(Keys.A | Keys.Control));

                Assert.Equal("one", opened.Subject);
                Assert.Equal(new[] { true, false }, deletes);
                Assert.Equal(2, mail.SelectionCount);
            }
        }

        [Fact]
        public void StatusLine_FollowsSearchModeThenEnumeration()
        {
            InitSettings();
            using (Form host = new Form())
            {
                Mail mail = NewMail(host);
                mail.Headers.Add(new[] { Header("one", "x@example.org") });
                Assert.Equal(string.Empty, LabelText(mail, m => m.SetDisplayMode(ResultsDisplayMode.None)));

                Assert.Equal(Localizer.Mail_UpdateStatusMessage_Nothing_found, LabelText(mail, m => m.SetDisplayMode(ResultsDisplayMode.NoResults)));
                Assert.Equal(string.Format(Localizer.Mail_UpdateStatusMessage_Displaying__0__search_results, 7), LabelText(mail, m => { m.SetDisplayMode(ResultsDisplayMode.Results); m.Total = 7; }));
                Assert.Equal(string.Format(Localizer.Mail_UpdateStatusMessage_Displaying_top__0__search_results, 1), LabelText(mail, m => m.SetDisplayMode(ResultsDisplayMode.ResultsLimited)));
                Assert.Equal(Localizer.Mail_UpdateStatusMessage_Searching_index, LabelText(mail, m => m.MessageCase = IdentifyingMailsMessageCase.EnumerationInProgress));
                Assert.Equal(string.Format(Localizer.Mail_UpdateStatusMessage_Displaying__0__of__1__total_email_messages, 1, 9), LabelText(mail, m => { m.MessageCase = IdentifyingMailsMessageCase.TotalObtained; m.Total = 9; }));
            }
        }

        private static string LabelText(Mail mail, Action<Mail> change)
        {
            change(mail);
            mail.UpdateStatusMessage();
            return Field<Control>(mail, "statusLabel").Text;
        }

        [Fact]
        public void RotatedFlippedLayout_IsSavedAtExitAndRestored_TreeHiddenOnDemand()
        {
            InitSettings();
            using (Form host = new Form())
            using (Form nextHost = new Form())
            {
                Mail mail = NewMail(host);
                mail.RotateLayout();
                mail.FlipLayout();
                mail.GridView.OptionsView.ShowIndicator = false;
                mail.SaveLayout();
                mail.LayoutControl.Items[1].Visibility = LayoutVisibility.Never;

                Mail next = NewMail(nextHost);
                Assert.Equal(DockStyle.Left, Field<Control>(next, "mailViewer").Dock);
                Assert.False(next.GridView.OptionsView.ShowIndicator);
                Assert.True(Field<SplitContainer>(mail, "treeSplit").Panel1Collapsed);
                Assert.False(Field<SplitContainer>(next, "treeSplit").Panel1Collapsed);
            }
        }

        [Fact]
        public void Zoom_ReachesViewerPaneAndReportTab()
        {
            InitSettings();
            using (Form host = new Form())
            {
                Mail mail = NewMail(host);
                List<double> viewerZooms = new List<double>();
                mail.MailViewerZoomChanged += (s, zoom) => viewerZooms.Add(zoom);
                mail.ZoomMailViewer(1.5);

                DevExpress.XtraTab.XtraTabPage page = new DevExpress.XtraTab.XtraTabPage();
                object reader = Activator.CreateInstance(StartHarness.Program.GetType("Licensing.MailViewerZoomController", true), true);
                Call(reader, "Attach", page, new System.ComponentModel.Container());
                List<double> readerZooms = new List<double>();
                Call(reader, "SubscribeZoomChanged", new EventHandler<double>((s, zoom) => readerZooms.Add(zoom)));
                Call(reader, "SetZoom", 2.0);

                Assert.Equal(1.5, mail.ZoomFactor);
                Assert.Equal(new[] { 1.5 }, viewerZooms);
                Assert.Equal(2.0, (double)Call(reader, "GetZoomFactor"));
                Assert.Equal(new[] { 2.0 }, readerZooms);
                Call(reader, "Dispose");
            }
        }

        [Fact]
        public void Copy_PutsRowsAndOwnMailFiles_UnlessTurnedOff()
        {
            object settings = InitSettings();
            string folder = Path.Combine(Path.GetTempPath(), "h009-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string eml = Path.Combine(folder, "one.eml");
            File.WriteAllText(eml, "Subject: one\r\n\r\nbody\r\n");
            try
            {
                using (Form host = new Form())
                {
                    Mail mail = NewMail(host);
                    mail.Headers.Add(new[] { Header("one", "x@example.org", eml), Header("two", "y@example.org", Path.Combine(folder, "box.mbox")) });
                    mail.GridView.SelectAll();

                    mail.CopyToClipboard();
                    IDataObject data = Clipboard.GetDataObject();
                    Assert.Contains("one", (string)data.GetData(DataFormats.UnicodeText));
                    Assert.Equal(new[] { eml }, Clipboard.GetFileDropList().Cast<string>());

                    Clipboard.SetText("before");
                    settings.GetType().GetProperty("CopyPasteEmails").SetValue(settings, false);
                    mail.CopyToClipboard();
                    Assert.Equal("before", Clipboard.GetText());
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        private sealed class RecordingViewer : IViewer, IViewerStatus
        {
            internal readonly List<IJob> Jobs = new List<IJob>();
            public IViewerStatus ViewerStatus { get { return this; } }
            public IMailTable MailList { get { return null; } }
            public void Init() { }
            public void Run() { }
            public void Done() { }
            public void ScheduleJob(IJob job) { Jobs.Add(job); }
            public void RestoreLastFolderPosition() { }
            public void SetProgressStatus(long total, long step) { }
        }

        [Fact]
        public void ExplorerFolder_ReplacesListWithFolderJob()
        {
            object settings = InitSettings();
            RecordingViewer viewer = new RecordingViewer();
            typeof(AppContext).GetField("_viewer", All).SetValue(null, viewer);
            using (Form host = new Form())
            {
                Mail mail = NewMail(host);
                mail.Headers.Add(new[] { Header("old", "x@example.org") });

                Call(mail, "OnExplorerPathSelected", null, new Zaltenor.Forms.PathSelectArgs(Path.GetTempPath()));

                Assert.Empty(mail.Headers);
                Assert.IsType<Zaltenor.MV.Jobs.OpenFolder>(Assert.Single(viewer.Jobs));
                Assert.Equal(Path.GetTempPath(), settings.GetType().GetProperty("LastOpenFolder").GetValue(settings));
            }
        }

        [Fact]
        public void GridPrintPreview_ShowsTheListedRows()
        {
            InitSettings();
            using (Form host = new Form())
            using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.Cancel))
            {
                Mail mail = NewMail(host);
                mail.Headers.Add(Enumerable.Range(0, 120).Select(i => Header("mail " + i, "x@example.org")).ToArray());

                mail.ShowGridPrintPreview();

                Assert.NotEmpty(answerer.Seen);
            }
        }

        private sealed class FakeReader : MailDex.Lib.Readers.IReader
        {
            public MailDex.Lib.PST.Messaging.Folder RootFolder { get { return null; } }
            public string FilePath { get; set; }
            public MailDex.Lib.PST.Messaging.Folder GetFolder(string folderPath) { throw new NotSupportedException(); }
            public IEnumerable<MailDex.Lib.Messaging.Message> ReadMessages(MailDex.Lib.PST.Messaging.Folder folder, bool includeSubfolders = false) { throw new NotSupportedException(); }
            public IEnumerable<MailDex.Lib.Messaging.Message> ReadMessages(string folderEntryID) { throw new NotSupportedException(); }
            public MailDex.Lib.Messaging.Message ReadMessage(string EntryID) { throw new NotSupportedException(); }
            public void ReadMessage(MailDex.Lib.Messaging.Message msg) { throw new NotSupportedException(); }
            public MailDex.Lib.Messaging.Message GetAttachmentMessage(MailDex.Lib.Messaging.Attachment att) { throw new NotSupportedException(); }
            public void WriteAttachment(MailDex.Lib.Messaging.Attachment att, Stream outStream) { throw new NotSupportedException(); }
            public void SaveMessage(MailDex.Lib.Messaging.Message msg, string path) { throw new NotSupportedException(); }
            public void SaveMessage(MailDex.Lib.Messaging.Message msg, Stream stream) { throw new NotSupportedException(); }
            public void Close() { }
            public void Dispose() { }
        }

        [Fact]
        public void ReaderManagerDiag_ListsPooledReaders_AndOnlyHidesOnClose()
        {
            ReaderWithUsage pooled = new ReaderWithUsage(new FakeReader { FilePath = Path.Combine(Path.GetTempPath(), "pooled.pst") }) { InUse = true };
            MailReaderManager.Instance.PooledReaders.Enqueue(pooled);
            try
            {
                using (ReaderManagerDiag diag = new ReaderManagerDiag())
                {
                    diag.Show(null);
                    diag.Show(null);
                    ListView list = (ListView)diag.GetType().GetProperty("ReadersList", All).GetValue(diag);
                    ListViewItem row = list.Items.Cast<ListViewItem>().Single(i => i.Text == "pooled.pst");
                    Assert.Equal(true.ToString(), row.SubItems[1].Text);

                    diag.Close();
                    Assert.False(diag.IsDisposed);
                    Assert.False(diag.Visible);
                }
            }
            finally
            {
                MailReaderManager.Instance.PooledReaders = new System.Collections.Concurrent.ConcurrentQueue<ReaderWithUsage>(MailReaderManager.Instance.PooledReaders.Where(r => r != pooled));
            }
        }

        [Fact]
        public void ModulesNavigator_CreatesAGroupsModuleOnce()
        {
            InitSettings();
            DevExpress.XtraEditors.PanelControl panel = new DevExpress.XtraEditors.PanelControl();
            ModulesNavigator navigator = new ModulesNavigator(new DevExpress.XtraBars.Ribbon.RibbonControl(), panel);
            DevExpress.XtraNavBar.NavBarGroup group = new DevExpress.XtraNavBar.NavBarGroup { Tag = new NavBarGroupTagObject("Mails", typeof(Mail)) };

            navigator.ChangeGroup(group, null);
            BaseModule first = navigator.CurrentModule;
            navigator.ChangeGroup(new DevExpress.XtraNavBar.NavBarGroup(), null);
            navigator.ChangeGroup(group, null);

            Assert.IsType<Mail>(first);
            Assert.Same(first, navigator.CurrentModule);
            Assert.Equal("Mails", first.ModuleName);
            Assert.Same(panel, first.Parent);
            panel.Dispose();
        }

        [Fact]
        public void StartupCleanup_RemovesFoldersOfEndedRunsOnly()
        {
            string parent = Path.GetDirectoryName(TempFolder.Root);
            Process ended = Process.Start(new ProcessStartInfo("true") { UseShellExecute = false });
            ended.WaitForExit();
            string endedFolder = Path.Combine(parent, ended.Id.ToString());
            string ownFolder = TempFolder.CreateFolder();
            Directory.CreateDirectory(endedFolder);

            object cleanup = StartHarness.Program.GetType("Licensing.ApplicationCleanup", true).GetMethod("GetInstance").Invoke(null, null);
            Call(cleanup, "Run");
            object shutdown = StartHarness.Program.GetType("Licensing.ShutdownTasks", true).GetMethod("GetInstance").Invoke(null, null);
            Call(shutdown, "Run");

            Assert.False(Directory.Exists(endedFolder));
            Assert.True(Directory.Exists(ownFolder));
        }

        [Fact]
        public void MailList_RollbackReturnsToBegin()
        {
            MailHeaderTable table = new MailHeaderTable();
            table.Add(new[] { Header("kept", "x@example.org") });
            table.Begin();
            table.Add(new[] { Header("dropped", "x@example.org") });
            table.Add(Header("dropped too", "x@example.org"));
            table.Rollback();

            Assert.Equal(new[] { "kept" }, table.Select(h => h.Subject));
        }
    }
}
