using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using MailDex.Lib.License;
using MailDex.Lib.Messaging;
using MailDex.Lib.PST.Messaging;
using MailDex.Lib.Readers;
using MimeKit;
using Xunit;
using static MailViewer.Tests.Reading.ReaderSetup;

namespace MailViewer.Tests.Reading
{
    public class ReadingTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "reading-" + Guid.NewGuid().ToString("N"));
        private readonly List<IReader> readers = new List<IReader>();

        private static readonly byte[] AttachmentBytes = { 0, 1, 2, 3, 4, 250 };

        public ReadingTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            readers.ForEach(r => r.Dispose());
            try { Directory.Delete(dir, true); } catch { }
        }

        private string Write(string name, string text)
        {
            var path = Path.Combine(dir, name);
            File.WriteAllText(path, text.Replace("\r\n", "\n").Replace("\n", "\r\n"), new UTF8Encoding(false));
            return path;
        }

        private IReader Reader(string type, string path)
        {
            var reader = Open(type, path);
            readers.Add(reader);
            return reader;
        }

        private static string Mime(string subject, string to, string cc, string body, bool attachment)
        {
            var head = "From: Alice Sender <alice@example.com>\nTo: " + to + "\n" + (cc == null ? "" : "Cc: " + cc + "\n") +
                       "Subject: " + subject + "\nDate: Mon, 01 Jan 2024 10:00:00 +0000\n" +
                       "Received: from relay by mx; Mon, 01 Jan 2024 10:00:05 +0000\nMessage-ID: <" + subject.Replace(' ', '.') + "@example.com>\nMIME-Version: 1.0\n";
            if (!attachment)
            {
                return head + "Content-Type: text/plain; charset=utf-8\n\n" + body + "\n";
            }
            return head + "Content-Type: multipart/mixed; boundary=\"b1\"\n\n--b1\nContent-Type: text/plain; charset=utf-8\n\n" + body +
                   "\n--b1\nContent-Type: application/octet-stream; name=\"data.bin\"\nContent-Disposition: attachment; filename=\"data.bin\"\n" +
                   "Content-Transfer-Encoding: base64\n\n" + Convert.ToBase64String(AttachmentBytes) + "\n--b1--\n";
        }

        private static byte[] Attachment(IReader reader, Message msg, int index = 0)
        {
            using (var ms = new MemoryStream())
            {
                reader.WriteAttachment(msg.Attachments[index], ms);
                return ms.ToArray();
            }
        }

        [Fact]
        public void ReaderFactory_RefusesWithTheLibraryLicenceError()
        {
            var path = Write("refused.mbox", "From a@b Mon Jan  1 10:00:00 2024\n" + Mime("One", "b@c", null, "x", false));

            var noLicence = Assert.Throws<Exception>(() => ReaderFactory.GetReader(path));
            Assert.Equal(S(463) + S(459), noLicence.Message);

            LicenseManager.LicenseInfo = new LicenseInfo("ANY-KEY");
            try
            {
                var refused = Assert.Throws<Exception>(() => ReaderFactory.GetReader(path, MailContainerType.EML));
                Assert.Equal(S(463), refused.Message);
                Assert.False(LicenseManager.LicenseInfo.Trial);
            }
            finally
            {
                LicenseManager.LicenseInfo = null;
            }
        }

        [Fact]
        public void Mbox_ListsReadsByEntryIdWritesAttachmentAndSaves()
        {
            var path = Write("box.mbox",
                "From alice@example.com Mon Jan  1 10:00:00 2024\n" + Mime("First mail", "Bob <bob@example.com>", "Carol <carol@example.com>", "Hello Bob", true) + "\n" +
                "From alice@example.com Mon Jan  1 11:00:00 2024\n" + Mime("Second mail", "Dan <dan@example.com>", null, "Second body", false) + "\n" +
                "From alice@example.com Mon Jan  1 12:00:00 2024\n" + Mime("Third mail", "Eve <eve@example.com>", null, "Third body", false).Replace("From: Alice Sender <alice@example.com>", "From: Team: alice@example.com;"));
            var reader = Reader("MboxReader", path);

            var root = reader.RootFolder;
            Assert.Equal(S(475), root.Name);
            Assert.Equal(-1, root.TotalItemsCount);
            Assert.Same(root, reader.GetFolder("any/path"));

            var messages = reader.ReadMessages(root).ToList();
            Assert.Equal(new[] { "First mail", "Second mail", "Third mail" }, messages.Select(m => m.Subject));
            var first = messages[0];
            Assert.Equal("bob@example.com", first.To.Single().EmailAddress);
            Assert.Equal("carol@example.com", first.CC.Single().EmailAddress);
            Assert.Empty(first.BCC);
            Assert.Equal("alice@example.com", first.FromEmailAddress);
            Assert.Equal("Alice Sender", first.FromName);
            Assert.True(first.HasAttachments);
            Assert.False(messages[1].HasAttachments);
            // A sender given as a group reads as its member.
            Assert.Equal("alice@example.com", messages[2].FromEmailAddress);
            Assert.Equal(new DateTimeOffset(2024, 1, 1, 10, 0, 5, TimeSpan.Zero), new DateTimeOffset(first.DeliveryTime));
            Assert.Contains("Hello Bob", first.HTMLBody);
            Assert.Same(root, first.Folder);

            var second = reader.ReadMessage(messages[1].EntryID);
            Assert.Equal("Second mail", second.Subject);
            Assert.Equal("Second body", second.Body.Trim());

            Assert.Equal("data.bin", first.Attachments.Single().SafeAttachmentFileName);
            Assert.Equal(AttachmentBytes, Attachment(reader, first));

            using (var ms = new MemoryStream())
            {
                reader.SaveMessage(messages[2], ms);
                ms.Position = 0;
                var saved = MimeMessage.Load(ms);
                Assert.Equal("Third mail", saved.Subject);
                Assert.Equal("Third body", saved.TextBody.Trim());
            }
        }

        [Fact]
        public void Eml_ReadsOneMessageWithInlineImageAndAttachedMessage()
        {
            var inner = Mime("Inner mail", "x@example.com", null, "inner body", false);
            var path = Write("one.eml",
                "From: Alice <alice@example.com>\nTo: Bob <bob@example.com>\nBcc: Zed <zed@example.com>\nSubject: Outer\nMIME-Version: 1.0\n" +
                "Content-Type: multipart/mixed; boundary=\"m\"\n\n--m\nContent-Type: multipart/related; boundary=\"r\"\n\n" +
                "--r\nContent-Type: text/html; charset=utf-8\n\n<html><body><p>Look</p><img src=\"cid:pic1@x\"></body></html>\n" +
                "--r\nContent-Type: image/png\nContent-ID: <pic1@x>\nContent-Transfer-Encoding: base64\n\niVBORw0KGgo=\n--r--\n" +
                "--m\nContent-Type: message/rfc822\nContent-Disposition: attachment\n\n" + inner + "--m--\n");
            var reader = Reader("EmlReader", path);

            Assert.Equal(1, reader.RootFolder.TotalItemsCount);
            var msg = reader.ReadMessages(reader.RootFolder).Single();
            Assert.Equal("Outer", msg.Subject);
            Assert.Equal("zed@example.com", msg.BCC.Single().EmailAddress);
            Assert.Equal(BodyFormat.HTML, msg.BodyFormat);
            Assert.Contains("src=\"data:image/png;base64,iVBORw0KGgo=\"", msg.HTMLBody);

            var attached = msg.Attachments.Single();
            Assert.Equal("Inner mail" + S(13), attached.AttachLongFilename);
            var written = MimeMessage.Load(new MemoryStream(Attachment(reader, msg)));
            Assert.Equal("Inner mail", written.Subject);
            Assert.Throws<NotSupportedException>(() => reader.GetAttachmentMessage(attached));
        }

        [Fact]
        public void Mht_ResolvesContentLocationImages()
        {
            var path = Write("page.mht",
                "From: <Saved by a browser>\nSubject: Page\nMIME-Version: 1.0\nContent-Type: multipart/related; boundary=\"p\"; type=\"text/html\"\n\n" +
                "--p\nContent-Type: text/html; charset=utf-8\nContent-Location: http://site.test/index.html\n\n<html><body><img src=\"http://site.test/a.gif\"></body></html>\n" +
                "--p\nContent-Type: image/gif\nContent-Location: http://site.test/a.gif\nContent-Transfer-Encoding: base64\n\nR0lGODlhAQABAAAAACw=\n--p--\n");
            var reader = Reader("EmlReader", path);

            var msg = reader.ReadMessage(string.Empty);
            Assert.Equal("Page", msg.Subject);
            Assert.Contains("data:image/gif;base64,R0lGODlhAQABAAAAACw=", msg.HTMLBody);
            Assert.Null(msg.Attachments);
        }

        private static string OlmMail(string subject, bool read, string attachmentUrl)
        {
            Func<string, string, string> addresses = (element, who) =>
                "<" + element + "><emailAddress OPFContactEmailAddressAddress=\"" + who + "@example.com\" OPFContactEmailAddressName=\"" + who + "\" OPFContactEmailAddressType=\"0\"/></" + element + ">";
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<emails><email>" +
                   "<OPFMessageCopySubject>" + subject + "</OPFMessageCopySubject><OPFMessageCopyBody>plain " + subject + "</OPFMessageCopyBody>" +
                   "<OPFMessageCopyHTMLBody>" + (read ? S(509) : "") + "&lt;p&gt;html " + subject + "&lt;/p&gt;</OPFMessageCopyHTMLBody>" +
                   "<OPFMessageCopySentTime>2024-01-02T10:00:00</OPFMessageCopySentTime><OPFMessageCopyReceivedTime>2024-01-02T10:01:00</OPFMessageCopyReceivedTime>" +
                   "<OPFMessageGetIsRead>" + (read ? "1" : S(507)) + "</OPFMessageGetIsRead>" +
                   addresses("OPFMessageCopyFromAddresses", "alice") + addresses("OPFMessageCopyToAddresses", "bob") +
                   addresses("OPFMessageCopyCCAddresses", "carol") + addresses("OPFMessageCopyBCCAddresses", "dan") +
                   (attachmentUrl == null ? "" : "<OPFMessageCopyAttachmentList><messageAttachment OPFAttachmentURL=\"" + attachmentUrl +
                    "\" OPFAttachmentName=\"data.bin\" OPFAttachmentContentExtension=\"bin\" OPFAttachmentContentFileSize=\"2" + S(508) + "\"/></OPFMessageCopyAttachmentList>") +
                   "</email></emails>";
        }

        private string WriteOlm()
        {
            var path = Path.Combine(dir, "archive.olm");
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                Action<string, byte[]> add = (name, data) =>
                {
                    using (var s = zip.CreateEntry(name).Open()) { s.Write(data, 0, data.Length); }
                };
                add("Accounts/", new byte[0]);
                add("Accounts/Inbox/", new byte[0]);
                add("Accounts/Inbox/Archive/", new byte[0]);
                add("Accounts/Inbox old/", new byte[0]);
                var att = "Accounts/Inbox/" + S(504) + "/data.bin";
                add("Accounts/Inbox/" + S(15) + "_1.xml", Encoding.UTF8.GetBytes(OlmMail("Olm first", true, att)));
                add("Accounts/Inbox/" + S(15) + "_2.xml", Encoding.UTF8.GetBytes(OlmMail("Olm second", false, null)));
                add("Accounts/Inbox/Archive/" + S(15) + "_3.xml", Encoding.UTF8.GetBytes(OlmMail("Olm third", true, null)));
                add("Accounts/Inbox old/" + S(15) + "_4.xml", Encoding.UTF8.GetBytes(OlmMail("Olm old", true, null)));
                add(att, AttachmentBytes);
            }
            return path;
        }

        [Fact]
        public void Olm_FolderTreeMessagesRecipientsAttachmentAndMsgExport()
        {
            var reader = Reader("OlmArchiveReader", WriteOlm());

            var accounts = reader.RootFolder.SubFolders.Single();
            var inbox = accounts.SubFolders.Single(f => f.Name == "Inbox");
            var archive = inbox.SubFolders.Single();
            Assert.Equal("Inbox", inbox.Name);
            Assert.Equal("/Accounts/Inbox", inbox.Path);
            Assert.Equal(2, inbox.ItemsCount);
            Assert.Equal(4, reader.RootFolder.TotalItemsCount);
            Assert.Same(archive, reader.GetFolder("Accounts/Inbox/Archive"));

            var messages = reader.ReadMessages(inbox).OrderBy(m => m.Subject).ToList();
            Assert.Equal(new[] { "Olm first", "Olm second" }, messages.Select(m => m.Subject));
            Assert.Equal(new[] { "Olm first", "Olm old", "Olm second", "Olm third" }, reader.ReadMessages(reader.RootFolder, true).Select(m => m.Subject).OrderBy(s => s));
            // With its subfolders, not with the sibling "Inbox old".
            Assert.Equal(new[] { "Olm first", "Olm second", "Olm third" }, reader.ReadMessages(inbox, true).Select(m => m.Subject).OrderBy(s => s));
            var first = messages[0];
            Assert.Equal("bob@example.com", first.To.Single().SmtpAddress);
            Assert.Equal("carol@example.com", first.CC.Single().SmtpAddress);
            Assert.Equal("dan@example.com", first.BCC.Single().SmtpAddress);
            Assert.True(first.Read);
            Assert.False(messages[1].Read);
            // Both bodies are there: the HTML text's markers decide.
            Assert.Equal(BodyFormat.HTML, first.BodyFormat);
            Assert.Equal(BodyFormat.Plain, messages[1].BodyFormat);
            Assert.Equal(2048, first.Attachments.Single().AttachmentSize);

            var byId = reader.ReadMessage(first.EntryID);
            Assert.Equal("Olm first", byId.Subject);
            Assert.Same(inbox, byId.Folder);
            Assert.Equal(AttachmentBytes, Attachment(reader, byId));

            var msgPath = Path.Combine(dir, "saved.msg");
            reader.SaveMessage(byId, msgPath);
            using (var root = OpenMcdf.RootStorage.OpenRead(msgPath))
            {
                Assert.Equal("Olm first", Encoding.Unicode.GetString(ReadStream(root, "__substg1.0_0037001F")));
                Assert.Equal(1, PropertyValue(ReadStream(root, "__properties_version1.0"), 0x00170003)); // importance: normal
                Assert.Contains(root.EnumerateEntries(), e => e.Name.StartsWith("__attach_version1.0_"));
            }
        }

        private static byte[] ReadStream(OpenMcdf.Storage storage, string name)
        {
            using (var s = storage.OpenStream(name))
            using (var ms = new MemoryStream())
            {
                s.CopyTo(ms);
                return ms.ToArray();
            }
        }

        private static int PropertyValue(byte[] properties, uint tag)
        {
            // A top-level message's property stream: a 32-byte header, then 16-byte entries (tag,
            // flags, 8-byte value).
            for (var i = 32; i + 16 <= properties.Length; i += 16)
            {
                if (BitConverter.ToUInt32(properties, i) == tag)
                {
                    return BitConverter.ToInt32(properties, i + 8);
                }
            }
            return -1;
        }
    }
}
