/*
 * Drives the program's start through Main and its command-line switches, usually with a new
 * settings profile from NewProfile, and checks the returned output, the dialog texts collected in
 * Seen, LastExitCode and the files or registry keys a run leaves behind. Tests that must get past
 * the SmartFormats activation check skip Main. They call Reset, then the AppContext Init steps in
 * order, then an action or the viewer, and end with Done and Cleanup, so the static AppContext
 * state is rebuilt and cleared around each run. SettingsFile and StartBehindTheActivationCheck are
 * the helpers these tests share.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using Zaltenor.MV;
using static MailViewer.Tests.Start.StartHarness;
using AppContext = Zaltenor.MV.AppContext;

namespace MailViewer.Tests.Start
{
    /// <summary>
    /// The program's start and its command line, run through Main, each with a
    /// settings profile of its own.
    /// </summary>
    [Collection("Start")]
    public class StartTests
    {
        /// <summary>
        /// Builds the path of a profile's settings file, which tests write before a run or read
        /// back after one to see what the program saved.
        /// </summary>
        private static string SettingsFile(string profile)
        {
            return Path.Combine(ProfileFolder(profile), "Zaltenor.MV.Settings.xml");
        }

        [Fact]
        public void Help_PrintsHeaderAndUsage()
        {
            // -h asks for the help text, and -r with a new profile keeps this run apart from every
            // other test's settings.
            string output = RunMain("-h", "-r", NewProfile());

            Assert.Contains("Copyright (C) 2009 - 2022", output);
            // The usage text is a hidden resource: its placeholder names it.
            Assert.Contains("Text01", output);
            Assert.Equal(0, LastExitCode);
        }

        [Fact]
        public void NoArguments_StopsAtSmartFormatsActivation()
        {
            string profile = NewProfile();
            // Naming the log after the profile gives each run its own file in the temp folder.
            string log = Path.Combine(Path.GetTempPath(), profile + ".log");
            // Answers any dialog with OK and records its text in Seen, so the run cannot wait on a
            // message box.
            using (var dialogs = new DialogAnswerer(DialogResult.OK))
            {
                string output = RunMain("-r", profile, "-l", log);

                // Shown in a message box once the GUI has taken the messages, else on the console.
                Assert.Contains(Localizer.AppContext_InitSmartFormats_SmartFormats_activation_error, output + string.Join(" ", dialogs.Seen));
            }
            // Checked after the answerer is disposed; -1 is the exit code when start-up stops at
            // the activation check.
            Assert.Equal(-1, LastExitCode);
            // -l: the trace log holds the error too.
            Assert.Contains(Localizer.AppContext_InitSmartFormats_SmartFormats_activation_error, File.ReadAllText(log));
            File.Delete(log);
        }

        [Fact]
        public void UnknownSwitch_IsRefusedAsError()
        {
            // The unknown switch is the only argument, so the parse error alone decides the output
            // and the exit code.
            string output = RunMain("--nosuchswitch");

            Assert.Contains(Localizer.CommandLineProcessor_Run_Unable_to_parse_command_line_arguments_, output);
            Assert.Equal(-1, LastExitCode);
        }

        [Fact]
        public void Key_ActivationIsRefused()
        {
            using (var dialogs = new DialogAnswerer(DialogResult.OK))
            {
                // The key is a made-up value that activation refuses, and -r keeps the attempt on
                // a new profile.
                RunMain("-k", "ABCD-1234-EFGH", "-r", NewProfile());

                // The licence library refuses the key: the activation failure is shown, naming the key.
                Assert.Contains(dialogs.Seen, text => text.Contains(Localizer.QLM5LicProtector_Activate_Unable_to_activate_application) && text.Contains("ABCD-1234-EFGH"));
            }
            // The licence state is read through reflection on LicenseManager and compared with the
            // unlicensed value, so the refused key changed nothing.
            Assert.Equal(LicenseState("Unlicensed"), CallStatic("Licensing.LicenseManager", "GetLicenseState"));
        }

        [Fact]
        public void DelKey_ChecksTheLicenceAndAppendsTheLog()
        {
            string output;
            using (new DialogAnswerer(DialogResult.OK))
            {
                // OK answers any dialog the licence check raises while the stored keys are
                // removed.
                output = RunMain("--delkey", "-r", NewProfile());
            }

            Assert.Contains(Localizer.CommandLineProcessor__CommandDelKey_Trying_to_remove_stored_keys_, output);
            // The log's folder and name are hidden strings: their placeholders name them.
            string product = AppContext.ProductName;
            // The log's folder is the ApplicationData folder joined with ProductName between the
            // two placeholder pieces.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GetText152" + product + "GetText153");
            Assert.True(File.Exists(Path.Combine(folder, "GetText154")));
            Assert.Equal(0, LastExitCode);
        }

        [Fact]
        public void RemoveLang_ClearsTheStoredLanguage()
        {
            string profile = NewProfile();
            Directory.CreateDirectory(ProfileFolder(profile));
            // Seeds the profile with a Language entry and one other setting, so the removal of the
            // language can be told apart from a rewrite that drops everything.
            File.WriteAllText(SettingsFile(profile), "<settings><setting name=\"Language\">German.de-DE</setting><setting name=\"DateFormat\">dd.MM.yyyy HH:mm:ss</setting></settings>");

            RunMain("--removelang", "-r", profile);

            string saved = File.ReadAllText(SettingsFile(profile));
            Assert.DoesNotContain("German.de-DE", saved);
            // The other settings of the profile are kept.
            Assert.Contains("dd.MM.yyyy HH:mm:ss", saved);
        }

        [Fact]
        public void Associate_SetsKnownTypesAndStopsAtAnUnknownOne()
        {
            // The manager checks the per-user registry classes, the same keys that the finally
            // block removes.
            var manager = new Zaltenor.Toys.FileAssociation.AssociationManager();
            try
            {
                // xyz is unknown and sits between two known extensions: the one before it gets
                // associated, then the command stops, so the one after it does not.
                string output = RunMain("-a", "msg", "xyz", "eml", "-r", NewProfile());

                // The extensions and the program are hidden resources: their placeholders name them.
                Assert.True(manager.IsAssociated("Text12", "Text08"));
                Assert.Contains(Localizer.CommandLineProcessor__CommandAssociate_Unknown_extension, output);
                Assert.False(manager.IsAssociated("Text12", "Text03"));
                Assert.Equal(-1, LastExitCode);
            }
            finally
            {
                // Removes the per-user keys the run created so later runs start unassociated;
                // false makes a missing key no error.
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\.Text08", false);
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\Text12.Text08", false);
            }
        }

        [Fact]
        public void CommandFile_RunsTheCommandLineItHolds()
        {
            string file = Path.Combine(Path.GetTempPath(), NewProfile() + ".txt");
            // The file holds one line of switches with the profile quoted, and -c has Main run
            // that line as its command line.
            File.WriteAllText(file, "-h -r \"" + NewProfile() + "\"");
            try
            {
                string output = RunMain("-c", file);

                // The help placeholder in the output shows that the -h read from the file was run.
                Assert.Contains("Text01", output);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void PrintAndExport_StopAtSmartFormatsActivation()
        {
            string mail = Path.Combine(Path.GetTempPath(), NewProfile() + ".eml");
            File.WriteAllText(mail, "From: a@example.org\r\nTo: b@example.org\r\nSubject: S\r\n\r\nBody\r\n");
            try
            {
                // One loop covers both commands because both stop at the same activation check: -p
                // prints the mail and -e exports it with the profile named Profile.
                foreach (string[] args in new[] { new[] { "-p", mail }, new[] { "-e", "Profile", mail } })
                {
                    // Each run gets its own new profile appended after its switches.
                    string output = RunMain(args.Concat(new[] { "-r", NewProfile() }).ToArray());

                    Assert.Contains(Localizer.AppContext_InitSmartFormats_SmartFormats_activation_error, output);
                    Assert.Equal(-1, LastExitCode);
                }
            }
            finally
            {
                File.Delete(mail);
            }
        }

        [Fact]
        public void Export_BehindTheChecks_WritesTheMailsWithTheProfile()
        {
            string dir = Path.Combine(Path.GetTempPath(), NewProfile());
            string outDir = Path.Combine(dir, "out");
            Directory.CreateDirectory(outDir);
            string mail = Path.Combine(dir, "one.eml");
            File.WriteAllText(mail, "From: a@example.org\r\nTo: b@example.org\r\nSubject: Exported\r\nDate: Mon, 01 Jan 2024 10:00:00 +0000\r\n\r\nBody\r\n");
            try
            {
                // Clears the static state left by earlier runs before AppContext is set up again.
                Reset();
                AppContext.InitContext();
                AppContext.InitCommandLineProcessor();
                // Parses the switches straight into AppContext's non-public CommandLine object,
                // fetched by reflection, where a command would later read them.
                new CommandLine.CommandLineParser().ParseArguments(new[] { "-e", "Source Format", mail, "-o", outDir, "-r", NewProfile() }, typeof(AppContext).GetProperty("CommandLine", All).GetValue(null));
                // CommandExport's steps after the SmartFormats activation check; the mail is read
                // behind the reader library's licence check.
                AppContext.InitSettings();
                AppContext.InitExporting(string.Empty);
                AppContext.InitMailManager();
                Zaltenor.Toys.Context.ConsoleMode = true;
                var reader = MailViewer.Tests.Reading.ReaderSetup.Open("EmlReader", mail);
                // Each message read is wrapped as a mail item that keeps the path of its source
                // file.
                var items = reader.ReadMessages(reader.RootFolder).Select(m => (Zaltenor.Mail.IMailItem)new Zaltenor.MV.Mail.MessageMailItem(m, mail)).ToList();
                // The list is passed by ref, so the method can replace it and items must be a
                // variable.
                Zaltenor.Toys.ListUtility.ReindexMailFix(ref items);
                new Zaltenor.MV.Actions.ActionExportMails(items, outDir) { ExportProfileName = "Source Format" }.Run();
                reader.Dispose();

                // Searches subfolders too, so the check holds wherever below outDir the export
                // puts its files.
                Assert.NotEmpty(Directory.GetFiles(outDir, "*.eml", SearchOption.AllDirectories));
                // Done runs only when the export succeeded; Cleanup in finally runs either way.
                AppContext.Done();
            }
            finally
            {
                Cleanup();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Print_BehindTheChecks_PrintsTheMailsOnTheNamedPrinter()
        {
            // The printer is the cups-pdf queue PDF that .ci/test adds; it writes each job to ~/PDF.
            string dir = Path.Combine(Path.GetTempPath(), NewProfile());
            string pdfs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            Directory.CreateDirectory(dir);
            string[] mails = new[] { "alpha", "beta" }.Select(name => Path.Combine(dir, name + ".eml")).ToArray();
            foreach (string mail in mails)
            {
                File.WriteAllText(mail, "From: a@example.org\r\nTo: b@example.org\r\nSubject: Printed " + Path.GetFileNameWithoutExtension(mail) +
                    "\r\nDate: Mon, 01 Jan 2024 10:00:00 +0000\r\n\r\nBody of " + Path.GetFileNameWithoutExtension(mail) + "\r\n");
                // Queues an opened reader for each mail in the process-wide reader pool before the
                // print action runs.
                global::MailDex.Lib.Util.MailReaderManager.Instance.PooledReaders.Enqueue(new global::MailDex.Lib.Util.ReaderWithUsage(MailViewer.Tests.Reading.ReaderSetup.Open("EmlReader", mail)));
            }
            // Files already in the PDF folder are noted, so only a file that is new after this run
            // counts as its output.
            string[] before = Directory.Exists(pdfs) ? Directory.GetFiles(pdfs) : new string[0];
            TextWriter previous = Console.Out;
            StringWriter output = new StringWriter();
            try
            {
                Reset();
                AppContext.InitContext();
                AppContext.InitCommandLineProcessor();
                object commandLine = typeof(AppContext).GetProperty("CommandLine", All).GetValue(null);
                new CommandLine.CommandLineParser().ParseArguments(new[] { "-p" }.Concat(mails).Concat(new[] { "-sb", "J", "-so", "D", "-i", "PDF", "-r", NewProfile() }).ToArray(), commandLine);
                // Reads a public field of the parsed command line by name, through reflection.
                Func<string, object> option = name => commandLine.GetType().GetField(name).GetValue(commandLine);
                // CommandPrint's steps after the SmartFormats activation check; the mails are read
                // behind the reader library's licence check.
                AppContext.InitSettings();
                AppContext.InitMailManager();
                Zaltenor.Toys.Context.ConsoleMode = true;
                var col = new Zaltenor.MV.Detail.MailCollection();
                col.AddRange((System.Collections.Generic.IList<string>)option("CommValueList"));
                // Calls the non-public SortMailList with the parsed sort values, so the collection
                // is in the order the command would print it.
                commandLine.GetType().GetMethod("SortMailList", All).Invoke(commandLine, new[] { option("CommSortBy"), option("CommSortOrder"), col });
                // Output is captured only around the print action, where the missing-printer
                // message would appear.
                Console.SetOut(output);
                new Zaltenor.MV.Actions.ActionPrintMail(col) { ShowPreview = false, ShowPrintDialog = false, PrinterName = (string)option("CommPrinter") }.Run();
                AppContext.Done();
            }
            finally
            {
                // Restores the console before cleanup, even on failure, so later tests write to
                // the real console again.
                Console.SetOut(previous);
                Cleanup();
                Directory.Delete(dir, true);
            }

            Assert.DoesNotContain(Localizer.Action_PrintMail_DefaultPrinterIsAbsent, output.ToString());
            string printed = null;
            // Polls every 100 ms for at most 300 rounds, about 30 seconds, because the PDF appears
            // only some time after the job is handed to the printer.
            for (int i = 0; i < 300 && printed == null; i++)
            {
                System.Threading.Thread.Sleep(100);
                printed = Directory.Exists(pdfs) ? Directory.GetFiles(pdfs, "*.pdf").Except(before).FirstOrDefault() : null;
            }
            Assert.NotNull(printed);
            // Waits half a second more, since the file may still be written when it first appears.
            System.Threading.Thread.Sleep(500);
            // With - as its output, pdftotext writes the text to standard output, which is
            // redirected and read in full before WaitForExit, so a full pipe cannot stall the
            // process.
            var text = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "\"" + printed + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
            string pdf = text.StandardOutput.ReadToEnd();
            text.WaitForExit();
            // Both mails' subjects and bodies must be in the one PDF text.
            Assert.All(new[] { "Printed alpha", "Body of alpha", "Printed beta", "Body of beta" }, t => Assert.Contains(t, pdf));
        }

        /// <summary>
        /// Runs CommandGUI's steps after the SmartFormats activation check with the arguments; the
        /// modal windows are cancelled and the main window is closed once shown. Returns what showed.
        /// </summary>
        private static System.Collections.Generic.List<string> StartBehindTheActivationCheck(params string[] args)
        {
            Reset();
            AppContext.InitContext();
            AppContext.InitCommandLineProcessor();
            // Fills AppContext's CommandLine before the Init steps, because they read the parsed
            // options.
            new CommandLine.CommandLineParser().ParseArguments(args, typeof(AppContext).GetProperty("CommandLine", All).GetValue(null));
            try
            {
                AppContext.InitSettings();
                AppContext.InitBaseGUI();
                AppContext.InitExporting(string.Empty);
                AppContext.InitMailManager();
                bool exit = false;
                using (var dialogs = new DialogAnswerer(DialogResult.Cancel, closeMainWindow: true))
                {
                    // InitViewer reports through exit whether start-up should stop; the helper
                    // fails if it asks to stop before the window runs.
                    AppContext.InitViewer(ref exit);
                    Assert.False(exit);
                    AppContext.Viewer.Run();
                    // Seen is returned inside the using block, so the list is taken before the
                    // answerer is disposed.
                    return dialogs.Seen;
                }
            }
            finally
            {
                // Cleanup runs whether or not the viewer ran; AppContext.Done is left to the
                // calling test.
                Cleanup();
            }
        }

        [Fact]
        public void Start_BehindTheActivationCheck_ShowsEvaluationThenMainWindow()
        {
            var seen = StartBehindTheActivationCheck("-r", NewProfile());

            // Not licensed: the evaluation form comes first, then the main window.
            Assert.StartsWith("EvaluationForm", seen.First());
            // The main window's title may come anywhere after the evaluation form, so only its
            // presence is checked.
            Assert.Contains(seen, text => text.StartsWith("MainForm2"));
            AppContext.Done();
        }

        [Fact]
        public void RestrictedGui_DisablesWhatTheOptionsName()
        {
            string profile = NewProfile();
            // The option names are hidden strings: their placeholders name them.
            StartBehindTheActivationCheck("-r", profile, "-g", "GuiDisableDelete,GuiDisableReply");

            // The window saved the settings it restricted when it closed.
            string saved = File.ReadAllText(SettingsFile(profile));
            Assert.Contains("<setting name=\"DeleteMailEnabled\">False</setting>", saved);
            Assert.Contains("<setting name=\"ReplyEnabled\">False</setting>", saved);
            // Forward was not named, so it stays True, showing that only the named options were
            // switched off.
            Assert.Contains("<setting name=\"ForwardEnabled\">True</setting>", saved);
        }
    }
}
