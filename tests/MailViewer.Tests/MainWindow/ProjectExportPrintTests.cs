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
    /// The main window's project, search, export and print jobs (I1-I5, E1, E3, E4, P1), run on
    /// the window the start builds behind the SmartFormats activation check, with the mails'
    /// readers built behind the reader licence check and pooled first.
    /// </summary>
    [Collection("Start")]
    public class ProjectExportPrintTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "h009x-" + Guid.NewGuid().ToString("N"));
        private Form window;

        public ProjectExportPrintTests()
        {
            Directory.CreateDirectory(dir);
            typeof(MailIndexer.ProjectManagement.Projects).GetField("_projectsDirPath", All).SetValue(null, Path.Combine(dir, "projects"));
            typeof(MailIndexer.ProjectManagement.Projects).GetField("_path", All).SetValue(null, Path.Combine(dir, "projects", "projects.xml"));
        }

        public void Dispose()
        {
            if (window != null)
            {
                window.Dispose();
            }
            typeof(AppContext).GetField("_viewer", All).SetValue(null, null);
            Cleanup();
            try { Directory.Delete(dir, true); } catch { }
        }

        /// <summary>The main window as the start shows it; the evaluation form is cancelled.</summary>
        private Form Window()
        {
            Reset();
            AppContext.InitContext();
            AppContext.InitCommandLineProcessor();
            new CommandLine.CommandLineParser().ParseArguments(new[] { "-r", NewProfile() }, typeof(AppContext).GetProperty("CommandLine", All).GetValue(null));
            AppContext.InitSettings();
            AppContext.InitExporting(string.Empty);
            AppContext.InitMailManager();
            bool exit = false;
            AppContext.InitViewer(ref exit);
            window = (Form)AppContext.Viewer;
            using (new Answerer(f => { f.DialogResult = DialogResult.Cancel; return true; }))
            {
                window.Show();
                Pump(500);
            }
            return window;
        }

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
        private sealed class Answerer : IDisposable
        {
            private readonly Timer timer = new Timer { Interval = 100 };
            internal readonly List<string> Seen = new List<string>();

            internal Answerer(Func<Form, bool> answer)
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (form.Modal && form.Visible && !Seen.Contains(form.GetType().Name + form.GetHashCode()))
                        {
                            Seen.Add(form.GetType().Name + form.GetHashCode());
                            Seen.Add(form.GetType().FullName + ":" + Start.DialogAnswerer.TextOf(form));
                            if (!answer(form))
                                Seen.Remove(form.GetType().Name + form.GetHashCode());
                        }
                    }
                };
                timer.Start();
            }

            public void Dispose()
            {
                timer.Dispose();
            }
        }

        private static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, All).Invoke(owner, args);
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, All).GetValue(owner);
        }

        /// <summary>EML files written by the test, their readers pooled, their headers listed and selected.</summary>
        private List<MailHeader> ListMails(Form main, int count)
        {
            List<string> paths = new List<string>();
            for (int i = 0; i < count; i++)
            {
                MimeMessage m = new MimeMessage();
                m.From.Add(new MailboxAddress("Ann", "Ann@Example.com"));
                m.To.Add(new MailboxAddress("Bob", "bob@example.com"));
                m.Subject = "mail " + i;
                m.Date = new DateTimeOffset(2024, 1, 2, 10, 0, 0, TimeSpan.Zero);
                m.Body = new TextPart("plain") { Text = "body of mail " + i };
                string path = Path.Combine(dir, "m" + i + ".eml");
                m.WriteTo(path);
                MailReaderManager.Instance.PooledReaders.Enqueue(new ReaderWithUsage(ReaderSetup.Open("EmlReader", path)));
                paths.Add(path);
            }
            List<MailHeader> headers = new List<MailHeader>();
            MailManagerReplacementHelper.CollectHeaders(paths, headers);
            Zaltenor.MV.Ribbon.Mail mail = (Zaltenor.MV.Ribbon.Mail)Call(main, "GetMailRibbon");
            mail.Headers.Add(headers.ToArray());
            mail.GridView.SelectAll();
            return headers;
        }

        [Fact]
        public void AddToPdf_WritesNewPdf()
        {
            Form main = Window();
            ListMails(main, 2);
            string pdf = Path.Combine(dir, "out.pdf");
            using (Answerer answerer = new Answerer(f => FileDialog(f, pdf)))
            {
                Call(main, "OnAddToPdfClick", null, null);
                Pump(300);
                Assert.True(File.Exists(pdf), string.Join(",", answerer.Seen));
            }
        }

        /// <summary>Types the path into Mono's file dialog and presses its accept button.</summary>
        private static bool FileDialog(Form form, string path)
        {
            if (!form.GetType().FullName.Contains("CommonDialog"))
            {
                form.DialogResult = DialogResult.Cancel;
                return true;
            }
            List<Control> all = new List<Control>();
            Action<Control> walk = null;
            walk = c => { all.Add(c); foreach (Control child in c.Controls) walk(child); };
            walk(form);
            all.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox)).Text = path;
            all.OfType<Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick();
            return true;
        }
    }
}
