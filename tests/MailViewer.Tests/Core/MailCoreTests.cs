/*
 * Exercises the mail core on small EML and MBOX files that the MailFiles helper writes. ReadSingle
 * is the common entry: it gets a pooled reader for the file and takes the one message of its root
 * folder. Each test then feeds that message through one part of the code: the HTML formatter,
 * MessageMailItem's save and attachment calls, MessageToMailHeader.Wrap, CollectHeaders, or the
 * MailContainerPath helpers. It then checks the output against the known fixture values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MailDex.Lib.Messaging;
using MimeKit;
using Xunit;
using Zaltenor.Mail;
using Zaltenor.MV.Mail;
using Zaltenor.Toys;

namespace MailViewer.Tests.Core
{
    public class MailCoreTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so each test gets its own
        /// helper, and Dispose disposes it.
        /// </summary>
        private readonly MailFiles files = new MailFiles();

        public void Dispose()
        {
            files.Dispose();
        }

        /// <summary>
        /// Single() throws unless the root folder yields exactly one message, so callers must pass
        /// files that hold one mail. The two-mail MBOX in the save test uses First() instead.
        /// </summary>
        private Message ReadSingle(string readerType, string path)
        {
            var reader = files.Pooled(readerType, path);
            return reader.ReadMessages(reader.RootFolder).Single();
        }

        [Fact]
        public void FormatMessage_HtmlMail_GetsHeaderBlockBodyAndAttachmentList()
        {
            // Upper-case tags: the header block and the script still go in after them.
            var path = files.Write("report.eml",
                "From: Alice Sender <alice@example.com>\nTo: Bob <bob@example.com>\nSubject: Report <Q1>\n" +
                "Date: Mon, 01 Jan 2024 10:00:00 +0000\nMIME-Version: 1.0\nContent-Type: multipart/mixed; boundary=\"m\"\n\n" +
                "--m\nContent-Type: multipart/related; boundary=\"r\"\n\n--r\nContent-Type: text/html; charset=utf-8\n\n" +
                "<HTML><HEAD><TITLE>t</TITLE></HEAD><BODY><P>Quarterly numbers</P><IMG SRC=\"cid:chart@x\"></BODY></HTML>\n" +
                "--r\nContent-Type: image/png\nContent-ID: <chart@x>\nContent-Transfer-Encoding: base64\n\niVBORw0KGgo=\n--r--\n" +
                "--m\nContent-Type: application/octet-stream; name=\"data.bin\"\nContent-Disposition: attachment; filename=\"data.bin\"\n" +
                "Content-Transfer-Encoding: base64\n\nAAECAwT6\n--m--\n");
            var item = new MessageMailItem(ReadSingle("EmlReader", path), path);

            // Here the second flag is false and the font is Verdana, and the font must then appear
            // in the style. With null as the font, as in the next test, the page uses Arial.
            var file = MailHTMLFormatter.FormatMessage(item, false, "yyyy-MM-dd", "Verdana");
            var html = File.ReadAllText(file);

            Assert.Equal("body.html", Path.GetFileName(file));
            // The script hook, the header block and the body text are located by ordinal offset so
            // that their order in the page can be checked, not just their presence.
            int head = html.IndexOf("chrome.webview", StringComparison.Ordinal);
            int header = html.IndexOf("<div id=\"header_e85qw\"", StringComparison.Ordinal);
            int body = html.IndexOf("Quarterly numbers", StringComparison.Ordinal);
            // The script must sit inside the mail's own upper-case HEAD. The header block must
            // come after BODY opens and before the mail text.
            Assert.True(head > html.IndexOf("<HEAD>", StringComparison.Ordinal) && head < html.IndexOf("</HEAD>", StringComparison.Ordinal));
            Assert.True(header > html.IndexOf("<BODY>", StringComparison.Ordinal) && header < body);
            // The mail's body is wrapped in the body div, which opens right after its BODY tag and
            // closes just before the closing tag.
            Assert.Contains("<div id='body_e85qw'><P>Quarterly numbers", html);
            Assert.Contains("</div></BODY>", html);
            // The subject and sender are HTML-encoded, so the angle brackets in 'Report <Q1>' and
            // in the address stay text and do not become tags.
            Assert.Contains("Report &lt;Q1&gt;", html);
            Assert.Contains("Alice Sender &lt;alice@example.com&gt;", html);
            Assert.Contains("2024-01-01", html);
            Assert.Contains("font-family:Verdana", html);
            // The image referenced by cid:chart@x is replaced by a data URI that carries the
            // part's base64 content exactly as written in the mail.
            Assert.Contains("data:image/png;base64,iVBORw0KGgo=", html);
            // Attachments are linked by zero-based index. data.bin is the only attachment part,
            // hence index 0.
            Assert.Contains("href=\"http://locahost/attachment/0\">data.bin</a>", html);
            Assert.DoesNotContain("@@@", html);
            Assert.DoesNotContain("{att}", html);
        }

        [Fact]
        public void FormatMessage_PlainText_IsEncodedInTheTemplatePage()
        {
            var path = files.WriteMbox("plain.mbox");
            var item = new MessageMailItem(ReadSingle("MboxReader", path), path);

            // Here the second flag is true and the font is null, so the page is built from the
            // template and the style falls back to Arial.
            var html = File.ReadAllText(MailHTMLFormatter.FormatMessage(item, true, "yyyy-MM-dd", null));

            Assert.Contains("<title>Quarterly report</title>", html);
            // The plain body goes into a pre block with '<' encoded, so 'a < b' cannot be read as
            // a tag.
            Assert.Matches("<pre>[^<]*Numbers a &lt; b", html);
            Assert.Contains("font-family:Arial", html);
            // The To and Cc addresses of the MBOX fixture both show in the header, encoded.
            Assert.Contains("Bob &lt;bob@example.com&gt;", html);
            Assert.Contains("Carol &lt;carol@example.com&gt;", html);
            // The template's {bodyContent} and {title} tokens must both have been replaced.
            Assert.DoesNotContain("{bodyContent}", html);
            Assert.DoesNotContain("{title}", html);
        }

        [Fact]
        public void MessageMailItem_SavesCopiesAndExportsEml()
        {
            var path = files.WriteMbox("box.mbox");
            // Appending a second mail gives the archive two messages, so the test can prove that
            // saving one item writes only that mail.
            File.AppendAllText(path, "From bob@example.com Tue Jan  2 10:00:00 2024\r\nSubject: Second mail\r\n\r\nOther\r\n");
            var reader = files.Pooled("MboxReader", path);
            // The file now holds two messages, so First() is used here instead of ReadSingle.
            var item = new MessageMailItem(reader.ReadMessages(reader.RootFolder).First(), path);

            // Another extension: the reader writes the one message.
            var saved = Path.Combine(files.Dir, "saved.eml");
            item.Save(saved);
            Assert.Equal("Quarterly report", MimeMessage.Load(saved).Subject);

            // The archive's own extension: still the one message, not the archive's other mails.
            var copy = Path.Combine(files.Dir, "copy.mbox");
            item.Save(copy);
            Assert.Equal("Quarterly report", MimeMessage.Load(copy).Subject);
            Assert.DoesNotContain("Second mail", File.ReadAllText(copy));
            // A mail file under its own extension is copied as it is.
            var eml = files.Write("one.eml", "From: Dave <dave@example.com>\nSubject: One\n\nText\n");
            var emlCopy = Path.Combine(files.Dir, "copy.eml");
            // For an EML item saved as .eml the bytes are compared exactly, so any re-encoding
            // would fail.
            new MessageMailItem(ReadSingle("EmlReader", eml), eml).Save(emlCopy);
            Assert.Equal(File.ReadAllBytes(eml), File.ReadAllBytes(emlCopy));

            // The fixture's first mail has one attachment, a separate part at index 0. Its saved
            // bytes must equal MailFiles.AttachmentBytes.
            Assert.Equal(1, item.AttachmentCount);
            Assert.Equal(AttachmentType.Separate, item.GetAttachmentType(0));
            var att = Path.Combine(files.Dir, "att.bin");
            item.SaveAttachment(0, att);
            Assert.Equal(MailFiles.AttachmentBytes, File.ReadAllBytes(att));

            // A mail of a store is built anew as a MIME message.
            item.Header.SourceFormat = MailFileFormat.PST;
            var built = Path.Combine(files.Dir, "built.eml");
            item.SaveToEML(built);
            var mime = MimeMessage.Load(built);
            Assert.Equal("Quarterly report", mime.Subject);
            Assert.Equal("alice@example.com", mime.From.Mailboxes.Single().Address);
            Assert.Equal("bob@example.com", mime.To.Mailboxes.Single().Address);
            Assert.Equal("carol@example.com", mime.Cc.Mailboxes.Single().Address);
            Assert.Contains("02 Jan 2024", mime.Headers[HeaderId.Received]);
            // The body comes before the attachment, so readers show it as the body.
            Assert.False(((Multipart)mime.Body)[0].IsAttachment);
            // The content is decoded from its transfer encoding, so the comparison is against the
            // raw fixture bytes rather than base64 text.
            var part = mime.Attachments.OfType<MimePart>().Single();
            Assert.Equal("data.bin", part.FileName);
            using (var ms = new MemoryStream())
            {
                part.Content.DecodeTo(ms);
                Assert.Equal(MailFiles.AttachmentBytes, ms.ToArray());
            }
        }

        [Fact]
        public void Wrap_FillsHeader_AndCollectHeadersKeepsTheFilePath()
        {
            var path = files.WriteMbox("wrap.mbox");
            var msg = ReadSingle("MboxReader", path);

            var header = MessageToMailHeader.Wrap(msg, path);

            // SourcePath and Filename both hold the path passed to Wrap. EntryId and Tag tie the
            // header back to this very message object.
            Assert.Equal(MailFileFormat.MBOX, header.SourceFormat);
            Assert.Equal(path, header.SourcePath);
            Assert.Equal(path, header.Filename);
            Assert.Equal(msg.EntryID, header.EntryId);
            Assert.Equal("Quarterly report", header.Subject);
            Assert.Equal("Alice Sender <alice@example.com>", header.From.ToString());
            Assert.Equal("Bob <bob@example.com>", header.To.Single().ToString());
            Assert.Equal(MailAddressType.SMTP, header.CC.Single().Type);
            // The fixture has no Bcc, which gives null rather than an empty list.
            Assert.Null(header.BCC);
            // The submit time is compared as a DateTime of kind Utc.
            Assert.Equal(new DateTime(2024, 1, 1, 10, 0, 0, DateTimeKind.Utc), header.SubmitTimeUTC);
            Assert.Same(msg, header.Tag);
            Assert.Equal(msg.Folder.Path, header.InternalPath);
            // The name for saving is the subject plus .eml.
            Assert.Equal("Quarterly report.eml", header.FileNameForSaving);

            // A link with its entry, and a container path with an entry list: each header points at the file.
            var headers = new List<MailHeader>();
            // CollectHeaders accepts MailLink objects as well as container-path strings with a
            // '|entry' suffix. Each call returns 1 for the one header it appends, so the shared
            // list ends with two.
            Assert.Equal(1, MailManagerReplacementHelper.CollectHeaders(new[] { new MailLink { SourcePath = path, EntryId = msg.EntryID } }, headers));
            Assert.Equal(1, MailManagerReplacementHelper.CollectHeaders(new[] { MailContainerPath.MakeString(path, "\\") + "|" + msg.EntryID }, headers));
            Assert.All(headers, h => Assert.Equal(path, h.SourcePath));
            Assert.All(headers, h => Assert.Equal(MailFileFormat.MBOX, h.SourceFormat));
        }

        [Fact]
        public void MailContainerPath_MakesAndParsesContainerPaths()
        {
            // Folder names are escaped as they are appended: '/', '|' and '%' become %2F, %7C and
            // %25. Escaping '%' as well keeps the escapes reversible.
            string folder = MailContainerPath.CombinePath(MailContainerPath.CombinePath("\\", "Inbox"), "a/b|c%");
            Assert.Equal("\\Inbox\\a%2Fb%7Cc%25", folder);
            Assert.Equal("a%2Fb%7Cc%25", MailContainerPath.GetLastFolder(folder));

            // MakeString joins the file and the folder with '::'. TryParse accepts a trailing
            // '|entry', and ToString leaves it out, so the result equals the made string.
            string path = MailContainerPath.MakeString("/mail/box.pst", folder);
            Assert.True(MailContainerPath.TryParse(path + "|entry1", out var parsed));
            Assert.Equal("/mail/box.pst", parsed.FilePath);
            Assert.Equal(folder, parsed.Folder);
            Assert.Equal(path, parsed.ToString());
            // An empty folder after '::' parses as the root folder '\'.
            Assert.Equal("\\", MailContainerPath.Parse("/mail/box.pst::").Folder);

            // A bare file path without '::' is not a container path. A string with nothing before
            // '::' makes Parse return null.
            Assert.False(MailContainerPath.TryParse("/mail/box.pst", out parsed));
            Assert.Null(MailContainerPath.Parse("::\\Inbox"));
        }
    }
}
