/*
 * These tests start the mail viewer's main window in-process with a fresh profile, run one step on
 * it, then close it and check what changed. The checks cover controls, settings, the modal windows
 * seen, launched processes and log files. OnWindow runs the init calls in a fixed order and waits
 * on a polling timer until the window is shown and the evaluation form has been answered. A
 * watchdog timer ends a run that hangs. Any failure from the step is rethrown only after the
 * message loop has returned. Private members are reached by reflection through Field, Call and
 * Click. The static answerer field lets a step change how modal windows are answered, as the
 * logging test does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zaltenor.MV;
using MailViewer.Tests.Start;
using static MailViewer.Tests.Start.StartHarness;
using AppContext = Zaltenor.MV.AppContext;

namespace MailViewer.Tests.MainWindow
{
    /// <summary>
    /// The main window's own commands, run on the shown window started behind the
    /// activation check; modal windows are answered with Cancel.
    /// </summary>
    [Collection("Start")]
    public class WindowJobsTests
    {
        /// <summary>
        /// Starts the window (CommandGUI's steps after InitSmartFormats), runs the step on it once it
        /// is shown, then closes it through its own exit. Returns what the modal windows showed.
        /// </summary>
        internal static List<string> OnWindow(Action<Form> step, params string[] args)
        {
            // Reset runs before every start, and Cleanup runs in the finally block below, so
            // Cleanup also runs when an init call throws.
            Reset();
            AppContext.InitContext();
            AppContext.InitCommandLineProcessor();
            // The arguments are parsed into AppContext's non-public static CommandLine property,
            // found by reflection, before the settings are initialised. Every test here passes
            // "-r" with a path from NewProfile.
            new CommandLine.CommandLineParser().ParseArguments(args, typeof(AppContext).GetProperty("CommandLine", All).GetValue(null));
            // An exception from the step or from the watchdog is held here and thrown only after
            // Viewer.Run has returned, so the message loop can end first.
            Exception failure = null;
            try
            {
                AppContext.InitSettings();
                AppContext.InitBaseGUI();
                AppContext.InitExporting(string.Empty);
                AppContext.InitMailManager();
                bool exit = false;
                // Every modal window shown during the run is answered with Cancel, and its Seen
                // list records the windows in order. The WinForms timers tick on the UI thread
                // inside the message loop started by Viewer.Run: run every 300 ms and watchdog
                // once after 60 s.
                using (var dialogs = new DialogAnswerer(DialogResult.Cancel))
                using (Timer run = new Timer { Interval = 300 })
                using (Timer watchdog = new Timer { Interval = 60000 })
                {
                    // A window left hanging ends the test instead of the run.
                    watchdog.Tick += (s, e) =>
                    {
                        watchdog.Stop();
                        // The timeout message joins everything the answerer saw with " / ", which
                        // shows the window the run stopped at.
                        failure = new TimeoutException(string.Join(" / ", dialogs.Seen));
                        // ExitThread ends the message loop, so Viewer.Run returns and the held
                        // failure is thrown.
                        Application.ExitThread();
                    };
                    watchdog.Start();
                    run.Tick += (s, e) =>
                    {
                        // The main window is matched by its type name "MainForm2" and must also be
                        // visible.
                        Form window = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MainForm2");
                        // The evaluation form comes first (not licensed); the window is used once it was answered.
                        if (window == null || !dialogs.Seen.Any(t => t.StartsWith("EvaluationForm")) || Application.OpenForms.Cast<Form>().Any(f => f.Modal && f.Visible))
                        {
                            return;
                        }
                        // The timer is stopped before the step runs, so modal windows the step
                        // opens, which pump messages, cannot re-enter this handler and run the
                        // step twice.
                        run.Stop();
                        try
                        {
                            // The current answerer is published before the step so a step can
                            // reach its timer.
                            answerer = dialogs;
                            step(window);
                        }
                        catch (Exception ex)
                        {
                            // Assertion failures inside the step are caught here too, so the
                            // window still gets closed and the loop can end.
                            failure = ex;
                        }
                        // The step may already have closed the window itself, for example through
                        // the exit command.
                        if (!window.IsDisposed)
                        {
                            window.Close();
                        }
                    };
                    // InitViewer runs before the poll timer starts. The exit flag it receives by
                    // reference is not checked here.
                    AppContext.InitViewer(ref exit);
                    run.Start();
                    // Run blocks until the main window closes or ExitThread is called, and every
                    // tick above happens inside it.
                    AppContext.Viewer.Run();
                    if (failure != null)
                    {
                        // The original exception is kept as the InnerException.
                        throw new TargetInvocationException(failure);
                    }
                    // The list holds the answered windows in the order they appeared, which lets
                    // tests check sequences.
                    return dialogs.Seen;
                }
            }
            finally
            {
                Cleanup();
            }
        }

        /// <summary>The answerer of modal windows while a step runs.</summary>
        private static DialogAnswerer answerer;

        /// <summary>
        /// Reads a field by name on the runtime type of owner with the All binding flags. A
        /// misspelled name makes GetField return null, and the call fails with a
        /// NullReferenceException.
        /// </summary>
        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, All).GetValue(owner);
        }

        /// <summary>
        /// Invokes a method by name. Exceptions thrown by the target arrive wrapped in a
        /// TargetInvocationException.
        /// </summary>
        internal static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, All).Invoke(owner, args);
        }

        /// <summary>
        /// A DevExpress BarItem is clicked through PerformClick. Any other object gets its
        /// parameterless RaiseItemClick method invoked by reflection.
        /// </summary>
        internal static void Click(Form window, string item)
        {
            object bar = window.GetType().GetField(item, All).GetValue(window);
            if (bar is DevExpress.XtraBars.BarItem)
            {
                ((DevExpress.XtraBars.BarItem)bar).PerformClick();
            }
            else
            {
                bar.GetType().GetMethod("RaiseItemClick", All).Invoke(bar, null);
            }
        }

        /// <summary>
        /// Reads a localized string by invoking a static parameterless method of
        /// App.Localization.StringTable, so expectations follow the application's own texts instead
        /// of copies.
        /// </summary>
        private static string Text(string slot)
        {
            return (string)Program.GetType("App.Localization.StringTable", true).GetMethod(slot, All).Invoke(null, null);
        }

        /// <summary>Clicks a skin of the window's skin gallery other than the active one; returns its name.</summary>
        private static string ChooseOtherSkin(Form window)
        {
            // The gallery's items are enumerated and clicked through reflection. First throws if
            // every item's Tag equals the active skin name.
            object gallery = Field<DevExpress.XtraBars.RibbonGalleryBarItem>(window, "layoutGallery").Gallery;
            var items = (List<DevExpress.XtraBars.Ribbon.GalleryItem>)gallery.GetType().GetMethod("GetAllItems").Invoke(gallery, null);
            var other = items.First(i => (string)i.Tag != DevExpress.LookAndFeel.UserLookAndFeel.Default.ActiveSkinName);
            gallery.GetType().GetMethod("ClickItem", All).Invoke(gallery, new object[] { other });
            return (string)other.Tag;
        }

        /// <summary>
        /// Each click toggles one view option, and the assertions compare each check item's state
        /// with the grid's option. Rotate followed by flip is expected to dock the viewer Left. A
        /// zoom edit value of 15 is expected to give a ZoomFactor of 1.5.
        /// </summary>
        [Fact]
        public void ViewOptions_ChangeTheMailModule()
        {
            OnWindow(w =>
            {
                Zaltenor.MV.Ribbon.Mail mail = (Zaltenor.MV.Ribbon.Mail)Call(w, "GetMailRibbon");
                // The indicator state is captured before the click so the test can prove the click
                // actually changed it, not just that the two sides agree.
                bool indicator = mail.GridView.OptionsView.ShowIndicator;
                Click(w, "rotateLayoutItem");
                Click(w, "flipLayoutItem");
                Click(w, "showIndicatorItem");
                Click(w, "mailListGroupingItem");
                Click(w, "mailListSearchVisibleItem");
                string skin = ChooseOtherSkin(w);
                Field<DevExpress.XtraBars.BarEditItem>(w, "zoomEditItem").EditValue = 15;

                Assert.Equal(DockStyle.Left, Field<Control>(mail, "mailViewer").Dock);
                Assert.True(mail.GridView.GridControl.Width > 100 && Field<Control>(mail, "mailViewer").Width > 100);
                Assert.Equal(Field<DevExpress.XtraBars.BarCheckItem>(w, "showIndicatorItem").Checked, mail.GridView.OptionsView.ShowIndicator);
                Assert.NotEqual(indicator, mail.GridView.OptionsView.ShowIndicator);
                Assert.Equal(Field<DevExpress.XtraBars.BarCheckItem>(w, "mailListGroupingItem").Checked, mail.GridView.OptionsView.ShowGroupPanel);
                Assert.Equal(Field<DevExpress.XtraBars.BarCheckItem>(w, "mailListSearchVisibleItem").Checked, mail.GridView.OptionsView.ShowAutoFilterRow);
                Assert.Equal(skin, DevExpress.LookAndFeel.UserLookAndFeel.Default.ActiveSkinName);
                Assert.Equal(1.5, mail.ZoomFactor);
            }, "-r", NewProfile());
        }

        /// <summary>
        /// Both dialogs are cancelled by the answerer, so only their appearance in the returned
        /// list is checked.
        /// </summary>
        [Fact]
        public void SettingsAndFileAssociationDialogs_Open()
        {
            var seen = OnWindow(w =>
            {
                Click(w, "settingsButtonItem");
                Click(w, "fileAssocButtonItem");
            }, "-r", NewProfile());

            Assert.Contains(seen, t => t.StartsWith("SettingsForm"));
            Assert.Contains(seen, t => t.StartsWith("FileAssocSettings"));
        }

        /// <summary>
        /// The step runs while the RecordingOpener is active, so the buy link reaches it instead of
        /// a real opener.
        /// </summary>
        [Fact]
        public void Registration_About_AndBuyLink()
        {
            List<string> seen;
            using (RecordingOpener opener = new RecordingOpener())
            {
                seen = OnWindow(w =>
                {
                    Click(w, "registrationItem");
                    Click(w, "aboutMenuItem");
                    // Not licensed: Buy now is on; its address is a hidden string, so the system
                    // opener is handed the slot's placeholder.
                    Assert.True(Field<DevExpress.XtraBars.BarItem>(w, "buyNowItem").Enabled);
                    Click(w, "buyNowItem");
                }, "-r", NewProfile());
                // Exactly one target must have been handed to the opener. Its value is not
                // checked.
                Assert.Single(opener.Opened(1));
            }

            // After the registration form the licence check runs again and shows the evaluation form.
            int registration = seen.FindIndex(t => t.StartsWith("RegistrationForm"));
            // The registration form cannot be first, because the evaluation form shown at startup
            // precedes it. For example, a list of Evaluation, Registration, Evaluation, About
            // passes.
            Assert.True(registration > 0);
            Assert.StartsWith("EvaluationForm", seen[registration + 1]);
            Assert.Contains(seen, t => t.StartsWith("AboutForm"));
        }

        [Fact]
        public void UpdateCommands_StartTheLauncher()
        {
            // The updater's launcher path is overwritten with a shell script that appends its
            // arguments to a unique record file, and chmod makes it executable, so this test needs
            // sh and chmod on the machine.
            string launcher = Zaltenor.MV.Updater.UpdateLauncher;
            string record = Path.Combine(Path.GetTempPath(), "hw2-launcher-" + Guid.NewGuid().ToString("N"));
            File.WriteAllText(launcher, "#!/bin/sh\necho \"$@\" >> " + record + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + launcher).WaitForExit();
            try
            {
                string handle = null;
                OnWindow(w =>
                {
                    // The handle is read inside the step, while the window still exists. The third
                    // launcher call is expected to end with it.
                    handle = w.Handle.ToString();
                    Click(w, "checkUpdatesItem");
                    Click(w, "updateSettingsItem");
                }, "-r", NewProfile());
                // The launcher runs as separate processes, so the record is polled every 50 ms for
                // up to 5 s, until it exists with at least two lines.
                DateTime until = DateTime.Now.AddSeconds(5);
                while ((!File.Exists(record) || File.ReadAllLines(record).Length < 2) && DateTime.Now < until)
                {
                    System.Threading.Thread.Sleep(50);
                }

                // The start runs the launcher's own check too.
                Assert.Equal(new[] { Text("GetText170"), Text("GetText169"), Text("GetText171") + handle }, File.ReadAllLines(record));
            }
            finally
            {
                // The launcher script and the record are removed even when an assertion fails.
                File.Delete(launcher);
                File.Delete(record);
            }
        }

        [Fact]
        public void StartLogging_WritesTheLogToTheChosenFile()
        {
            // The log path gets a unique name in the temp folder. The opener is created before
            // OnWindow so it records the path that the open log command hands on.
            string log = Path.Combine(Path.GetTempPath(), "hw2-log-" + Guid.NewGuid().ToString("N") + ".txt");
            bool openLogEnabled = false;
            RecordingOpener opener = new RecordingOpener();
            try
            {
                OnWindow(w =>
                {
                    // The file dialog is answered with the log's path (not cancelled).
                    Timer cancel = Field<Timer>(answerer, "timer");
                    // The answerer's own timer is stopped so it does not cancel the file dialog.
                    // It is restarted once the dialog has been answered.
                    cancel.Stop();
                    bool answered = false;
                    // Every 100 ms the timer looks for a visible modal window holding a combo box
                    // whose text ends with the localized log file suffix. It then types the log
                    // path and clicks the "Open" button. The answered flag keeps a second tick
                    // from answering again.
                    using (Timer answer = new Timer { Interval = 100 })
                    {
                        answer.Tick += (s, e) =>
                        {
                            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                            ComboBox name = dialog == null ? null : Descendants<ComboBox>(dialog).FirstOrDefault(c => c.Text.EndsWith(Text("GetLogFileSuffix")));
                            if (name != null && !answered)
                            {
                                answered = true;
                                answer.Stop();
                                name.Text = log;
                                Descendants<Button>(dialog).First(b => b.Text == "Open").PerformClick();
                            }
                        };
                        answer.Start();
                        // The click runs inside the using block, so the answer timer is still
                        // alive while the dialog's modal loop runs.
                        Click(w, "loggingCheckItem");
                    }
                    cancel.Start();
                    // A line is written through the library's Log. The assertion later expects it
                    // in the file after the localized info prefix.
                    new Zaltenor.Toys.Log("test").Info("logged line");
                    openLogEnabled = Field<DevExpress.XtraBars.BarItem>(w, "openLogFileItem").Enabled;
                    Click(w, "openLogFileItem");
                }, "-r", NewProfile());

                Assert.True(openLogEnabled);
                Assert.Equal(new[] { log }, opener.Opened(1));
                Assert.Contains(Text("GetInfoPrefix") + "logged line", File.ReadAllText(log));
            }
            finally
            {
                opener.Dispose();
                // The static log file and the three static log event fields are reset by
                // reflection, so the logging this test switched on does not outlive it.
                Zaltenor.Toys.Tracer.LogFile = null;
                foreach (string name in new[] { "LogInformationEvent", "LogWarningEvent", "LogErrorEvent" })
                {
                    typeof(Zaltenor.Toys.Log).GetField(name, All).SetValue(null, null);
                }
                File.Delete(log);
            }
        }

        /// <summary>
        /// Walks the control tree depth-first in pre-order, recursing below every child, matching
        /// ones included. Matches are yielded from every depth.
        /// </summary>
        private static IEnumerable<T> Descendants<T>(Control control) where T : Control
        {
            foreach (Control child in control.Controls)
            {
                if (child is T)
                {
                    yield return (T)child;
                }
                foreach (T inner in Descendants<T>(child))
                {
                    yield return inner;
                }
            }
        }

        [Fact]
        public void CtrlD_ShowsTheReaderManager()
        {
            string shown = null;
            OnWindow(w =>
            {
                // HandleKeyDown gets the window as sender and Ctrl+D as the key data.
                Call(w, "HandleKeyDown", w, new KeyEventArgs(Keys.Control | Keys.D));
                // The visible forms are listed while the step still runs, because they are closed
                // with the window afterwards.
                shown = string.Join(",", Application.OpenForms.Cast<Form>().Where(f => f.Visible).Select(f => f.GetType().Name));
            }, "-r", NewProfile());

            Assert.Contains("ReaderManagerDiag", shown);
        }

        /// <summary>
        /// The first run rotates the layout once, picks another skin, and leaves through the
        /// window's exit command. The second run, on the same profile, expects that skin and a
        /// Right-docked viewer back.
        /// </summary>
        [Fact]
        public void Exit_SavesSkinAndLayout_RestoredAtNextStart()
        {
            string profile = NewProfile();
            string skin = null, before = null;
            OnWindow(w =>
            {
                before = DevExpress.LookAndFeel.UserLookAndFeel.Default.ActiveSkinName;
                Click(w, "rotateLayoutItem");
                skin = ChooseOtherSkin(w);
                Click(w, "exitButtonItem");
            }, "-r", profile);
            // The process-wide skin is put back after the first run, so the second run's assertion
            // can only pass if the skin was restored from the saved profile.
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(before);

            OnWindow(w =>
            {
                Zaltenor.MV.Ribbon.Mail mail = (Zaltenor.MV.Ribbon.Mail)Call(w, "GetMailRibbon");
                Assert.Equal(skin, DevExpress.LookAndFeel.UserLookAndFeel.Default.ActiveSkinName);
                Assert.Equal(DockStyle.Right, Field<Control>(mail, "mailViewer").Dock);
            }, "-r", profile);
        }
    }
}
