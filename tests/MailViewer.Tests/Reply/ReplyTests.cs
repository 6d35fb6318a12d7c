using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MailDex.Lib.Util;
using Xunit;
using Zaltenor.Mail;
using Zaltenor.MailDex;
using Zaltenor.MV.Actions;
using MailViewer.Tests.Reading;

namespace MailViewer.Tests.Reply
{
    /// <summary>
    /// The reply helper run with the arguments the program's Reply/Forward action builds, behind the
    /// reader licence check: the test opens the MBOX reader past the check and puts it in the reader pool, then
    /// parses and dispatches as the helper's RealMain does. The stand-ins record what they were asked to show or send.
    /// </summary>
    public class ReplyTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder under the
        /// temp path.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "reply-" + Guid.NewGuid().ToString("N"));
        private readonly string mbox;
        private readonly string entryId;

        public ReplyTests()
        {
            Directory.CreateDirectory(dir);
            mbox = Path.Combine(dir, "mails.mbox");
            // Two To addresses, one Cc, a two-line plain-text part and a data.bin attachment part:
            // these give the reply-all recipients, the quoted "Line one"/"Line two" and the
            // forwarded attachment names asserted below.
            string mail = "From: Alice Sender <alice@example.com>\nTo: Bob <bob@example.com>, Carol <carol@example.com>\nCc: Dave <dave@example.com>\n" +
                          "Subject: Quarterly figures\nDate: Mon, 01 Jan 2024 11:00:00 +0000\nMessage-ID: <q@example.com>\nMIME-Version: 1.0\n" +
                          "Content-Type: multipart/mixed; boundary=\"b1\"\n\n--b1\nContent-Type: text/plain; charset=utf-8\n\nLine one\nLine two\n" +
                          "--b1\nContent-Type: application/octet-stream; name=\"data.bin\"\nContent-Disposition: attachment; filename=\"data.bin\"\n" +
                          "Content-Transfer-Encoding: base64\n\nAAECAw==\n--b1--\n";
            // A different message comes first, each one after its own From_ separator line, so the
            // constructor has to pick the wanted message by subject.
            string text = "From alice@example.com Mon Jan  1 10:00:00 2024\nFrom: Zed <zed@example.com>\nTo: Bob <bob@example.com>\nSubject: Other\n\nOther body\n\n" +
                          "From alice@example.com Mon Jan  1 11:00:00 2024\n" + mail;
            // Line endings become CRLF, and UTF8Encoding(false) writes no byte order mark, so the
            // file starts directly with the first From_ line.
            File.WriteAllText(mbox, text.Replace("\n", "\r\n"), new UTF8Encoding(false));

            var reader = ReaderSetup.Open("MboxReader", mbox);
            // Single throws if no message, or more than one, has this subject.
            entryId = reader.ReadMessages(reader.RootFolder).Single(m => m.Subject == "Quarterly figures").EntryID;
            // The reader goes into the process-wide pool; the MSG and PST cases below queue their
            // own readers the same way before calling Run.
            MailReaderManager.Instance.PooledReaders.Enqueue(new ReaderWithUsage(reader));
        }

        public void Dispose()
        {
            // Environment variables are process-wide, so the outbox setting is cleared for the
            // tests that follow.
            Environment.SetEnvironmentVariable("MAILVIEWER_OUTBOX", null);
            // A failed delete of the temp folder is ignored so Dispose never throws.
            try { Directory.Delete(dir, true); } catch { }
        }

        /// <summary>Runs the helper with the caller's arguments; returns what the stand-in recorded (header lines, body).</summary>
        private KeyValuePair<string[], string> Run(string client, string action, string toAll, string plainText, string format = "MBOX", string source = null, string id = null)
        {
            // A new outbox for each call means the Single read after the run sees only this call's
            // record.
            string outbox = Path.Combine(dir, "outbox-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MAILVIEWER_OUTBOX", outbox);
            // Order is client, action, format, source, id, toAll, plainText, caller; source and id
            // fall back to the fixture's MBOX file and entry only when passed as null.
            string[] args = { client, action, format, source ?? mbox, id ?? entryId, toAll, plainText, "MailViewer" };

            // What RealMain does with the arguments (it then kills its process, which a test can't let it do).
            var defaultMailClient = (DefaultMailClient)Enum.Parse(typeof(DefaultMailClient), args[0]);
            // Enum.Parse throws on an unknown name, and Convert.ToBoolean reads the "True"/"False"
            // strings the tests pass.
            var helper = new EmailSendHelper((ActionType)Enum.Parse(typeof(ActionType), args[1]), (MailFileFormat)Enum.Parse(typeof(MailFileFormat), args[2]),
                                             args[3], args[4], Convert.ToBoolean(args[5]), Convert.ToBoolean(args[6]), defaultMailClient);
            try
            {
                // MAPI and MailTo have their own paths; any other client name (Other, Thunderbird
                // and OL below) goes through simple MAPI.
                if (defaultMailClient == DefaultMailClient.MAPI) helper.ReplyByMAPI();
                else if (defaultMailClient == DefaultMailClient.MailTo) helper.ReplyByMailTo();
                else helper.ReplyBySimpleMAPI();
            }
            finally
            {
                // The helper is closed even when the reply call throws.
                helper.Close();
            }

            string record = File.ReadAllText(Directory.GetFiles(outbox).Single());
            // The first blank line divides header from body, e.g. "Kind: Reply\r\nTo:
            // A\r\n\r\nbody" gives the header lines ["Kind: Reply", "To: A"] and the body "body".
            int split = record.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            if (split < 0)
            {
                // A record with no blank line, such as the saved mailto link, comes back as one
                // trimmed header line and an empty body.
                return new KeyValuePair<string[], string>(new[] { record.Trim() }, string.Empty);
            }
            return new KeyValuePair<string[], string>(record.Substring(0, split).Split(new[] { "\r\n" }, StringSplitOptions.None), record.Substring(split + 4));
        }

        private static string[] Lines(KeyValuePair<string[], string> record, string field)
        {
            // The prefix includes ": ", so asking for "To" matches only "To: " lines; each value
            // is what follows the prefix, in record order, so repeated fields give several
            // entries.
            return record.Key.Where(l => l.StartsWith(field + ": ")).Select(l => l.Substring(field.Length + 2)).ToArray();
        }

        [Fact]
        public void Mapi_ReplyReplyAllAndForwardAreShownThroughRedemption()
        {
            // toAll False and plainText True: a plain reply to the sender only, body format 1,
            // original quoted with "> ".
            var reply = Run("MAPI", "Reply", "False", "True");
            Assert.Equal(new[] { "Reply" }, Lines(reply, "Kind"));
            Assert.Equal(new[] { "RE: Quarterly figures" }, Lines(reply, "Subject"));
            Assert.Equal(new[] { "Alice Sender <alice@example.com>" }, Lines(reply, "To"));
            Assert.Equal(new[] { "1" }, Lines(reply, "BodyFormat"));
            Assert.EndsWith(".eml", Lines(reply, "Source").Single());
            Assert.Contains("-----Original Message-----\r\nFrom: Alice Sender", reply.Value);
            Assert.Contains("> Line one\r\n> Line two", reply.Value);

            // toAll True and plainText False: the sender plus both To addresses, Dave kept as Cc,
            // body format 2, and the quote set in an HTML blockquote.
            var replyAll = Run("MAPI", "Reply", "True", "False");
            Assert.Equal(new[] { "ReplyAll" }, Lines(replyAll, "Kind"));
            Assert.Equal(new[] { "Alice Sender <alice@example.com>", "Bob <bob@example.com>", "Carol <carol@example.com>" }, Lines(replyAll, "To"));
            Assert.Equal(new[] { "Dave <dave@example.com>" }, Lines(replyAll, "Cc"));
            Assert.Equal(new[] { "2" }, Lines(replyAll, "BodyFormat"));
            Assert.Matches("<blockquote>\\s*Line one<br/?>\\s*Line two", replyAll.Value);

            // A forward has no recipients and carries the original mail as an attachment named by
            // its subject.
            var forward = Run("MAPI", "EditAndForward", "True", "True");
            Assert.Equal(new[] { "Forward" }, Lines(forward, "Kind"));
            Assert.Equal(new[] { "FW: Quarterly figures" }, Lines(forward, "Subject"));
            Assert.Empty(Lines(forward, "To"));
            Assert.Equal(new[] { "Quarterly figures" }, Lines(forward, "Attachment"));

            // An MSG source is opened from its saved .msg copy instead of being imported.
            string msg = Path.Combine(dir, "mail.msg");
            // MsgKit writes a .msg file with the same sender and subject and a single To
            // recipient.
            using (var email = new MsgKit.Email(new MsgKit.Sender("alice@example.com", "Alice Sender"), new MsgKit.Representing("alice@example.com", "Alice Sender"), "Quarterly figures"))
            {
                email.Recipients.AddTo("bob@example.com", "Bob");
                email.BodyText = "Line one";
                email.Save(msg);
            }
            MailReaderManager.Instance.PooledReaders.Enqueue(new ReaderWithUsage(ReaderSetup.Open("MsgReader", msg)));
            // The id is an empty string rather than null, since null would make Run fall back to
            // the MBOX entry ID.
            var fromMsg = Run("MAPI", "Reply", "False", "True", "MSG", msg, string.Empty);
            Assert.EndsWith(".msg", Lines(fromMsg, "Source").Single());
            Assert.Equal(new[] { "Alice Sender <alice@example.com>" }, Lines(fromMsg, "To"));
            Assert.Contains("> Line one", fromMsg.Value);
        }

        [Fact]
        public void MailTo_LinkGoesToTheSystemOpener()
        {
            // A stand-in opener first in PATH records the link it is handed.
            string bin = Path.Combine(dir, "bin");
            Directory.CreateDirectory(bin);
            string opener = Path.Combine(bin, "xdg-open");
            // The script creates the outbox and writes its first argument there without a trailing
            // newline, so Run finds no blank line and returns the whole link as one header line.
            File.WriteAllText(opener, "#!/bin/sh\nmkdir -p \"$MAILVIEWER_OUTBOX\"\nprintf '%s' \"$1\" > \"$MAILVIEWER_OUTBOX/mailto.txt\"\n");
            // chmod has to finish before the helper can run the script.
            System.Diagnostics.Process.Start("chmod", "+x \"" + opener + "\"").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Prepending the folder makes this opener be found before any xdg-open already on
            // PATH.
            Environment.SetEnvironmentVariable("PATH", bin + Path.PathSeparator + path);
            try
            {
                string reply = Run("MailTo", "Reply", "False", "True").Key.Single();
                // The raw link keeps the address percent-encoded ("@" as %40); the checks after it
                // unescape first.
                Assert.StartsWith("mailto:alice%40example.com?subject=", reply);
                string text = Uri.UnescapeDataString(reply);
                Assert.Contains("subject=RE: Quarterly figures&body=", text);
                Assert.Contains("> Line one\r\n> Line two", text);

                // Reply-all joins the addresses with ';' and sends the Cc address in a cc
                // parameter.
                string replyAll = Uri.UnescapeDataString(Run("MailTo", "Reply", "True", "True").Key.Single());
                Assert.StartsWith("mailto:alice@example.com;bob@example.com;carol@example.com?cc=dave@example.com&subject=RE: ", replyAll);

                string forward = Uri.UnescapeDataString(Run("MailTo", "EditAndForward", "True", "True").Key.Single());
                // A forward has no address, so the link starts straight with the query.
                Assert.StartsWith("mailto:?subject=FW: Quarterly figures&body=", forward);
            }
            finally
            {
                // PATH is restored even when an assertion fails.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void SimpleMapi_TakesTheCallersClientValuesAndForwardsWithAttachments()
        {
            // "Other" is not MAPI or MailTo, so simple MAPI is used; its recipients carry an
            // "SMTP:" address prefix and the record shows Flags 9.
            var reply = Run("Other", "Reply", "False", "False");
            Assert.Equal(new[] { "RE: Quarterly figures" }, Lines(reply, "Subject"));
            Assert.Equal(new[] { "Alice Sender <SMTP:alice@example.com>" }, Lines(reply, "To"));
            Assert.Equal(new[] { "9" }, Lines(reply, "Flags"));
            Assert.Contains("> Line one\r\n> Line two", reply.Value);

            // Reply-all through a different client name gives the same three To recipients and the
            // one Cc.
            var replyAll = Run("Thunderbird", "Reply", "True", "False");
            Assert.Equal(3, Lines(replyAll, "To").Length);
            Assert.Equal(new[] { "Dave <SMTP:dave@example.com>" }, Lines(replyAll, "Cc"));

            // The forward lists the mail's own attachment and the original message saved as
            // "Quarterly figures.eml".
            var forward = Run("OL", "EditAndForward", "True", "False");
            Assert.Equal(new[] { "FW: Quarterly figures" }, Lines(forward, "Subject"));
            Assert.Empty(Lines(forward, "To"));
            Assert.Equal(new[] { "data.bin", "Quarterly figures.eml" }, Lines(forward, "Attachment"));

            // From a PST, a message attached to the mail is forwarded as the .msg it is written as.
            string pst = Path.Combine(dir, "archive.pst");
            File.WriteAllBytes(pst, Pst.PstReaderTests.BuildPst(true));
            var pstReader = Pst.PstReaderTests.OpenPst(pst, true);
            MailReaderManager.Instance.PooledReaders.Enqueue(new ReaderWithUsage(pstReader));
            // Licence info is set only for the PST run and reset in the finally block, so later
            // tests in the process start without it.
            MailDex.Lib.License.LicenseManager.LicenseInfo = new MailDex.Lib.License.LicenseInfo("ANY-KEY");
            try
            {
                // The first message in the PST's Inbox is the one forwarded.
                string id = pstReader.ReadMessages(pstReader.GetFolder("Inbox")).First().EntryID;
                // The PST forward names the embedded message with a .msg extension, next to
                // data.bin.
                Assert.Equal(new[] { "data.bin", "Forwarded note.msg" }, Lines(Run("OL", "EditAndForward", "False", "False", "PST", pst, id), "Attachment"));
            }
            finally
            {
                MailDex.Lib.License.LicenseManager.LicenseInfo = null;
            }
        }
    }
}
