/*
 * Stands in for the Redemption COM library (a host program that needs Outlook/MAPI): RedemptionLoader and the
 * session, folder, mail, recipient and attachment objects the code calls. Nothing is sent. A mail remembers
 * the file it was opened from or imported, what the code sets on it (subject, body, recipients, attachments),
 * and Display (or SaveAs) writes that draft as text to the outbox folder: the folder named by the
 * MAILVIEWER_OUTBOX environment variable, else MailViewer.Outbox in the temp folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Redemption
{
    public static class RedemptionLoader
    {
        public static RDOSession new_RDOSession()
        {
            return new StandInSession();
        }
    }

    internal class StandInSession : RDOSession
    {
        public bool LoggedOn { get; private set; }

        public object MAPIOBJECT { get; set; }

        /// <summary>
        /// Accounts is always null here, where Redemption gives the accounts of the logged-on
        /// profile.
        /// </summary>
        public RDOAccounts Accounts => null;

        /// <summary>
        /// Only LoggedOn is set; every argument is ignored and no profile is opened, whereas
        /// Redemption's Logon opens a MAPI session.
        /// </summary>
        public void Logon(object ProfileName, object Password, object ShowDialog, object NewSession, object ParentWindowHandle, object NoMail)
        {
            LoggedOn = true;
        }

        public void Logoff()
        {
            LoggedOn = false;
        }

        /// <summary>
        /// FolderType is ignored and each call gives a new folder with no items, whereas Redemption
        /// returns the store's default folder of that type with its contents.
        /// </summary>
        public RDOFolder GetDefaultFolder(rdoDefaultFolders FolderType)
        {
            return new StandInFolder();
        }

        public RDOMail GetMessageFromMsgFile(string FileName, bool CreateNew = false)
        {
            if (!CreateNew && !File.Exists(FileName))
            {
                throw new FileNotFoundException(FileName);
            }
            return new StandInMail("Opened") { SourceFile = FileName };
        }
    }

    internal class StandInFolder : RDOFolder, RDOItems
    {
        public RDOItems Items => this;

        public RDOMail Add(object Type)
        {
            return new StandInMail("New");
        }

        public IEnumerator GetEnumerator()
        {
            yield break;
        }
    }

    internal class StandInMail : RDOMail
    {
        private readonly string kind;
        private readonly StandInMail original;
        private readonly StandInRecipients recipients = new StandInRecipients();
        private readonly StandInAttachments attachments = new StandInAttachments();

        internal StandInMail(string kind, StandInMail original = null)
        {
            this.kind = kind;
            this.original = original;
        }

        internal string SourceFile { get; set; }

        public string EntryID { get; } = Guid.NewGuid().ToString("N");
        public string Subject { get; set; }
        public string Body { get; set; }
        public int BodyFormat { get; set; }
        public string HTMLBody { get; set; }
        public string SenderEmailType { get; set; }
        public string SenderName { get; set; }
        public string RTFBody { get; set; }
        public RDOAttachments Attachments => attachments;
        public RDORecipients Recipients { get => recipients; set { } }
        public RDOAddressEntry Sender { get; set; }
        /// <summary>
        /// Store is always null here; a Redemption message returns the store that holds it.
        /// </summary>
        public RDOStore Store => null;

        public void Import(string Path, object Type)
        {
            if (!File.Exists(Path))
            {
                throw new FileNotFoundException(Path);
            }
            SourceFile = Path;
        }

        public void SaveAs(string Path, object Type)
        {
            File.WriteAllText(Path, Describe(), Encoding.UTF8);
        }

        public RDOMail Reply() => new StandInMail("Reply", this);
        public RDOMail ReplyAll() => new StandInMail("ReplyAll", this);
        public RDOMail Forward() => new StandInMail("Forward", this);

        public void Display(object Modal, object ParentWnd)
        {
            string folder = Environment.GetEnvironmentVariable("MAILVIEWER_OUTBOX");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Path.GetTempPath(), "MailViewer.Outbox");
            }
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "redemption-" + EntryID + ".txt"), Describe(), Encoding.UTF8);
        }

        private string Describe()
        {
            var text = new StringBuilder();
            text.Append("Kind: " + kind).Append("\r\n");
            text.Append("Source: " + (original != null ? original.SourceFile : SourceFile)).Append("\r\n");
            text.Append("Subject: " + Subject).Append("\r\n");
            text.Append("BodyFormat: " + BodyFormat).Append("\r\n");
            foreach (StandInRecipient r in recipients)
            {
                text.Append((r.Type == (int)rdoMailRecipientType.olCC ? "Cc: " : r.Type == (int)rdoMailRecipientType.olBCC ? "Bcc: " : "To: ") + r.Name + " <" + r.Address + ">").Append("\r\n");
            }
            foreach (StandInAttachment a in attachments)
            {
                text.Append("Attachment: " + a.DisplayName).Append("\r\n");
            }
            text.Append("\r\n");
            text.Append(BodyFormat == 2 ? HTMLBody : Body);
            return text.ToString();
        }
    }

    internal class StandInRecipient : RDORecipient
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public int Type { get; set; }
    }

    internal class StandInRecipients : RDORecipients
    {
        private readonly List<StandInRecipient> items = new List<StandInRecipient>();

        public IEnumerator GetEnumerator() => items.GetEnumerator();

        public RDORecipient AddEx(string Name, object Address, object AddressType, object Type)
        {
            var recipient = new StandInRecipient
            {
                Name = Name,
                Address = Address as string ?? Name,
                Type = Type == null || Type == System.Type.Missing ? (int)rdoMailRecipientType.olTo : Convert.ToInt32(Type),
            };
            items.Add(recipient);
            return recipient;
        }

        public void Clear() => items.Clear();
    }

    internal class StandInAttachment : RDOAttachment
    {
        public string DisplayName { get; set; }
    }

    internal class StandInAttachments : RDOAttachments
    {
        private readonly List<StandInAttachment> items = new List<StandInAttachment>();

        public IEnumerator GetEnumerator() => items.GetEnumerator();

        public RDOAttachment Add(object Source, object Type, object Position, object DisplayName)
        {
            string name = DisplayName as string;
            if (string.IsNullOrEmpty(name))
            {
                var mail = Source as StandInMail;
                name = mail != null ? (mail.Subject ?? Path.GetFileName(mail.SourceFile)) : Path.GetFileName(Source as string);
            }
            var attachment = new StandInAttachment { DisplayName = name };
            items.Add(attachment);
            return attachment;
        }
    }
}
