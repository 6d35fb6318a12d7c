/*
 * Tests how ExportManager handles a failing item, a zip attachment, an MHT mail, the profile
 * editor dialogs and the stored profile list. The user's answers come from a handler on the static
 * NotifyBox.NotifyMessage event, which each test unhooks in finally. The class shares ExportTests'
 * mail builders and its "Export" collection, so xUnit does not run the two classes in parallel
 * over the static reader pool and the static event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MailDex.Lib.Readers;
using Xunit;
using Zaltenor.Export;
using Zaltenor.Toys;
using Localizer = Zaltenor.Export.Localizer;
using MailViewer.Tests.Reading;

namespace MailViewer.Tests.Export
{
    [Collection("Export")]
    public class ExportRulesTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a new temp folder. Dispose deletes it and swallows any error.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "export-rules-" + Guid.NewGuid().ToString("N"));

        public ExportRulesTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            try { Directory.Delete(dir, true); } catch { }
        }

        /// <summary>
        /// The mail file is not in the reader pool, so saving an attachment opens a reader through
        /// ReaderFactory, whose licence check refuses: each item with attachments fails.
        /// </summary>
        [Theory]
        [InlineData(DialogResult.Ignore)]
        [InlineData(DialogResult.Abort)]
        public void ItemError_RetriesThenIgnoresOrAborts_AndKeepsItsLog(DialogResult answer)
        {
            // 'With notes' has an attachment and fails. 'Plain hello' has none and still exports,
            // which the Ignore branch checks.
            string mbox = ExportTests.WriteMbox(Path.Combine(dir, "src", "unpooled.mbox"));
            IReader reader = ReaderSetup.Open("MboxReader", mbox);
            var items = ExportTests.Items(reader, mbox, "With notes", "Plain hello");
            // Putting attachments in a subfolder makes the export save the attachment, which is
            // the step that fails.
            var p = ExportTests.Profile("TXT", att: ExportAttachmentAction.InSubFolder);
            string failed = Path.Combine(dir, "failed");
            // CopyFailedTo names the folder for copies of failed sources and for the failure log.
            // StopOnError makes each failure raise a prompt.
            p.MiscProperties.SetPropertyValue("CopyFailedTo", failed);
            p.MiscProperties.SetPropertyValue("StopOnError", "True");

            var asked = new List<string>();
            // Only prompts about the failing mail are answered. Other prompts leave e.Result as it
            // is.
            EventHandler<NotifyMessageEventArgs> handler = (s, e) =>
            {
                if (!e.Message.Contains("With notes"))
                    return;
                asked.Add(e.Message);
                // The first answer comes after the item's timeout has passed.
                if (asked.Count == 1)
                    System.Threading.Thread.Sleep(2500);
                // The first prompt is answered with Retry and the second with the theory's answer,
                // so exactly two prompts are expected.
                e.Result = asked.Count == 1 ? DialogResult.Retry : answer;
            };
            NotifyBox.NotifyMessage += handler;
            try
            {
                // The second argument is 2 here and 600 in the other tests. It is short enough for
                // the handler's 2.5 s sleep to let the item's timeout pass.
                var mgr = new ExportManager("yyyy-MM-dd HH:mm:ss", 2, 1) { OutputDir = Path.Combine(dir, "out") };
                mgr.DoExport(items, p);

                Assert.Equal(2, asked.Count);
                Assert.All(asked, m => Assert.Contains("With notes", m));
                // The retry gets a new deadline: it fails as the first try did, not by the timeout.
                Assert.DoesNotContain("timout", asked[1]);
                // The first try and the retry both count, so one failing mail gives two failures.
                Assert.Equal(2, mgr.ExportReport.FailedCount);
                Assert.Equal("With notes", mgr.ExportReport.Errors[0].Subject);
                // The source file is copied once into CopyFailedTo, not once per try.
                Assert.Single(Directory.GetFiles(failed, "unpooled*.mbox"));
                string log = mgr.ExportReport.LogFileLocation;
                // The log lies in CopyFailedTo under a failed_Items_ prefix. After Abort no log
                // file exists on disk.
                Assert.StartsWith(Path.Combine(failed, "failed_Items_"), log);
                if (answer == DialogResult.Abort)
                    Assert.False(File.Exists(log));
                else
                {
                    // One entry per failure: the message (its own lines), source, sender, subject, ...
                    string text = File.ReadAllText(log, Encoding.Unicode);
                    // Splitting on the subject line and subtracting one counts its occurrences:
                    // one per failure, two in all.
                    Assert.Equal(2, text.Split(new[] { "Subject: \"With notes\"" }, StringSplitOptions.None).Length - 1);
                    Assert.Contains("Source file: \"" + mbox + "\"", text);
                    // Ignore lets the run go on, so the mail without attachments is still written.
                    Assert.True(File.Exists(Path.Combine(dir, "out", "Plain hello.txt")));
                }
            }
            finally
            {
                NotifyBox.NotifyMessage -= handler;
                reader.Dispose();
            }
        }

        /// <summary>
        /// The copy of a failed item: in its own source folder it gets a suffix and the source
        /// stays; where CopyFailedTo cannot be made, the run ends and the error is shown.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ItemError_FailedItemCopy_KeepsTheSourceOrShowsWhyItFailed(bool folderCannotBeMade)
        {
            string mbox = ExportTests.WriteMbox(Path.Combine(dir, "src", "unpooled.mbox"));
            IReader reader = ReaderSetup.Open("MboxReader", mbox);
            var p = ExportTests.Profile("TXT", att: ExportAttachmentAction.InSubFolder);
            string file = Path.Combine(dir, "a-file");
            File.WriteAllText(file, "");
            // With the flag set, the target lies under a plain file, so no folder can be made
            // there. Otherwise it is the source's own folder.
            p.MiscProperties.SetPropertyValue("CopyFailedTo", folderCannotBeMade ? Path.Combine(file, "failed") : Path.GetDirectoryName(mbox));

            var shown = new List<string>();
            EventHandler<NotifyMessageEventArgs> handler = (s, e) => shown.Add(e.Message);
            NotifyBox.NotifyMessage += handler;
            try
            {
                new ExportManager("yyyy-MM-dd HH:mm:ss", 600, 1) { OutputDir = Path.Combine(dir, "out") }.DoExport(ExportTests.Items(reader, mbox, "With notes", "Plain hello"), p);
                // The source must remain in both cases.
                Assert.True(File.Exists(mbox));
                if (folderCannotBeMade)
                    Assert.Contains(shown, m => m.Contains(Localizer.Exception_CopyFailedTo));
                else
                    Assert.Equal(2, Directory.GetFiles(Path.GetDirectoryName(mbox), "unpooled*.mbox").Length);
            }
            finally
            {
                NotifyBox.NotifyMessage -= handler;
                reader.Dispose();
            }
        }

        /// <summary>A zip attachment is unpacked where the attachments go; ZipTarget packs each mail with its attachments.</summary>
        [Fact]
        public void ZipAttachment_IsUnpacked_AndZipTargetPacksEachMail()
        {
            byte[] pack;
            // A zip holding one text entry is built in memory and then attached to the mail as
            // pack.zip.
            using (var zip = new Ionic.Zip.ZipFile())
            using (var ms = new MemoryStream())
            {
                zip.AddEntry("inside.txt", "Zipped content");
                zip.Save(ms);
                pack = ms.ToArray();
            }
            string mbox = Path.Combine(dir, "zipped.mbox");
            using (var fs = File.Create(mbox))
            {
                var sep = Encoding.ASCII.GetBytes("From alice@example.com Mon Jan  1 10:00:00 2024\n");
                fs.Write(sep, 0, sep.Length);
                ExportTests.Message("Zipped", new MimeKit.TextPart("plain") { Text = "Zip body" }, ExportTests.Attachment("pack.zip", pack)).WriteTo(fs);
            }
            IReader reader = ReaderSetup.Open("MboxReader", mbox);
            // Unlike the failure tests, this reader is put in the pool, so attachments can be
            // saved.
            MailDex.Lib.Util.MailReaderManager.Instance.PooledReaders.Enqueue(new MailDex.Lib.Util.ReaderWithUsage(reader));
            // Both runs use the same pooled reader, each with its own output folder.
            foreach (bool zipTarget in new[] { false, true })
            {
                var p = ExportTests.Profile("TXT", att: ExportAttachmentAction.InSubFolder);
                p.ZipTarget = zipTarget;
                string outDir = Path.Combine(dir, "out" + zipTarget);
                new ExportManager("yyyy-MM-dd HH:mm:ss", 600, 1) { OutputDir = outDir }.DoExport(ExportTests.Items(reader, mbox), p);
                if (!zipTarget)
                {
                    // Unpacked: the zip's entry lands in the mail's attachment folder, and the zip
                    // itself is not kept there.
                    Assert.Equal("Zipped content", File.ReadAllText(Path.Combine(outDir, "Zipped", "inside.txt")));
                    Assert.False(File.Exists(Path.Combine(outDir, "Zipped", "pack.zip")));
                }
                else
                {
                    // With ZipTarget the output folder holds only the mail's zip. Inside it, the
                    // mail text sits at the root and the unpacked entry sits under the mail's
                    // folder name.
                    Assert.Equal(new[] { "Zipped.zip" }, Directory.GetFileSystemEntries(outDir).Select(Path.GetFileName));
                    using (var zip = Ionic.Zip.ZipFile.Read(Path.Combine(outDir, "Zipped.zip")))
                        Assert.Equal(new[] { "Zipped.txt", "Zipped/inside.txt" }, zip.EntryFileNames.OrderBy(n => n, StringComparer.Ordinal));
                }
            }
        }

        /// <summary>Text of a saved web page (MHT) is read from the page as the browser engine shows it.</summary>
        [Fact]
        public void Txt_OfMhtMail_HoldsThePageText()
        {
            string mht = Path.Combine(dir, "page.mht");
            // The page is written with CRLF line ends, as a multipart/related message whose root
            // part is HTML.
            File.WriteAllText(mht, ("From: <Saved by a browser>\nSubject: Saved page\nMIME-Version: 1.0\n" +
                "Content-Type: multipart/related; boundary=\"p\"; type=\"text/html\"\n\n--p\nContent-Type: text/html; charset=utf-8\n\n" +
                "<html><body><h1>Page heading</h1><p>Page paragraph</p></body></html>\n--p--\n").Replace("\n", "\r\n"));
            // This reader is not pooled, but the mail has no attachments and exports anyway.
            IReader reader = ReaderSetup.Open("EmlReader", mht);
            try
            {
                var p = ExportTests.Profile("TXT");
                var mgr = new ExportManager("yyyy-MM-dd HH:mm:ss", 600, 1) { OutputDir = Path.Combine(dir, "out") };
                mgr.DoExport(ExportTests.Items(reader, mht), p);
                string text = File.ReadAllText(Path.Combine(dir, "out", "Saved page.txt"));
                Assert.Contains("Page heading", text);
                Assert.Contains("Page paragraph", text);
            }
            finally
            {
                reader.Dispose();
            }
        }

        /// <summary>The editor shows a profile, and OK of the export dialog writes the edited rows (naming schema chips included) back into it.</summary>
        [Fact]
        public void ProfileEditorAndWizard_WriteTheEditedRows()
        {
            var profile = ExportTests.Profile("HTML");
            // The pick string holds two schema chips, which the editor must show unchanged.
            profile.MethodProperties.SetPropertyValue("PickString", "<From:Email>_<Subject:>");
            using (var editor = new Zaltenor.Export.Controls.ExportProfileEditor2())
            {
                // Rows are found by their localized captions used as control names, searching all
                // nested controls.
                Func<string, Control> row = caption => editor.Controls.Find(caption, true).Single();
                var pick = (Zaltenor.Export.PickControls.ExportNamePickEdit)row(Localizer.PE_Caption_editorRowPickString);
                editor.CurrentProfile = profile;

                // The main window shows the editor in the export dialog; its OK button hands the rows over.
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    var form = Application.OpenForms.OfType<Zaltenor.Export.Forms.ExportAdvancedForm>().FirstOrDefault();
                    if (form != null && form.Visible)
                    {
                        timer.Stop();
                        Assert.Equal("<From:Email>_<Subject:>", pick.PickString);
                        row(Localizer.PE_Caption_editorRowName).Text = "Edited";
                        ((ComboBox)row(Localizer.PE_Caption_editorRowFormat)).SelectedItem = "PDF";
                        ((ComboBox)row(Localizer.PE_Caption_editorRowGroup)).SelectedItem = "SingleFile";
                        pick.PickString = "mail_<Sent:YYYY>";
                        ((Button)form.Controls.Find("btnOK", true).Single()).PerformClick();
                    }
                };
                timer.Start();
                // OK must write the rows back into the profile, which the assertions after the
                // using block check.
                Assert.Equal(DialogResult.OK, Zaltenor.Export.Forms.ExportAdvancedForm.ShowUserControl(editor, "Edit", null, Localizer.Button_OK, Localizer.Button_Cancel));
                timer.Dispose();
            }
            Assert.Equal("Edited", profile.Name);
            Assert.Equal("PDF", profile.Format);
            Assert.Equal(ExportProfile.epMethod.SingleFile, profile.Method);
            Assert.Equal("mail_<Sent:YYYY>", profile.MethodProperties.GetPropertyValue("PickString"));
            // After the switch to PDF, the PDF format properties are present, including page size
            // A4.
            Assert.Equal("A4", profile.FormatProperties.GetPropertyValue("PageSize"));

            // A new profile: the wizard starts from the default profile and Finish gives it back.
            using (var wizard = new Zaltenor.Export.Forms.WizardEditProfile())
            {
                // Same timer pattern as above. The wizard's AcceptButton is clicked as Finish.
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    if (!wizard.Visible)
                        return;
                    timer.Stop();
                    wizard.Controls.Find(Localizer.PE_Caption_editorRowName, true).Single().Text = "New one";
                    ((Button)wizard.AcceptButton).PerformClick();
                };
                timer.Start();
                Assert.Equal(DialogResult.OK, wizard.ShowDialog());
                timer.Dispose();
                Assert.Equal("New one", wizard.CurrentProfile.Name);
                // Fields that were not edited keep the default profile's values.
                Assert.Equal("Source Format", wizard.CurrentProfile.Format);
                Assert.Equal("All files (*.*)", wizard.CurrentProfile.AttachmentProperties.GetPropertyValue("AttachmentFileTypes"));
            }
        }

        [Fact]
        public void Profiles_SaveLoadDeleteAndRestoreDefaults()
        {
            // Both paths are static. They point into the temp folder during the test and are set
            // back to the bare file names in finally.
            ExportManager.ConfigPath = Path.Combine(dir, "Profiles.xml");
            ExportManager.AttachmentFileTypesPath = Path.Combine(dir, "AttachmentFileTypes.xml");
            try
            {
                // With no config file yet, reloading gives the default profiles and writes the
                // file.
                ExportManager.ReloadProfiles();
                string[] defaults = ExportManager.Profiles;
                Assert.Contains("PDF single file", defaults);
                Assert.True(File.Exists(ExportManager.ConfigPath));
                Assert.Equal("All files (*.*)", ExportManager.GetAttachmentFileTypes.FileTypes[0]);

                var mine = ExportTests.Profile("CSV", ExportProfile.epMethod.SingleFile);
                mine.Name = "My CSV";
                mine.FormatProperties.SetPropertyValue("Separator", ";");
                ExportManager.SaveProfile(mine);
                ExportManager.DeleteProfile("HTML");
                // The reload proves that both the save and the delete reached the file.
                ExportManager.ReloadProfiles();

                var loaded = ExportManager.GetProfile("My CSV");
                Assert.Equal(ExportProfile.epMethod.SingleFile, loaded.Method);
                Assert.Equal(";", loaded.FormatProperties.GetPropertyValue("Separator"));
                Assert.Null(ExportManager.GetProfile("HTML"));

                // Deleting the file and reloading gives the same default list again and drops the
                // saved profile.
                File.Delete(ExportManager.ConfigPath);
                ExportManager.ReloadProfiles();
                Assert.Equal(defaults, ExportManager.Profiles);
                Assert.Null(ExportManager.GetProfile("My CSV"));
            }
            finally
            {
                ExportManager.ConfigPath = "Profiles.xml";
                ExportManager.AttachmentFileTypesPath = "AttachmentFileTypes.xml";
            }
        }
    }
}
