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
    /// The main window's own commands (jobs W10-W16), run on the shown window started behind the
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
            Reset();
            AppContext.InitContext();
            AppContext.InitCommandLineProcessor();
            new CommandLine.CommandLineParser().ParseArguments(args, typeof(AppContext).GetProperty("CommandLine", All).GetValue(null));
            Exception failure = null;
            try
            {
                AppContext.InitSettings();
                AppContext.InitBaseGUI();
                AppContext.InitExporting(string.Empty);
                AppContext.InitMailManager();
                bool exit = false;
                using (var dialogs = new DialogAnswerer(DialogResult.Cancel))
                using (Timer run = new Timer { Interval = 300 })
                {
                    run.Tick += (s, e) =>
                    {
                        Form window = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MainForm2");
                        // The evaluation form comes first (not licensed); the window is used once it was answered.
                        if (window == null || !dialogs.Seen.Any(t => t.StartsWith("EvaluationForm")) || Application.OpenForms.Cast<Form>().Any(f => f.Modal && f.Visible))
                        {
                            return;
                        }
                        run.Stop();
                        try
                        {
                            step(window);
                        }
                        catch (Exception ex)
                        {
                            failure = ex;
                        }
                        File.AppendAllText("/tmp/hw2-progress.txt", "closing " + failure + "\n" + string.Join("\n", dialogs.Seen) + "\n");
                        window.Close();
                    };
                    AppContext.InitViewer(ref exit);
                    run.Start();
                    AppContext.Viewer.Run();
                    if (failure != null)
                    {
                        throw new TargetInvocationException(failure);
                    }
                    return dialogs.Seen;
                }
            }
            finally
            {
                Cleanup();
            }
        }

        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, All).GetValue(owner);
        }

        internal static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, All).Invoke(owner, args);
        }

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

        [Fact]
        public void Explore()
        {
            var log = new List<string>();
            var seen = OnWindow(w =>
            {
                foreach (string item in new[] { "rotateLayoutItem", "flipLayoutItem", "showIndicatorItem", "mailListGroupingItem", "mailListSearchVisibleItem",
                    "settingsButtonItem", "registrationItem",  "aboutMenuItem", "helpMenuItem", 
                    "checkUpdatesItem", "updateSettingsItem", "loggingCheckItem", "openLogFileItem", "exportPdfItem", "boldItem", "markReadItem" })
                {
                                        try { Click(w, item); log.Add(item + ": ok"); }
                    catch (Exception ex) { log.Add(item + ": " + (ex.InnerException ?? ex)); }
                    File.AppendAllText("/tmp/hw2-progress.txt", log.Last() + "\n");
                    Application.DoEvents();
                }
                try { Call(w, "HandleKeyDown", w, new KeyEventArgs(Keys.Control | Keys.D)); log.Add("ctrl-d ok " + string.Join(",", Application.OpenForms.Cast<Form>().Where(f => f.Visible).Select(f => f.GetType().Name))); }
                catch (Exception ex) { log.Add("ctrl-d: " + (ex.InnerException ?? ex)); }
                File.AppendAllText("/tmp/hw2-progress.txt", log.Last() + "\n");
            }, "-r", NewProfile());
            File.WriteAllLines("/tmp/hw2-explore.txt", log.Concat(new[] { "---seen" }).Concat(seen));
        }
    }
}
