using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zaltenor.Mail;
using Zaltenor.MV;
using Zaltenor.MV.Actions;
using Zaltenor.MV.Detail;
using Zaltenor.MV.Mail;
using Zaltenor.MV.Ribbon;
using MailViewer.Tests.Core;
using MailViewer.Tests.Start;
using static MailViewer.Tests.Start.StartHarness;
using AppContext = Zaltenor.MV.AppContext;

namespace MailViewer.Tests.MainWindow
{
    /// <summary>
    /// The main window's mail jobs through its mail module and actions, with the mails
    /// read behind the reader licence check (readers pooled by MailFiles).
    /// </summary>
    [Collection("Start")]
    public class MailJobsTests : IDisposable
    {
        private readonly MailFiles files = new MailFiles();
        private readonly Form host = new Form { Size = new System.Drawing.Size(1000, 700) };
        private readonly Mail mail;
        private readonly string mbox;
        private readonly string eml;
        private readonly object settings;

        public MailJobsTests()
        {
            Reset();
            AppContext.InitCommandLineProcessor();
            object commandLine = typeof(AppContext).GetProperty("CommandLine", All).GetValue(null);
            commandLine.GetType().GetField("CommRunProfile").SetValue(commandLine, NewProfile());
            AppContext.InitSettings();
            settings = typeof(AppContext).GetProperty("Settings", All).GetValue(null);
            mbox = files.WriteMbox("box.mbox");
            eml = files.Write("one.eml", "From: Dave <dave@example.com>\nTo: Erin <erin@example.com>\nSubject: Single file\nDate: Tue, 02 Jan 2024 09:00:00 +0000\nMIME-Version: 1.0\n" +
                "Content-Type: multipart/alternative; boundary=\"alt\"\n\n--alt\nContent-Type: text/plain\n\nPlain version\n--alt\nContent-Type: text/html\n\n<p>Html <b>version</b></p>\n--alt--\n");
            files.Pooled("MboxReader", mbox);
            files.Pooled("EmlReader", eml);
            mail = new Mail { Dock = DockStyle.Fill };
            host.Controls.Add(mail);
            host.Show();
            // The explorer tree fits its root on a 20 ms timer after loading.
            DateTime until = DateTime.Now.AddMilliseconds(200);
            while (DateTime.Now < until)
            {
                Application.DoEvents();
            }
            new ActionEnumMails(new List<string> { mbox, eml }, mail.Headers).Run();
        }

        public void Dispose()
        {
            host.Dispose();
            files.Dispose();
        }

        private MailHeader Listed(string subject)
        {
            return ((IEnumerable<MailHeader>)mail.Headers).Single(h => h.Subject == subject);
        }

        private string Shown()
        {
            ucMailViewer viewer = (ucMailViewer)typeof(Mail).GetField("mailViewer", All).GetValue(mail);
            return viewer.WebView2.DisplayedText;
        }

        [Fact]
        public void OpenedFiles_AreListed_AndTheChosenMailIsShownZoomedAndAsPlainText()
        {
            Assert.Equal(new[] { "Quarterly report", "Single file" }, ((IEnumerable<MailHeader>)mail.Headers).Select(h => h.Subject).OrderBy(s => s));

            mail.ShowMailItem(new MessageMailItem(Listed("Quarterly report")));
            Assert.Contains("Quarterly report", Shown());
            Assert.Contains("Numbers a < b", Shown());
            Assert.Contains("data.bin", Shown());

            mail.ZoomMailViewer(1.5);
            Assert.Equal(1.5, mail.ZoomFactor);

            mail.ShowMailItem(new MessageMailItem(Listed("Single file")));
            Assert.Contains("Html version", Shown());
            settings.GetType().GetProperty("UsePlainTextBody").SetValue(settings, true);
            mail.RefreshMessage();
            ucMailViewer viewer = (ucMailViewer)typeof(Mail).GetField("mailViewer", All).GetValue(mail);
            Assert.Contains("<pre>Html version</pre>", File.ReadAllText(viewer.WebView2.Source.LocalPath));
        }

        [Fact]
        public void OpenSeparate_ShowsTheMailInItsOwnWindow()
        {
            new ActionOpenSeparate(Listed("Single file")).Run();

            Form window = Application.OpenForms.OfType<MailFormInNewWindowEx>().Single();
            Assert.True(window.Visible);
            Assert.Contains("Single file", DialogAnswerer.TextOf(window) + ((IMailDisplayForm)window).MailItem.Header.Subject);
            window.Close();
        }

        [Fact]
        public void Save_WritesTheSelectedMailsToTheChosenFolder()
        {
            string outDir = Directory.CreateDirectory(Path.Combine(files.Dir, "saved")).FullName;
            settings.GetType().GetProperty("LastOpenFolder").SetValue(settings, outDir);
            using (new DialogAnswerer(DialogResult.OK))
            {
                new ActionSaveMail(new MailLink[] { Listed("Single file"), Listed("Quarterly report") }).Run();
            }

            Assert.Equal(2, Directory.GetFiles(outDir).Length);
        }

        [Fact]
        public void Delete_RemovesAMailFile_ButNotTheContainerOfOneMail()
        {
            using (DialogAnswerer answerer = new DialogAnswerer(DialogResult.Yes))
            {
                new ActionDeleteMail(new MailLink[] { Listed("Quarterly report") }, false).Run();
                Assert.True(File.Exists(mbox));

                new ActionDeleteMail(new MailLink[] { Listed("Single file") }, false).Run();
                Assert.False(File.Exists(eml));
            }
        }

        [Fact]
        public void Properties_ShowTheMailsHeadersAndTransportHeader()
        {
            List<string> rows = new List<string>();
            bool transportShown = false;
            using (Zaltenor.MV.Forms.MailProperties properties = new Zaltenor.MV.Forms.MailProperties { Header = Listed("Quarterly report") })
            using (new DialogAnswerer(DialogResult.Cancel))
            {
                properties.Shown += (s, e) =>
                {
                    rows.AddRange(Controls(properties).OfType<ListView>().SelectMany(l => l.Items.Cast<ListViewItem>()).SelectMany(r => r.SubItems.Cast<ListViewItem.ListViewSubItem>()).Select(c => c.Text));
                    transportShown = ((DevExpress.XtraTab.XtraTabPage)properties.GetType().GetField("tabTrHeader", All).GetValue(properties)).PageVisible;
                };
                properties.ShowDialog(host);
            }

            Assert.Contains("Quarterly report", rows);
            Assert.True(transportShown);
        }

        private static IEnumerable<Control> Controls(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
        }

        [Fact]
        public void AttachmentLink_OpensTheMenu_AndSaveWritesTheAttachment()
        {
            mail.ShowMailItem(new MessageMailItem(Listed("Quarterly report")));
            ucMailViewer viewer = (ucMailViewer)typeof(Mail).GetField("mailViewer", All).GetValue(mail);
            object handler = typeof(ucMailViewer).GetField("_webViewManage", All).GetValue(viewer);
            // A right click on the attachment's name posts the page's click message.
            TextBox page = viewer.WebView2.Controls.OfType<TextBox>().Single(t => t.ReadOnly);
            System.Drawing.Point onName = page.GetPositionFromCharIndex(page.Text.IndexOf("data.bin") + 2);
            viewer.WebView2.GetType().GetMethod("PostClickMessage", All).Invoke(viewer.WebView2, new object[] { onName });

            ContextMenuStrip menu = (ContextMenuStrip)typeof(WebViewActionsHandler).GetField("_attachmentMenu", All).GetValue(handler);
            Assert.Equal(0, menu.Tag);
            menu.Hide();

            string outDir = Directory.CreateDirectory(Path.Combine(files.Dir, "attachments")).FullName;
            typeof(ActionProcessAttachment).GetField("savedPath", All).SetValue(null, outDir);
            using (new DialogAnswerer(DialogResult.OK))
            {
                new ActionProcessAttachment(viewer.MailItem, 0, OpenAttachmentType.Save).Run();
            }
            Assert.Equal(MailFiles.AttachmentBytes, File.ReadAllBytes(Path.Combine(outDir, "data.bin")));

            // Open and Open with hand the saved copy to the system opener, with no error box.
            using (RecordingOpener opener = new RecordingOpener())
            using (DialogAnswerer errors = new DialogAnswerer(DialogResult.OK))
            {
                new ActionProcessAttachment(viewer.MailItem, 0, OpenAttachmentType.Open).Run();
                new ActionProcessAttachment(viewer.MailItem, 0, OpenAttachmentType.OpenWith).Run();
                string[] opened = opener.Opened(2);
                Assert.Equal(2, opened.Length);
                Assert.All(opened, p => Assert.Equal(MailFiles.AttachmentBytes, File.ReadAllBytes(p)));
                Assert.Empty(errors.Seen);
            }
        }

        [Fact]
        public void MailCollectionCopyTo_StartsAtTheGivenIndex()
        {
            MailCollection collection = new MailCollection();
            collection.AddRange(new[] { Listed("Quarterly report"), Listed("Single file") });
            IMailItem[] array = new IMailItem[3];

            collection.CopyTo(array, 1);

            Assert.Null(array[0]);
            Assert.Equal(new[] { "Quarterly report", "Single file" }, array.Skip(1).Select(i => i.Header.Subject));
        }
    }
}
