/*
 * Builds a three-mail MBOX with MimeKit, and the constructor puts its reader in
 * MailReaderManager's pool. The tests then check the files DoExport writes, using MimeKit, PdfPig,
 * Open XML, DotNetZip, XDocument or System.Drawing to read them. Export picks mails by subject
 * through Items, runs into a new folder per call and fails on any failed item. Only then finds the
 * one expected file below that folder. Message, Attachment, WriteMbox, Items and Profile are
 * shared with ExportRulesTests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using Ionic.Zip;
using MailDex.Lib.Readers;
using MailDex.Lib.Util;
using MimeKit;
using Xunit;
using Zaltenor.Export;
using Zaltenor.Mail;
using Zaltenor.MV.Mail;
using Zaltenor.SmartFormats;
using Zaltenor.Toys;
using MailViewer.Tests.Reading;

namespace MailViewer.Tests.Export
{
    /// <summary>
    /// Exports mails read from an MBOX written here (readers built behind the library's licence
    /// check and handed to the reader pool) through ExportManager.DoExport, one profile per format
    /// and store, and reads the output back.
    /// </summary>
    [Collection("Export")]
    public class ExportTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid().ToString("N"));
        private readonly string mbox;
        private readonly IReader reader;

        public ExportTests()
        {
            Directory.CreateDirectory(dir);
            // Each test instance writes its own MBOX and puts a new reader for it in the pool.
            mbox = WriteMbox(Path.Combine(dir, "src", "box.mbox"));
            reader = ReaderSetup.Open("MboxReader", mbox);
            MailReaderManager.Instance.PooledReaders.Enqueue(new ReaderWithUsage(reader));
        }

        public void Dispose()
        {
            try { Directory.Delete(dir, true); } catch { }
        }

        /// <summary>
        /// The first mail is HTML with a text attachment and an attached inner mail. The second is
        /// plain text with a non-ASCII character. The third is plain text with the same text
        /// attachment.
        /// </summary>
        internal static string WriteMbox(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var inner = new MimeMessage();
            inner.From.Add(new MailboxAddress("Inner", "inner@example.com"));
            inner.Subject = "Inner mail";
            inner.Body = new TextPart("plain") { Text = "Inner body" };

            var first = Message("Quarterly report", new TextPart("html") { Text = "<p>Report body text</p>" },
                Attachment("notes.txt", Encoding.UTF8.GetBytes("Attachment notes")), new MessagePart { Message = inner, ContentDisposition = new ContentDisposition("attachment") { FileName = "inner.eml" } });
            var second = Message("Plain hello", new TextPart("plain") { Text = "Plain body text café" });
            var third = Message("With notes", new TextPart("plain") { Text = "Third body text" }, Attachment("notes.txt", Encoding.UTF8.GetBytes("Attachment notes")));
            using (var fs = File.Create(path))
            {
                foreach (var m in new[] { first, second, third })
                {
                    // Each mail is preceded by a 'From ' separator line carrying the same date.
                    var sep = Encoding.ASCII.GetBytes("From alice@example.com Mon Jan  1 10:00:00 2024\n");
                    fs.Write(sep, 0, sep.Length);
                    m.WriteTo(FormatOptions.Default.Clone(), fs);
                    // The extra newline keeps the next separator at the start of its own line.
                    fs.WriteByte((byte)'\n');
                }
            }
            return path;
        }

        /// <summary>
        /// A base64 part with an attachment disposition, named by FileName.
        /// </summary>
        internal static MimePart Attachment(string name, byte[] data)
        {
            return new MimePart("application", "octet-stream") { Content = new MimeContent(new MemoryStream(data)), ContentDisposition = new ContentDisposition("attachment"), ContentTransferEncoding = ContentEncoding.Base64, FileName = name };
        }

        /// <summary>
        /// Sender, recipient and date are the same for every mail. With attachments, the body goes
        /// first in a multipart/mixed, followed by the attachments.
        /// </summary>
        internal static MimeMessage Message(string subject, MimeEntity body, params MimeEntity[] attachments)
        {
            var m = new MimeMessage();
            m.From.Add(new MailboxAddress("Alice Sender", "alice@example.com"));
            m.To.Add(new MailboxAddress("Bob", "bob@example.com"));
            m.Subject = subject;
            m.Date = new DateTimeOffset(2024, 1, 1, 10, 0, 0, TimeSpan.Zero);
            if (attachments.Length == 0)
                m.Body = body;
            else
            {
                var mixed = new Multipart("mixed") { body };
                foreach (var a in attachments)
                    mixed.Add(a);
                m.Body = mixed;
            }
            return m;
        }

        /// <summary>
        /// With no subjects given, all messages are taken. Otherwise only those whose subject
        /// matches exactly, each wrapped with the file path as its source.
        /// </summary>
        internal static List<IMailItem> Items(IReader r, string path, params string[] subjects)
        {
            return r.ReadMessages(r.RootFolder).Where(m => subjects.Length == 0 || subjects.Contains(m.Subject))
                .Select(m => (IMailItem)new MessageMailItem(m, path)).ToList();
        }

        /// <summary>
        /// Starts from the default profile and swaps in the chosen format's default properties.
        /// Files are named by subject, and SingleFileName is 'all.' plus the lower-case format;
        /// 'Source Format' gives a name with a space in it. StopOnError is False here, while the
        /// rules tests set it to True to get prompts.
        /// </summary>
        internal static ExportProfile Profile(string format, ExportProfile.epMethod method = ExportProfile.epMethod.Individual, ExportAttachmentAction att = ExportAttachmentAction.DoNotExport)
        {
            var p = ExportManager.CreateDefaultProfile();
            p.Name = format + " test";
            p.Format = format;
            p.FormatProperties = p.GetDefaultProperties(format);
            p.Method = method;
            p.AttachmentPolicy = att;
            p.AttachmentProperties.SetPropertyValue("AttachmentFileTypes", "All files (*.*)");
            p.MethodProperties.SetPropertyValue("FileNaming", "Subject");
            p.MethodProperties.SetPropertyValue("InvalidNameHandler", "Fill");
            p.MethodProperties.SetPropertyValue("SingleFileName", "all." + format.ToLower());
            p.MiscProperties.SetPropertyValue("StopOnError", "False");
            return p;
        }

        private string Export(ExportProfile p, params string[] subjects)
        {
            // A new GUID folder per call keeps several exports in one test apart.
            string outDir = Path.Combine(dir, "out-" + Guid.NewGuid().ToString("N"));
            var mgr = new ExportManager("yyyy-MM-dd HH:mm:ss", 600, 1) { OutputDir = outDir };
            mgr.DoExport(Items(reader, mbox, subjects), p);
            Assert.Equal(0, mgr.ExportReport.FailedCount);
            return outDir;
        }

        private static string PdfText(string file)
        {
            // Joins all words of all pages with single spaces, so matches follow the order in
            // which PdfPig returns the words.
            using (var doc = UglyToad.PdfPig.PdfDocument.Open(file))
                return string.Join(" ", doc.GetPages().SelectMany(pg => pg.GetWords()).Select(w => w.Text));
        }

        private static string Only(string outDir, string pattern)
        {
            // Single() fails the test if no file or more than one file at any depth matches the
            // pattern.
            return Directory.GetFiles(outDir, pattern, SearchOption.AllDirectories).Single();
        }

        [Theory]
        [InlineData("HTML")]
        [InlineData("MHT")]
        [InlineData("PDF")]
        [InlineData("TXT")]
        [InlineData("EML")]
        [InlineData("DOCX")]
        [InlineData("ODT")]
        [InlineData("Source Format")]
        public void PerMail_FileHoldsSubjectAndBody(string format)
        {
            string outDir = Export(Profile(format), "Quarterly report", "Plain hello");
            // 'Source Format' output of these MBOX mails is looked for as .eml.
            string ext = format == "Source Format" ? "eml" : format.ToLower();
            string file = Only(outDir, "Quarterly report." + ext);
            Assert.Single(Directory.GetFiles(outDir, "Plain hello." + ext));
            string text;
            switch (format)
            {
                case "MHT":
                    // MHT output is loaded as a MIME message, and its HTML body holds the page.
                    text = MimeMessage.Load(file).HtmlBody;
                    break;
                case "PDF":
                    text = PdfText(file);
                    break;
                case "EML":
                case "Source Format":
                    var m = MimeMessage.Load(file);
                    // The subject is only a header here, so the subject check below skips EML and
                    // source output.
                    text = m.Subject + " " + m.HtmlBody + m.TextBody;
                    break;
                case "DOCX":
                    using (var doc = WordprocessingDocument.Open(file, false))
                        text = doc.MainDocumentPart.Document.InnerText;
                    break;
                case "ODT":
                    using (var zip = ZipFile.Read(file))
                    using (var ms = new MemoryStream())
                    {
                        zip["content.xml"].Extract(ms);
                        // The ODT's text is in content.xml inside the zip. Value on the root joins
                        // all its text nodes.
                        text = XDocument.Parse(Encoding.UTF8.GetString(ms.ToArray())).Root.Value;
                    }
                    break;
                default:
                    text = File.ReadAllText(file);
                    break;
            }
            Assert.Contains("Report body text", text);
            if (format != "EML" && format != "Source Format")
                Assert.Contains("Quarterly report", text);
        }

        [Theory]
        [InlineData("JPG")]
        [InlineData("PNG")]
        [InlineData("BMP")]
        [InlineData("GIF")]
        [InlineData("TIFF")]
        public void Image_LoadsAsImage(string format)
        {
            string outDir = Export(Profile(format), "Plain hello");
            // Image.FromFile throws on a file that is not a readable image. The size check rules
            // out a tiny picture.
            using (var img = Image.FromFile(Only(outDir, "Plain hello." + format.ToLower())))
                Assert.True(img.Width > 50 && img.Height > 10);
        }

        [Fact]
        public void DataFormats_PerMailAndSingleFile_HoldTheFields()
        {
            string xml = File.ReadAllText(Only(Export(Profile("XML")), "Quarterly report.xml"));
            Assert.Equal("Quarterly report", XDocument.Parse(xml).Root.Element("Message").Element("Subject").Value);

            var all = XDocument.Load(Only(Export(Profile("XML", ExportProfile.epMethod.SingleFile)), "all.xml"));
            // Single-file XML holds one MailItem per mail, three in all.
            Assert.Equal(3, all.Root.Elements("MailItem").Count());

            string csv = File.ReadAllText(Only(Export(Profile("CSV")), "Plain hello.csv"));
            Assert.StartsWith("Subject,From", csv);
            Assert.Contains("Plain hello,", csv);

            var lines = File.ReadAllLines(Only(Export(Profile("CSV", ExportProfile.epMethod.SingleFile)), "all.csv"));
            // A header row plus three mails makes four lines.
            Assert.Equal(4, lines.Length);
            Assert.Contains(lines, l => l.StartsWith("With notes,") && l.Contains("bob@example.com"));

            // The mails' bytes come through unchanged, after no byte-order mark.
            string mboxOut = Encoding.UTF8.GetString(File.ReadAllBytes(Only(Export(Profile("MBOX", ExportProfile.epMethod.SingleFile)), "all.mbox")));
            Assert.Equal(3, mboxOut.Split('\n').Count(l => l.StartsWith("From ")));
            Assert.Contains("Subject: Plain hello", mboxOut);
            Assert.Contains("Plain body text café", mboxOut);
        }

        [Fact]
        public void SingleFile_PdfAndDocx_HoldEveryMailInOrder()
        {
            string pdf = PdfText(Only(Export(Profile("PDF", ExportProfile.epMethod.SingleFile)), "all.pdf"));
            // Word offsets in the extracted text show the first, second and third mail in that
            // order.
            Assert.True(pdf.IndexOf("Report") < pdf.IndexOf("Plain") && pdf.IndexOf("Plain") < pdf.IndexOf("Third"));
            using (var doc = WordprocessingDocument.Open(Only(Export(Profile("DOCX", ExportProfile.epMethod.SingleFile)), "all.docx"), false))
                Assert.Contains("Third body text", doc.MainDocumentPart.Document.InnerText);
        }

        [Fact]
        public void ZipStore_HoldsTheFiles()
        {
            var p = Profile("TXT");
            // A zip store leaves one zip and no other file in the output folder.
            p.Store = ExportProfile.epStore.Zip;
            string outDir = Export(p);
            using (var zip = ZipFile.Read(Only(outDir, "*.zip")))
                Assert.Equal(new[] { "Plain hello.txt", "Quarterly report.txt", "With notes.txt" }, zip.EntryFileNames.OrderBy(n => n));
            Assert.Single(Directory.GetFiles(outDir));
        }

        [Fact]
        public void AttachmentPolicies_PutAttachmentsWhereTheySay()
        {
            // InSubFolder: attachments go into a folder named after the mail, and the attached
            // inner mail is saved there as an .eml.
            string sub = Export(Profile("HTML", att: ExportAttachmentAction.InSubFolder), "Quarterly report");
            Assert.Equal("Attachment notes", File.ReadAllText(Path.Combine(sub, "Quarterly report", "notes.txt")));
            Assert.Single(Directory.GetFiles(Path.Combine(sub, "Quarterly report"), "*.eml"));

            string same = Export(Profile("TXT", att: ExportAttachmentAction.InSameFolder), "With notes");
            // InSameFolder: the text and the attachment sit side by side. Ordinal sorting puts 'W'
            // before 'n'.
            Assert.Equal(new[] { "With notes.txt", "notes.txt" }, Directory.GetFiles(same).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));

            string embedded = Only(Export(Profile("PDF", att: ExportAttachmentAction.Embed), "With notes"), "*.pdf");
            // Embed: the PDF holds an /EmbeddedFile object, and no other file is written.
            Assert.Contains("/EmbeddedFile", Encoding.ASCII.GetString(File.ReadAllBytes(embedded)));
            Assert.Single(Directory.GetFiles(Path.GetDirectoryName(embedded), "*", SearchOption.AllDirectories));

            string included = Only(Export(Profile("PDF", att: ExportAttachmentAction.ConvertInclude), "With notes"), "*.pdf");
            // ConvertInclude: the attachment's text appears in the PDF text.
            Assert.Contains("Attachment notes", PdfText(included));

            var x = XDocument.Load(Only(Export(Profile("XML", att: ExportAttachmentAction.XMLInclude), "With notes"), "*.xml"));
            // XMLInclude: the attachment is stored as base64 under Attachments/Attachment/Content.
            Assert.Equal("Attachment notes", Encoding.UTF8.GetString(Convert.FromBase64String(x.Root.Element("Attachments").Element("Attachment").Element("Content").Value)));

            // Under a link policy the page's attachment link opens the stored file.
            foreach (var policy in new[] { ExportAttachmentAction.InSubFolderLink, ExportAttachmentAction.InSameFolderLink })
            {
                string page = Only(Export(Profile("HTML", att: policy), "With notes"), "*.html");
                // The href of the att anchor is unescaped and resolved against the page's folder.
                string href = System.Text.RegularExpressions.Regex.Match(File.ReadAllText(page), "class=\"att\" href=\"([^\"]+)\"").Groups[1].Value;
                Assert.Equal("Attachment notes", File.ReadAllText(Path.Combine(Path.GetDirectoryName(page), Uri.UnescapeDataString(href))));
            }

            string none = Export(Profile("TXT"), "With notes");
            // With no attachment policy, only the mail's own file is written.
            Assert.Single(Directory.GetFiles(none, "*", SearchOption.AllDirectories));

            // One XML file for two mails with attachments, zipped with its attachment folder.
            var zipped = Profile("XML", ExportProfile.epMethod.SingleFile, ExportAttachmentAction.InSubFolder);
            zipped.ZipTarget = true;
            using (var zip = ZipFile.Read(Only(Export(zipped, "Quarterly report", "With notes"), "*.zip")))
                Assert.Contains("all.xml", zip.EntryFileNames);
        }
    }
}
