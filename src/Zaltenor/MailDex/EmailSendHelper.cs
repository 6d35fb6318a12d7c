/*
 * The reply helper's work: opens the mail the program shows (its source file and entry id) through the reading
 * library, drafts the reply, reply-all or forward (subject prefixed, the original sender and, for reply-all, the
 * original recipients, the original text quoted below a header block) and hands the draft to the desktop mail
 * client: through Redemption (MAPI, shown in the client), as a mailto: link, or through Simple MAPI.
 * For a forward, toAll (the edit-and-forward flag) also attaches the original mail.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using MailDex.Lib.Messaging;
using MailDex.Lib.Util;
using Redemption;
using SimpleMapi;
using Zaltenor.Mail;
using Zaltenor.MV.Actions;
using Zaltenor.SmartFormats.Converters;
using Zaltenor.Toys;

namespace Zaltenor.MailDex
{
    /// <summary>
    /// Use one instance per draft: the constructor reads the mail and fixes the subject and
    /// recipients, then one of ReplyByMAPI, ReplyByMailTo or ReplyBySimpleMAPI sends the draft out,
    /// and Close releases what ReplyByMAPI opened and deletes the temp folder that SaveOriginal and
    /// ForwardFiles filled.
    /// </summary>
    public class EmailSendHelper
    {
        /// <summary>
        /// These values are assigned to draft.BodyFormat. They match the Outlook body format
        /// numbers, 1 for plain text and 2 for HTML.
        /// </summary>
        private const int olFormatPlain = 1;
        private const int olFormatHTML = 2;

        private readonly ActionType action;
        private readonly MailFileFormat format;
        private readonly string sourcePath;
        private readonly bool toAll;
        private readonly bool usePlainTextBody;
        private readonly Message message;

        /// <summary>
        /// Each pair holds the display name as Key and the address as Value. Only the Reply branch
        /// of the constructor fills these lists, so a forward starts with no recipients at all.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> to = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, string>> cc = new List<KeyValuePair<string, string>>();
        private readonly string subject;
        /// <summary>
        /// The GUID in "N" form (32 hex digits, no hyphens) gives each instance its own folder. The
        /// folder is created only when something is first saved into it.
        /// </summary>
        private readonly string tempFolder = Path.Combine(Path.GetTempPath(), "EmailSender-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Only ReplyByMAPI sets these fields. They stay held until Close, so the displayed draft
        /// keeps its session alive.
        /// </summary>
        private RDOSession session;
        private RDOMail original;
        private RDOMail draft;

        public EmailSendHelper(ActionType action, MailFileFormat format, string sourcePath, string entryId,
                               bool toAll, bool usePlainTextBody, DefaultMailClient client)
        {
            this.action = action;
            this.format = format;
            this.sourcePath = sourcePath;
            this.toAll = toAll;
            this.usePlainTextBody = usePlainTextBody;

            // The mail is read once here, and every body and file builder below works from this
            // one object.
            message = MailReaderManager.Instance.ReadMessage(sourcePath, entryId);

            if (action == ActionType.Reply)
            {
                subject = "RE: " + message.Subject;
                // The sender's SMTP address is preferred. FromEmailAddress is used only when
                // FromSMTPAddress is null or empty, and the sender always comes first in the To
                // list.
                to.Add(new KeyValuePair<string, string>(message.FromName, string.IsNullOrEmpty(message.FromSMTPAddress) ? message.FromEmailAddress : message.FromSMTPAddress));
                // For reply-all, the original To recipients are appended after the sender and the
                // original CC recipients go to cc, each through Address.
                if (toAll && message.Recipients != null)
                {
                    to.AddRange(message.To.Select(Address));
                    cc.AddRange(message.CC.Select(Address));
                }
            }
            else
            {
                // Every action other than Reply takes this branch, so it is drafted as a forward
                // and its recipients are left for the user to fill in.
                subject = "FW: " + message.Subject;
            }
        }

        /// <summary>
        /// This applies the same fallback as for the sender: SmtpAddress when it is non-empty,
        /// otherwise EmailAddress.
        /// </summary>
        private static KeyValuePair<string, string> Address(Recipient recipient)
        {
            return new KeyValuePair<string, string>(recipient.DisplayName, string.IsNullOrEmpty(recipient.SmtpAddress) ? recipient.EmailAddress : recipient.SmtpAddress);
        }

        /// <summary>
        /// This decides two things: whether SaveOriginal writes .eml or .msg, and whether
        /// ReplyByMAPI imports the copy from RFC 822 or opens it as an .msg file.
        /// </summary>
        private bool IsMimeSource =>
            format == MailFileFormat.MBOX || format == MailFileFormat.BINMBOX || format == MailFileFormat.EML ||
            format == MailFileFormat.MHT || format == MailFileFormat.MHTML || format == MailFileFormat.EMLX;

        /// <summary>
        /// The plain Body is used when it has text, or when there is no HTML to fall back on. The
        /// HTML is converted only when Body is empty and HTMLBody is not. When both are empty the
        /// result is an empty string.
        /// </summary>
        private string OriginalText()
        {
            if (!string.IsNullOrEmpty(message.Body) || string.IsNullOrEmpty(message.HTMLBody))
            {
                return message.Body ?? string.Empty;
            }
            using (var html2Txt = new Html2Txt())
            {
                return html2Txt.Convert(message.HTMLBody);
            }
        }

        /// <summary>
        /// The block is a lazy iterator that is rebuilt on each enumeration. A null To list gives
        /// an empty "To: " line, and the Cc line appears only when there is at least one CC
        /// recipient.
        /// </summary>
        private IEnumerable<string> HeaderBlock()
        {
            yield return "-----Original Message-----";
            yield return "From: " + message.From;
            yield return "Sent: " + message.SubmittedTime;
            yield return "To: " + string.Join("; ", (message.To ?? new List<Recipient>()).Select(r => r.DisplayName));
            if (message.CC != null && message.CC.Count > 0)
            {
                yield return "Cc: " + string.Join("; ", message.CC.Select(r => r.DisplayName));
            }
            yield return "Subject: " + message.Subject;
        }

        /// <summary>The plain-text draft: an empty line to write in, the header block, the original text quoted with "> ".</summary>
        private string PlainBody()
        {
            // CRLF is turned into LF before splitting so no line keeps a stray '\r'. Example:
            // "a\r\nb" becomes "> a" and "> b". An empty original still gives one "> " line.
            var lines = OriginalText().Replace("\r\n", "\n").Split('\n').Select(line => "> " + line);
            return "\r\n\r\n" + string.Join("\r\n", HeaderBlock()) + "\r\n\r\n" + string.Join("\r\n", lines);
        }

        /// <summary>The HTML draft: the header block, then the original HTML body (or its text) in a blockquote.</summary>
        private string HtmlBody()
        {
            string quoted;
            if (!string.IsNullOrEmpty(message.HTMLBody))
            {
                quoted = message.HTMLBody;
                // The quote is cut down to the body's inner HTML. Example: "<html><body
                // class=x>Hi</body></html>" gives start 6, which moves past the next '>' to 20,
                // and end 22, so the quote is "Hi". Without both tags in order, the whole HTML is
                // quoted.
                int start = quoted.IndexOf("<body", StringComparison.OrdinalIgnoreCase);
                int end = quoted.LastIndexOf("</body>", StringComparison.OrdinalIgnoreCase);
                if (start >= 0 && end > start)
                {
                    start = quoted.IndexOf('>', start) + 1;
                    quoted = quoted.Substring(start, end - start);
                }
            }
            else
            {
                // The text is encoded before the line breaks become <br>, so characters such as
                // '<' and '&' in the original show as text instead of markup.
                quoted = WebUtility.HtmlEncode(OriginalText()).Replace("\r\n", "\n").Replace("\n", "<br>\r\n");
            }
            // The empty paragraph and the rule leave room above the quote for the user to write.
            // Each header line is encoded separately.
            return "<html><body><p>&nbsp;</p><hr>\r\n" + string.Join("<br>\r\n", HeaderBlock().Select(WebUtility.HtmlEncode)) +
                   "\r\n<blockquote>\r\n" + quoted + "\r\n</blockquote></body></html>";
        }

        /// <summary>
        /// A null or whitespace name takes the fallback, and every character that is invalid in a
        /// file name becomes '_'. The name is not shortened.
        /// </summary>
        private string SafeName(string name, string fallback)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                name = fallback;
            }
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name;
        }

        /// <summary>Saves the original mail to the temp folder, as .eml for MIME sources and .msg otherwise.</summary>
        private string SaveOriginal()
        {
            Directory.CreateDirectory(tempFolder);
            // The copy is named after the subject, so two calls on the same instance write to the
            // same path.
            string path = Path.Combine(tempFolder, SafeName(message.Subject, "message") + (IsMimeSource ? ".eml" : ".msg"));
            MailReaderManager.Instance.SaveMessage(sourcePath, message, path);
            return path;
        }

        /// <summary>The files a forward carries: the original's attachments and, when asked, the original itself.</summary>
        private List<string> ForwardFiles()
        {
            var files = new List<string>();
            if (action == ActionType.Reply)
            {
                return files;
            }
            int n = 0;
            foreach (var attachment in message.Attachments ?? new List<Attachment>())
            {
                // Each attachment gets its own numbered subfolder, so two attachments with the
                // same name cannot overwrite each other. Because n is incremented here, the first
                // unnamed attachment sits in folder "0" but is named "attachment1".
                string folder = Path.Combine(tempFolder, (n++).ToString());
                Directory.CreateDirectory(folder);
                // The name is the first non-empty of the long file name, the short file name and
                // the display name.
                string path = Path.Combine(folder, SafeName(new[] { attachment.AttachLongFilename, attachment.AttachFilename, attachment.DisplayName }.FirstOrDefault(s => !string.IsNullOrEmpty(s)), "attachment" + n));
                // An embedded mail is written as a message file, so it gets ".msg" added unless
                // its name already ends that way.
                if (attachment.AttachMethod == global::MailDex.Lib.PST.Messaging.AttachMethod.ATTACH_EMBEDDED_MSG && !path.EndsWith(".msg", StringComparison.OrdinalIgnoreCase))
                {
                    path += ".msg";
                }
                using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    MailReaderManager.Instance.WriteAttachment(sourcePath, attachment, stream);
                }
                files.Add(path);
            }
            // For a forward, toAll also attaches a saved copy of the original to the Simple MAPI
            // message.
            if (toAll)
            {
                files.Add(SaveOriginal());
            }
            return files;
        }

        /// <summary>
        /// Through Redemption: the original is opened from a saved copy (an .msg, or imported into a new Drafts item
        /// from MIME), Reply/ReplyAll/Forward builds the draft, which gets the subject, recipients and body drafted
        /// here (and the original as an embedded item when asked) and is shown in the mail client.
        /// </summary>
        public void ReplyByMAPI()
        {
            // The session logs on with default arguments only when it is not already logged on.
            session = RedemptionLoader.new_RDOSession();
            if (!session.LoggedOn)
            {
                session.Logon(Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            }

            string copy = SaveOriginal();
            if (IsMimeSource)
            {
                // A MIME copy cannot be opened as an .msg file, so it is imported into a new item
                // created in the Drafts folder.
                original = session.GetDefaultFolder(rdoDefaultFolders.olFolderDrafts).Items.Add(rdoItemType.olMailItem);
                original.Import(copy, rdoSaveAsType.olRFC822);
            }
            else
            {
                original = session.GetMessageFromMsgFile(copy, false);
            }

            if (action == ActionType.Reply)
            {
                draft = toAll ? original.ReplyAll() : original.Reply();
            }
            else
            {
                draft = original.Forward();
            }

            draft.Subject = subject;
            // The recipients that Reply or ReplyAll put on the draft are cleared and replaced with
            // the lists built in the constructor, which leaves a forward with none.
            draft.Recipients.Clear();
            foreach (var address in to)
            {
                draft.Recipients.AddEx(address.Key, address.Value, "SMTP", rdoMailRecipientType.olTo);
            }
            foreach (var address in cc)
            {
                draft.Recipients.AddEx(address.Key, address.Value, "SMTP", rdoMailRecipientType.olCC);
            }
            if (usePlainTextBody)
            {
                draft.BodyFormat = olFormatPlain;
                draft.Body = PlainBody();
            }
            else
            {
                draft.BodyFormat = olFormatHTML;
                draft.HTMLBody = HtmlBody();
            }
            // The opened original is attached as an embedded item only for a forward with toAll
            // set, and it is named after the subject.
            if (action != ActionType.Reply && toAll)
            {
                draft.Attachments.Add(original, rdoAttachmentType.olEmbeddedItem, Type.Missing, message.Subject);
            }
            draft.Display(true, Type.Missing);
        }

        /// <summary>
        /// As a mailto: link (recipients, cc, subject and the plain-text body; a link carries no attachments), handed
        /// to the system's opener (xdg-open on Linux).
        /// </summary>
        public void ReplyByMailTo()
        {
            // Only the addresses go into the link, each escaped and joined with ";". The display
            // names are dropped, and a forward gives "mailto:?subject=…".
            var link = new StringBuilder("mailto:");
            link.Append(string.Join(";", to.Select(a => Uri.EscapeDataString(a.Value))));
            var fields = new List<string>();
            if (cc.Count > 0)
            {
                fields.Add("cc=" + string.Join(";", cc.Select(a => Uri.EscapeDataString(a.Value))));
            }
            fields.Add("subject=" + Uri.EscapeDataString(subject));
            // The body is always the plain-text draft, whatever usePlainTextBody says.
            fields.Add("body=" + Uri.EscapeDataString(PlainBody()));
            link.Append("?").Append(string.Join("&", fields));

            // On Unix and macOS the quoted link is passed to xdg-open and this thread waits for it
            // to exit. Elsewhere the link is opened through the shell.
            if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
            {
                using (var opener = Process.Start(new ProcessStartInfo("xdg-open", "\"" + link + "\"") { UseShellExecute = false }))
                {
                    opener.WaitForExit();
                }
            }
            else
            {
                Process.Start(new ProcessStartInfo(link.ToString()) { UseShellExecute = true });
            }
        }

        /// <summary>Through Simple MAPI: MAPISendMail with the client's compose dialog.</summary>
        public void ReplyBySimpleMAPI()
        {
            // Addresses carry the "SMTP:" prefix. The files come from ForwardFiles, which is empty
            // for a reply, and Position -1 leaves where each attachment goes to the client.
            var mapiMessage = new MapiMessage
            {
                Subject = subject,
                NoteText = PlainBody(),
                Recips = to.Select(a => new MapiRecipDesc { RecipClass = MAPI32.MAPI_TO, Name = a.Key, Address = "SMTP:" + a.Value })
                           .Concat(cc.Select(a => new MapiRecipDesc { RecipClass = MAPI32.MAPI_CC, Name = a.Key, Address = "SMTP:" + a.Value }))
                           .ToArray(),
                Files = ForwardFiles().Select(f => new MapiFileDesc { PathName = f, FileName = Path.GetFileName(f), Position = -1 }).ToArray(),
            };
            // MAPI_LOGON_UI and MAPI_DIALOG let the client ask for a logon and show its compose
            // window. A result of 0 (success) or MAPI_USER_ABORT (the user cancelled) is not
            // thrown.
            int error = MAPI32.MAPISendMail(IntPtr.Zero, IntPtr.Zero, mapiMessage, MAPI32.MAPI_LOGON_UI | MAPI32.MAPI_DIALOG, 0);
            if (error > MAPI32.MAPI_USER_ABORT)
            {
                throw new WarningException("MAPISendMail failed with error " + error);
            }
        }

        /// <summary>Releases the Redemption objects, logs off and removes the temp copies.</summary>
        public void Close()
        {
            // The draft is released before the original, and both fields are nulled so that a
            // second Close finds nothing to release.
            foreach (object o in new object[] { draft, original })
            {
                if (o != null && Marshal.IsComObject(o))
                {
                    Marshal.ReleaseComObject(o);
                }
            }
            draft = null;
            original = null;
            if (session != null)
            {
                if (session.LoggedOn)
                {
                    session.Logoff();
                }
                if (Marshal.IsComObject(session))
                {
                    Marshal.ReleaseComObject(session);
                }
                session = null;
            }
            // An IOException, such as a file still held open, is ignored and leaves the folder
            // behind. Other exceptions, such as an access error, propagate to the caller.
            try
            {
                if (Directory.Exists(tempFolder))
                {
                    Directory.Delete(tempFolder, true);
                }
            }
            catch (IOException)
            {
            }
        }
    }
}
