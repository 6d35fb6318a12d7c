using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AppContext = Zaltenor.MV.AppContext;

namespace MailViewer.Tests.Start
{
    /// <summary>
    /// The start tests change the process-wide state of the program (application context, console,
    /// message box handlers), so they run alone, after the tests that may run in parallel.
    /// </summary>
    [Xunit.CollectionDefinition("Start", DisableParallelization = true)]
    public class StartCollection
    {
    }

    /// <summary>
    /// Runs the program's start (Main) in-process, each run from a fresh application context, with
    /// its settings in a run profile of its own (-r), and captures what it writes to the console.
    /// </summary>
    internal static class StartHarness
    {
        internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly Assembly Program = typeof(AppContext).Assembly;

        /// <summary>Forgets the previous run: command line, settings, viewer, licence protector.</summary>
        internal static void Reset()
        {
            foreach (string field in new[] { "_cmd_line", "_settings", "_viewer" })
            {
                typeof(AppContext).GetField(field, All).SetValue(null, null);
            }
            typeof(AppContext).GetField("_settings_path", All).SetValue(null, string.Empty);
            Program.GetType("Licensing.LicenseManager", true).GetField("protector", All).SetValue(null, null);
            Zaltenor.Toys.Context.MainForm = null;
            Environment.ExitCode = 0;
        }

        /// <summary>A run profile name of its own, whose settings folder is removed first.</summary>
        internal static string NewProfile()
        {
            string name = "test-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            return name;
        }

        internal static string ProfileFolder(string profile)
        {
            return Path.Combine(Zaltenor.Toys.Folders.DataFolder, profile);
        }

        /// <summary>The exit code that the last RunMain set.</summary>
        internal static int LastExitCode;

        /// <summary>Runs Main with the arguments; returns the console output.</summary>
        internal static string RunMain(params string[] args)
        {
            Reset();
            TextWriter previous = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Program.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(previous);
                LastExitCode = Environment.ExitCode;
                Cleanup();
            }
            return output.ToString();
        }

        /// <summary>
        /// Leaves no trace of a start for the other tests of the process: the splash screen closed,
        /// the GUI's message box handlers gone, console mode and exit code as at the beginning.
        /// </summary>
        internal static void Cleanup()
        {
            Zaltenor.MV.Forms.SplashScreen.HideIt();
            foreach (string name in new[] { "NotifyMessage", "NotifyCritical" })
            {
                typeof(Zaltenor.Toys.NotifyBox).GetField(name, All).SetValue(null, null);
            }
            Zaltenor.Toys.Context.ConsoleMode = false;
            Zaltenor.Toys.Context.MainForm = null;
            Environment.ExitCode = 0;
        }

        internal static object LicenseState(string name)
        {
            return Enum.Parse(Program.GetType("Licensing.LicenseState", true), name);
        }

        internal static object CallStatic(string type, string method, params object[] args)
        {
            return Program.GetType(type, true).GetMethod(method, All, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(null, args);
        }
    }

    /// <summary>While alive, an xdg-open first in PATH that records each file or address it is handed.</summary>
    internal sealed class RecordingOpener : IDisposable
    {
        private readonly string bin = Path.Combine(Path.GetTempPath(), "opener-" + Guid.NewGuid().ToString("N"));
        private readonly string path = Environment.GetEnvironmentVariable("PATH");

        internal RecordingOpener()
        {
            Directory.CreateDirectory(bin);
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" >> \"" + Path.Combine(bin, "record") + "\"\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + Path.Combine(bin, "xdg-open") + "\"").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + path);
        }

        /// <summary>What the opener was handed, once it holds count lines (or after five seconds).</summary>
        internal string[] Opened(int count)
        {
            string record = Path.Combine(bin, "record");
            for (int i = 0; i < 50 && (!File.Exists(record) || File.ReadAllLines(record).Length < count); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            return File.Exists(record) ? File.ReadAllLines(record) : new string[0];
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PATH", path);
            Directory.Delete(bin, true);
        }
    }

    /// <summary>
    /// While alive, answers every modal window that opens (message boxes, the evaluation form)
    /// with the given result and keeps the texts it showed.
    /// </summary>
    internal sealed class DialogAnswerer : IDisposable
    {
        private readonly Timer timer;
        internal readonly List<string> Seen = new List<string>();

        /// <param name="answer">the result given to each modal window</param>
        /// <param name="closeMainWindow">whether a shown main window (MainForm2) is closed too, once a
        /// modal window was answered (or after ten seconds)</param>
        internal DialogAnswerer(DialogResult answer, bool closeMainWindow = false)
        {
            int ticks = 0;
            timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                ticks++;
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.Modal && form.Visible)
                    {
                        Seen.Add(TextOf(form));
                        form.DialogResult = answer;
                    }
                    else if (closeMainWindow && (Seen.Count > 0 || ticks > 100) && form.Visible && form.GetType().Name == "MainForm2")
                    {
                        Seen.Add(TextOf(form));
                        form.Close();
                    }
                }
            };
            timer.Start();
        }

        internal static string TextOf(Control control)
        {
            List<string> parts = new List<string> { control.GetType().Name, control.Text };
            // Mono's message box draws its text instead of holding it in a label.
            FieldInfo text = control.GetType().GetField("msgbox_text", StartHarness.All);
            if (text != null)
            {
                parts.Add(text.GetValue(control) as string);
            }
            foreach (Control child in control.Controls)
            {
                parts.Add(TextOf(child));
            }
            return string.Join(" | ", parts.Where(p => !string.IsNullOrEmpty(p)));
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
