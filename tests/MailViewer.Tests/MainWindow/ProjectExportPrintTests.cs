/*
 * Tests that drive the main window's project, search, export, print, delete and reply actions,
 * mostly by invoking its private handlers through reflection. The constructor redirects project
 * storage into a per-test temp folder, and Window() runs the AppContext start steps in order to
 * show a fresh window. The helpers write mails, enqueue one reader per file in MailReaderManager's
 * pool and list the headers in the window's grid. An Answerer replies to any modal form on a timer
 * while the test pumps the message loop. Dispose stops indexing, detaches the window from the
 * shared indexer, clears the static viewer and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MailDex.Lib.Util;
using MailViewer.Tests.Reading;
using MimeKit;
using Xunit;
using Zaltenor.Export;
using Zaltenor.Mail;
using Zaltenor.MV.Mail;
using static MailViewer.Tests.Start.StartHarness;
using AppContext = Zaltenor.MV.AppContext;

namespace MailViewer.Tests.MainWindow
{
    /// <summary>
    /// The main window's project, search, export and print jobs, run on
    /// the window the start builds behind the SmartFormats activation check, with the mails'
    /// readers built behind the reader licence check and pooled first.
    /// </summary>
    [Collection("Start")]
    public class ProjectExportPrintTests : IDisposable
    {
        /// <summary>
        /// Unique per instance: the "N" format gives 32 hex digits without hyphens. It is internal
        /// so a class hosting this one, such as SearchImportTests, can place its files beside the
        /// test's own.
        /// </summary>
        internal readonly string dir = Path.Combine(Path.GetTempPath(), "h009x-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Set only by Window(); stays null in tests that never open the window, so Dispose then
        /// skips the window teardown.
        /// </summary>
        private Form window;

        public ProjectExportPrintTests()
        {
            Directory.CreateDirectory(dir);
            // Both static private paths are swapped in before any test calls Window(), so the
            // project list and its XML are read and written under dir and not in a location shared
            // between runs.
            typeof(MailIndexer.ProjectManagement.Projects).GetField("_projectsDirPath", All).SetValue(null, Path.Combine(dir, "projects"));
            typeof(MailIndexer.ProjectManagement.Projects).GetField("_path", All).SetValue(null, Path.Combine(dir, "projects", "projects.xml"));
        }

        public void Dispose()
        {
            if (window != null)
            {
                // The window's load started the background indexing thread; it ends within its pause.
                MailIndexer.Indexing.IndexingManager.Instance.Stop();
                // This is a blocking sleep, not Pump, so no window messages are handled while the
                // indexing thread winds down.
                System.Threading.Thread.Sleep(1500);
                // The window is one of a run's; its indexer handler would outlive it between tests.
                EventInfo complete = typeof(MailIndexer.Indexing.Indexer).GetEvent("IndexingComplete");
                // A delegate built from the same target and method compares equal to the one the
                // window subscribed, which is how RemoveEventHandler finds it; the singleton
                // indexer would otherwise keep calling into a disposed window.
                complete.RemoveEventHandler(MailIndexer.Indexing.Indexer.Instance, Delegate.CreateDelegate(complete.EventHandlerType, window, window.GetType().GetMethod("OnIndexingComplete", All)));
                window.Dispose();
            }
            // Clears AppContext's static viewer so the disposed window is not left reachable from
            // it when the next test starts another.
            typeof(AppContext).GetField("_viewer", All).SetValue(null, null);
            Cleanup();
            // Recursive delete; any exception is swallowed so a file still in use does not fail
            // the test during teardown.
            try { Directory.Delete(dir, true); } catch { }
        }

        /// <summary>The main window as the start shows it; the evaluation form is cancelled.</summary>
        internal Form Window()
        {
            Reset();
            // The indexer is a singleton shared across tests, so its stop and cancel flags are
            // forced false and a stop requested by an earlier test does not carry into this one.
            foreach (string flag in new[] { "_stop", "_stopCurrent", "_cancelCurrent" })
                typeof(MailIndexer.Indexing.Indexer).GetField(flag, All).SetValue(MailIndexer.Indexing.Indexer.Instance, false);
            AppContext.InitContext();
            AppContext.InitCommandLineProcessor();
            // Parses the arguments into AppContext's non-public CommandLine object. It has to run
            // after InitCommandLineProcessor and before InitSettings and the later steps, which
            // run in the order the start uses.
            new CommandLine.CommandLineParser().ParseArguments(new[] { "-r", NewProfile() }, typeof(AppContext).GetProperty("CommandLine", All).GetValue(null));
            AppContext.InitSettings();
            AppContext.InitBaseGUI();
            AppContext.InitExporting(string.Empty);
            AppContext.InitMailManager();
            // The exit flag is passed by reference as InitViewer requires; its value is not
            // checked here.
            bool exit = false;
            AppContext.InitViewer(ref exit);
            window = (Form)AppContext.Viewer;
            // Every modal form is cancelled. Pump runs inside the using, so dialogs raised while
            // the window loads get answered before the Answerer's timer is disposed.
            using (new Answerer(f => { f.DialogResult = DialogResult.Cancel; return true; }))
            {
                window.Show();
                Pump(500);
            }
            return window;
        }

        /// <summary>
        /// Processes the message queue for a wall-clock span so WinForms timers, including the
        /// Answerer's, and queued UI work run on the test thread. The 5 ms sleep keeps the loop
        /// from spinning, and for ms &lt;= 0 nothing is processed.
        /// </summary>
        internal static void Pump(int ms)
        {
            DateTime until = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < until)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            }
        }

        /// <summary>Answers each modal window that opens with the given step; keeps their type names.</summary>
        internal sealed class Answerer : IDisposable
        {
            /// <summary>
            /// A WinForms timer ticks only while messages are pumped, either by Pump or by a modal
            /// dialog's own loop. A handler that blocks in ShowDialog is therefore still answered
            /// from inside that dialog.
            /// </summary>
            private readonly Timer timer = new Timer { Interval = 100 };
            /// <summary>
            /// Each answered form adds two entries: a type-name-plus-hash key used to answer it
            /// only once, and a full-name:text entry that the tests assert on.
            /// </summary>
            internal readonly List<string> Seen = new List<string>();

            internal Answerer(Func<Form, bool> answer)
            {
                timer.Tick += (s, e) =>
                {
                    // A snapshot, since answering can close forms and change OpenForms while it is
                    // enumerated.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (form.Modal && form.Visible && !Seen.Contains(form.GetType().Name + form.GetHashCode()))
                        {
                            Seen.Add(form.GetType().Name + form.GetHashCode());
                            Seen.Add(form.GetType().FullName + ":" + Start.DialogAnswerer.TextOf(form));
                            // When the step returns false, the key is removed so the form is
                            // offered again on the next tick. The text entry remains, and is added
                            // once more on every later tick.
                            if (!answer(form))
                                Seen.Remove(form.GetType().Name + form.GetHashCode());
                        }
                    }
                };
                timer.Start();
            }

            public void Dispose()
            {
                // Stops further answers; forms still open stay open.
                timer.Dispose();
            }
        }

        /// <summary>
        /// Invokes a possibly non-public method by name and returns null for void methods. An
        /// exception thrown inside arrives wrapped in a TargetInvocationException.
        /// </summary>
        internal static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, All).Invoke(owner, args);
        }

        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, All).GetValue(owner);
        }

        /// <summary>EML files written by the test, their readers pooled, their headers listed and selected.</summary>
        private List<MailHeader> ListMails(Form main, int count)
        {
            // Writes the mails directly into dir, so their files sit beside anything else the test
            // creates there.
            return ListMails(main, WriteMails(dir, count));
        }

        /// <summary>The mails of the files (their readers pooled) listed in the window and selected.</summary>
        private static List<MailHeader> ListMails(Form main, IEnumerable<string> paths)
        {
            List<MailHeader> headers = new List<MailHeader>();
            // Relies on WriteMails having enqueued each file's reader in the pool before the
            // headers are collected.
            MailManagerReplacementHelper.CollectHeaders(paths, headers);
            Zaltenor.MV.Ribbon.Mail mail = (Zaltenor.MV.Ribbon.Mail)Call(main, "GetMailRibbon");
            mail.Headers.Add(headers.ToArray());
            // Selects every listed row, since the export and print actions work on the grid's
            // selection.
            mail.GridView.SelectAll();
            return headers;
        }

        /// <summary>
        /// Subjects run "mail 0", "mail 1" and so on with one fixed date. Only mail 0's body
        /// contains "zebra" and every other body contains "walrus", so a zebra search matches
        /// exactly one mail.
        /// </summary>
        internal static List<string> WriteMails(string folder, int count)
        {
            Directory.CreateDirectory(folder);
            List<string> paths = new List<string>();
            for (int i = 0; i < count; i++)
            {
                MimeMessage m = new MimeMessage();
                m.From.Add(new MailboxAddress("Ann", "Ann@Example.com"));
                m.To.Add(new MailboxAddress("Bob", "bob@example.com"));
                m.Subject = "mail " + i;
                m.Date = new DateTimeOffset(2024, 1, 2, 10, 0, 0, TimeSpan.Zero);
                m.Body = new TextPart("plain") { Text = "body of mail " + i + (i == 0 ? " zebra" : " walrus") };
                string path = Path.Combine(folder, "m" + i + ".eml");
                m.WriteTo(path);
                // One EML reader per file is enqueued, in the order the files are written.
                MailReaderManager.Instance.PooledReaders.Enqueue(new ReaderWithUsage(ReaderSetup.Open("EmlReader", path)));
                paths.Add(path);
            }
            return paths;
        }

        [Fact]
        public void AddToPdf_Unlicensed_WritesTheFirst50MailsToANewPdf()
        {
            Form main = Window();
            // 51 mails in one MBOX: the reader pool keeps 8 readers, one per file.
            string mbox = Path.Combine(dir, "box.mbox");
            using (FileStream stream = File.Create(mbox))
            {
                for (int i = 0; i < 51; i++)
                {
                    // Every message after the first is preceded by a newline before its mbox "From
                    // " separator line, so the 51 messages split correctly.
                    byte[] separator = Encoding.ASCII.GetBytes((i == 0 ? "" : "\n") + "From ann@example.com Tue Jan  2 10:00:00 2024\n");
                    stream.Write(separator, 0, separator.Length);
                    MimeEntity body = new TextPart("plain") { Text = "body of mail " + i + (i == 0 ? " zebra" : "") };
                    // Only mail 0 is multipart with a text attachment; the assertion on the
                    // attachment-save error below depends on it.
                    if (i == 0)
                        body = new Multipart("mixed") { body, Export.ExportTests.Attachment("notes.txt", Encoding.UTF8.GetBytes("notes")) };
                    new MimeMessage(new[] { new MailboxAddress("Ann", "ann@example.com") }, new[] { new MailboxAddress("Bob", "bob@example.com") }, "mail " + i, body).WriteTo(stream);
                }
            }
            // A single MBOX reader serves all 51 messages in the one file.
            MailReaderManager.Instance.PooledReaders.Enqueue(new ReaderWithUsage(ReaderSetup.Open("MboxReader", mbox)));
            ListMails(main, new[] { mbox });
            string pdf = Path.Combine(dir, "out.pdf");
            // FileDialog fills the save path into the file dialog and cancels any other modal
            // form, including the 50-mail warning. The PDF is still written, as the assertions
            // below require.
            using (Answerer answerer = new Answerer(f => FileDialog(f, pdf)))
            {
                Call(main, "OnAddToPdfClick", null, null);
                Pump(300);
                // The licence reads Unlicensed: a warning, then 50 of the 51 mails.
                Assert.Contains(answerer.Seen, t => t.Contains(Zaltenor.MV.Localizer.Action_ExportMails_Only50));
                Assert.DoesNotContain(answerer.Seen, t => t.Contains(Zaltenor.Export.Localizer.Folder_ErrorSavingAttachment.Trim()));
                using (UglyToad.PdfPig.PdfDocument doc = UglyToad.PdfPig.PdfDocument.Open(pdf))
                {
                    // Words are joined with spaces so that multi-word phrases split across PDF
                    // words can still be matched.
                    string text = string.Join(" ", doc.GetPages().SelectMany(pg => pg.GetWords()).Select(w => w.Text));
                    Assert.Contains("zebra", text);
                    // Each body appears once. Of "body of mail 0" to "body of mail 50", exactly 50
                    // must be in the PDF, and "zebra" above confirms mail 0 is among them.
                    Assert.Equal(50, System.Text.RegularExpressions.Regex.Matches(text, @"body of mail \d+").Count);
                }
            }
        }

        [Fact]
        public void Delete_FromTheList_LeavesTheOtherMailsListed()
        {
            Form main = Window();
            List<MailHeader> listed = ListMails(main, 3);
            Zaltenor.MV.Ribbon.Mail mail = (Zaltenor.MV.Ribbon.Mail)Call(main, "GetMailRibbon");
            // The focused row is read back rather than assumed to be listed[0], since the grid's
            // row order may differ from the list's.
            mail.GridView.FocusedRowHandle = 0;
            MailHeader deleted = (MailHeader)mail.GridView.GetFocusedRow();
            using (new Answerer(f => { f.DialogResult = DialogResult.Yes; return true; }))
            {
                // Shift+Delete goes through the list's key handler; the confirmation is answered
                // Yes.
                Call(mail, "HandleListKey", new KeyEventArgs(Keys.Delete | Keys.Shift));
            }

            Assert.False(File.Exists(deleted.SourcePath));
            // Works because the subjects written ascend in list order. With three mails, deleting
            // "mail 1" leaves the expected "mail 0", "mail 2", compared with the grid's sorted
            // subjects.
            Assert.Equal(listed.Where(h => h != deleted).Select(h => h.Subject), ((IEnumerable<MailHeader>)mail.Headers).Select(h => h.Subject).OrderBy(s => s));
        }

        [Fact]
        public void PrintPreview_OfMailsAndOfTheGrid_ShowsTheirContent()
        {
            Form main = Window();
            ListMails(main, 2);
            // The printer is kept for the run, with its temp folder that other tests' clean-up removes.
            typeof(Zaltenor.MV.Actions.ActionPrintMail).GetField("printManager", All).SetValue(null, null);
            // The list style runs first, then the table style, each through a fresh Answerer.
            foreach (bool table in new[] { false, true })
            {
                using (Answerer answerer = new Answerer(f =>
                {
                    if (f is Zaltenor.MV.Forms.DialogPrintSubjectSelection)
                    {
                        Field<RadioButton>(f, table ? "tableStyleRadioButton" : "listStyleRadioButton").Checked = true;
                        f.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        // Any other form, such as the preview or a page window, is closed once
                        // recorded so the click returns.
                        f.Close();
                    }
                    return true;
                }))
                {
                    Call(main, "PrintPreviewClick", null, null);
                    Pump(300);
                    // The preview dialog, or without a printer a window of the rendered pages.
                    Assert.Contains(answerer.Seen, t => t.StartsWith("DevExpress.XtraPrinting.Preview.PrintPreviewFormEx:") || (t.StartsWith("System.Windows.Forms.Form:") && t.Contains("PictureBox")));
                }
                if (!table)
                {
                    // The list style lays out each mail's header and body.
                    object report = typeof(Zaltenor.MV.Actions.ActionPrintMail).GetField("printManager", All).GetValue(null);
                    // The report's private pages hold one list of lines per page; these are
                    // flattened into a single text for the assertions.
                    string laidOut = string.Join("\n", ((List<List<string>>)typeof(DevExpress.XtraReports.UI.XtraReport).GetField("pages", All).GetValue(report)).SelectMany(pg => pg));
                    Assert.Contains("mail 1", laidOut);
                    Assert.Contains("body of mail 0", laidOut);
                }
            }
        }

        [Fact]
        public void ExportSelection_WithTheChosenProfile_WritesEachMail()
        {
            Form main = Window();
            ListMails(main, 2);
            string outDir = Path.Combine(dir, "export");
            ExportProfile profile = Export.ExportTests.Profile("EML");
            profile.StoreProperties.SetPropertyValue("RootFolder", outDir);
            // The profile is saved and the list reloaded before its name is chosen; EditValue
            // selects it by name.
            ExportManager.SaveProfile(profile);
            Call(main, "LoadExportProfiles");
            Field<DevExpress.XtraBars.BarEditItem>(main, "exportProfileEdit").EditValue = profile.Name;
            // The export's progress form closes itself when the job ends.
            using (Answerer answerer = new Answerer(f => { if (f.GetType().Name == "ProgressForm") return false; f.DialogResult = f is Zaltenor.MV.Forms.DialogExportSubjectSelection ? DialogResult.OK : DialogResult.Cancel; return true; }))
            {
                Call(main, "OnBackgroundActionClick", null, null);
                // Polls for up to 150 × 100 ms = 15 s until at least two .eml files exist anywhere
                // under outDir, subfolders included.
                for (int i = 0; i < 150 && (!Directory.Exists(outDir) || Directory.GetFiles(outDir, "*.eml", SearchOption.AllDirectories).Length < 2); i++)
                    Pump(100);
                // An exact count, so a duplicate or an extra file also fails the test.
                Assert.Equal(2, Directory.GetFiles(outDir, "*.eml", SearchOption.AllDirectories).Length);
            }
        }

        [Fact]
        public void Profiles_ChooseEditNewDeleteAndRestore()
        {
            Form main = Window();
            DevExpress.XtraBars.BarEditItem edit = Field<DevExpress.XtraBars.BarEditItem>(main, "exportProfileEdit");
            Func<List<string>> names = () => ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)edit.Edit).Items.Cast<object>().Select(o => o.ToString()).ToList();
            // Message boxes get Yes for the confirmations; every other dialog, such as the profile
            // editor, gets OK.
            using (new Answerer(f => { f.DialogResult = f.GetType().Name == "MessageBoxForm" ? DialogResult.Yes : DialogResult.OK; return true; }))
            {
                // Restoring first makes the shipped list the baseline, whatever earlier runs left
                // in the profile store.
                Call(main, "OnRestoreDefaultsClick", null, null);
                List<string> shipped = names();
                // Picks the second entry, so at least two profiles have to be shipped.
                edit.EditValue = shipped[1];
                Assert.Equal(shipped[1], ((ExportProfile)Call(main, "GetExportProfile")).Name);
                Call(main, "OnEditProfileClick", null, null);
                // A new profile is appended at the end of the list and becomes the selected one.
                Call(main, "OnNewProfileClick", null, null);
                Pump(200);
                string added = ((ExportProfile)Call(main, "GetExportProfile")).Name;
                Assert.Equal(shipped.Concat(new[] { added }), names());
                // The first delete removes the new profile. The second removes whichever profile
                // is selected after that, and the assertion shows this to be the first shipped
                // one.
                Call(main, "DeleteProfileClick", null, null);
                Call(main, "DeleteProfileClick", null, null);
                Pump(200);
                Assert.Equal(shipped.Skip(1), names());
                Call(main, "OnRestoreDefaultsClick", null, null);
                Pump(200);
                // Restore brings back exactly the shipped names in their original order.
                Assert.Equal(shipped, names());
            }
        }

        [Fact]
        public void NewProject_IsIndexedInTheBackground_AndQuickSearchListsItsMails()
        {
            Form main = Window();
            string folder = Path.Combine(dir, "mail");
            // Two mails in a subfolder; only "mail 0" contains "zebra".
            WriteMails(folder, 2);
            MailIndexer.ProjectManagement.Project project = MailIndexer.ProjectManagement.ProjectManager.Instance.CreateIndexingProject("Project one");
            MailIndexer.ProjectManagement.ProjectManager.Instance.AddDirectoryToProject(project.Uid, folder);
            Field<DevExpress.XtraBars.BarEditItem>(main, "searchEditItem").EditValue = "zebra";
            Zaltenor.MV.Ribbon.Mail mail = (Zaltenor.MV.Ribbon.Mail)Call(main, "GetMailRibbon");
            // Retries for up to 30 × 500 ms = 15 s until the background indexing has made the
            // search return something.
            for (int i = 0; i < 30 && mail.Headers.Count == 0; i++)
            {
                // The tree re-selects as the indexer reports; the search runs on the project.
                Field<MailIndexer.UI.IndexingProjectsTreeDevX>(main, "projectsTree").Project = project;
                Call(main, "RunSearch");
                Pump(500);
            }
            // Exactly one hit, and it must be the zebra mail.
            Assert.Equal("mail 0", Assert.Single(mail.Headers).Subject);
        }

        [Fact]
        public void Reply_StartsTheHelperWithTheShownMail()
        {
            Form main = Window();
            MailHeader shown = ListMails(main, 1)[0];
            main.GetType().GetProperty("ShownMail").SetValue(main, shown);
            // The mail client is the mailto association (here Mono's registry); the command the
            // action starts is written to its log before the start.
            const string mailto = @"Software\Classes\mailto";
            // The mailto association is written under the current user's key with the command as
            // its default value, and the finally block removes it even on failure.
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(mailto + @"\shell\open\command"))
                key.SetValue(string.Empty, "thunderbird -compose \"%1\"");
            log4net.Appender.MemoryAppender log = new log4net.Appender.MemoryAppender();
            // Routes every log event into memory so the helper's logged command line can be read
            // back.
            log4net.Config.BasicConfigurator.Configure(log);
            try
            {
                Field<DevExpress.XtraBars.BarItem>(main, "replyButton").PerformClick();
                // Waits for up to 50 × 100 ms = 5 s for the first log event.
                for (int i = 0; i < 50 && log.GetEvents().Length == 0; i++)
                    Pump(100);
                // Single fails if no logged message, or more than one, names the helper
                // executable.
                string started = log.GetEvents().Select(e => e.RenderedMessage).Single(m => m.Contains("EmailSender.exe"));
                Assert.Contains("\"Thunderbird\" \"Reply\" \"EML\" \"" + shown.SourcePath + "\" \"" + shown.EntryId + "\" \"False\"", started);
                Assert.EndsWith("\"MailViewer\" ", started);
            }
            finally
            {
                // Resets the logging configuration so the memory appender does not collect events
                // in later tests.
                log4net.LogManager.GetRepository().ResetConfiguration();
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(mailto);
            }
        }

        /// <summary>Types the path into Mono's file dialog and presses its accept button.</summary>
        private static bool FileDialog(Form form, string path)
        {
            // Only Mono's common-dialog form is filled in; any other modal form is cancelled and
            // counts as answered.
            if (!form.GetType().FullName.Contains("CommonDialog"))
            {
                form.DialogResult = DialogResult.Cancel;
                return true;
            }
            // Mono's dialog form: its owner is the FileDialog, which reads its file name box on accept.
            object dialog = form.GetType().GetField("owner", All).GetValue(form);
            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", All).GetValue(dialog)).Text = path;
            // Invokes the dialog's own accept handler with the path already in the name box, so
            // the dialog closes as if the button had been pressed.
            typeof(FileDialog).GetMethod("OnClickOpenSaveButton", All).Invoke(dialog, new object[] { null, EventArgs.Empty });
            return true;
        }
    }
}
