/*
 * Converts a MailDex message into the MailHeader used for listing, keeping the message itself in
 * Tag so MessageMailItem and the formatter can reach it later. The source format comes from
 * filePath's extension. For example, "C:\a.pst" gives ".pst", which is trimmed and upper-cased to
 * "PST". Enum.Parse must find that name in MailFileFormat, or it throws ArgumentException.
 */
using Zaltenor.Mail;
using Zaltenor.MV.Mail;
using MailDex.Lib.Messaging;
using MailDex.Lib.PST.Messaging;
using System;

namespace Zaltenor.MV.Mail
{
    public static class MessageToMailHeader
    {
        public static MailHeader Wrap(global::MailDex.Lib.Messaging.Message msg, string filePath)
        {
            // From is null only when both the sender name and the SMTP address are empty;
            // otherwise it is typed SMTP even if one part is missing. msg.Folder is read
            // unconditionally, so the message must have a folder.
            MailHeader header = new MailHeader
            {
        EntryId = msg.EntryID,
                Subject = msg.Subject,
                SubmitTime = msg.SubmittedTime,
                HasAttachments = msg.HasAttachments,
                From = (string.IsNullOrEmpty(msg.FromName) && string.IsNullOrEmpty(msg.FromSMTPAddress)) ? null : 
                new MailAddress(msg.FromName, msg.FromSMTPAddress, Zaltenor.Mail.MailAddressType.SMTP),
                DeliveryTime = msg.DeliveryTime,
                SourceFormat = (Zaltenor.Mail.MailFileFormat)Enum.Parse(typeof(Zaltenor.Mail.MailFileFormat), System.IO.Path.GetExtension(filePath).Trim(new char[]{'.'}).ToUpper()),
                SourcePath = filePath,
                Size = msg.Size,
                SizeKB = msg.SizeKB,
                Tag = msg,
                InternalPath = msg.Folder.Path
            };

            // Each list is filled only when it has entries; otherwise To, CC and BCC keep whatever
            // MailHeader starts them with. Exchange ("EX") recipients use their SMTP address and
            // are typed EX, while all other types use EmailAddress and are typed SMTP.
            if (msg.To != null && msg.To.Count > 0)
            {
                MailAddresses mailAddresses = new MailAddresses();
                foreach (global::MailDex.Lib.Messaging.Recipient r in msg.To)
                {
                    mailAddresses.Add(new MailAddress(
                        r.DisplayName,
                        r.AddressType == "EX" ? r.SmtpAddress : r.EmailAddress,
                        r.AddressType == "EX" ? Zaltenor.Mail.MailAddressType.EX : Zaltenor.Mail.MailAddressType.SMTP
                        ));
                }
                header.To = mailAddresses;
            }

            if (msg.CC != null && msg.CC.Count > 0)
            {
                MailAddresses mailAddresses = new MailAddresses();
                foreach (global::MailDex.Lib.Messaging.Recipient r in msg.CC)
                {
                    mailAddresses.Add(new MailAddress(
                        r.DisplayName,
                        r.AddressType == "EX" ? r.SmtpAddress : r.EmailAddress,
                        r.AddressType == "EX" ? Zaltenor.Mail.MailAddressType.EX : Zaltenor.Mail.MailAddressType.SMTP
                        ));
                }
                header.CC = mailAddresses;
            }

            if (msg.BCC != null && msg.BCC.Count > 0)
            {
                MailAddresses mailAddresses = new MailAddresses();
                foreach (global::MailDex.Lib.Messaging.Recipient r in msg.BCC)
                {
                    mailAddresses.Add(new MailAddress(
                        r.DisplayName,
                        r.AddressType == "EX" ? r.SmtpAddress : r.EmailAddress,
                        r.AddressType == "EX" ? Zaltenor.Mail.MailAddressType.EX : Zaltenor.Mail.MailAddressType.SMTP
                        ));
                }
                header.BCC = mailAddresses;
            }

            return header;
        }
    }
}
