/*
 * Translates a parsed MimeKit MimeMessage into the library's Message model. ConvertMessage creates
 * an empty Message and passes it to FillMessage. FillMessage copies headers, identity, subject,
 * bodies, dates, senders and recipients, then builds attachment entries from the body parts. A
 * failing attachment part is recorded on the message instead of stopping the conversion, and a
 * failed HTML walk falls back to MimeKit's own HTML body.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using App.Resources;
using MailDex.Lib.Messaging;
using MailDex.Lib.PST.Messaging;
using MailDex.Lib.Readers;
using MimeKit;
using MimeKit.Text;
using MimeKit.Tnef;

namespace Interop
{
    internal static class MimeMessageConverter
    {
        internal static Message ConvertMessage(MimeMessage mimeMessage, long tag, int size, IReader reader = null)
        {
            var message = new Message();
            FillMessage(ref message, mimeMessage, tag, size, reader);
            return message;
        }

        /// <summary>
        /// tag and size are stored as given and also formatted into EntryID with the Message-Id, so
        /// the same Message-Id at a different tag or size gives a different EntryID. Recipients and
        /// Attachments are appended to rather than replaced, so filling one message twice adds both
        /// again.
        /// </summary>
        internal static void FillMessage(ref Message message, MimeMessage mimeMessage, long tag, int size, IReader reader = null)
        {
            message.TransportMessageHeaders = string.Join(StringTable.CachedString9(), mimeMessage.Headers.Select(c => c.ToString()));
            message.EntryID = string.Format(StringTable.CachedString10(), mimeMessage.MessageId, tag, size);
            message.SetTag(tag);
            message.Size = size;
            message.Subject = mimeMessage.Subject;
            var visitor = new HtmlBodyBuilder();

            // flag records whether the visitor walked the whole message; on an exception the error
            // is kept in ParsingException and MimeKit's HtmlBody is used instead.
            var flag = false;
            try
            {
                mimeMessage.Accept(visitor);
                flag = true;
            }
            catch (Exception ex)
            {
                message.ParsingException = ex;
            }

            message.HTMLBody = flag ? visitor.a() : mimeMessage.HtmlBody;
            message.Body = mimeMessage.TextBody;
            // Date is converted to local time; a missing Received date becomes DateTime.MinValue,
            // which MsgExporter writes as no date.
            message.SubmittedTime = mimeMessage.Date.LocalDateTime;
            message.DeliveryTime = (!mimeMessage.ReceivedDate.HasValue) ? DateTime.MinValue : mimeMessage.ReceivedDate.Value.LocalDateTime;
            var stringBuilder = new StringBuilder();
            var stringBuilder2 = new StringBuilder();
            // Each From mailbox appends its name and its address, each followed by a string-table
            // separator, to two parallel builders; both results are later trimmed of whitespace
            // and commas at either end.
            foreach (MailboxAddress mailboxAddress in mimeMessage.From.Mailboxes)
            {
                stringBuilder.Append(mailboxAddress.Name);
                stringBuilder.Append(StringTable.CachedString11());
                stringBuilder2.Append(mailboxAddress.Address);
                stringBuilder2.Append(StringTable.CachedString11());
            }

            if (message.Recipients == null)
            {
                message.Recipients = new List<Recipient>();
            }

            message.Recipients.AddRange(ToRecipients(mimeMessage.To, MailDex.Lib.PST.Messaging.RecipientType.PrimaryRecipient));
            message.Recipients.AddRange(ToRecipients(mimeMessage.Cc, MailDex.Lib.PST.Messaging.RecipientType.Cc));
            message.Recipients.AddRange(ToRecipients(mimeMessage.Bcc, MailDex.Lib.PST.Messaging.RecipientType.Bcc));
            message.FromName = stringBuilder.ToString().Trim().Trim(',');
            message.FromEmailAddress = stringBuilder2.ToString().Trim().Trim(',');
            var num = 0;
            var list = new List<MimeEntity>();
            // A part counts as an attachment if MimeKit marks it as one, or if it has a
            // disposition file name and its disposition equals a string-table value.
            list.AddRange(from entity in mimeMessage.BodyParts
                where entity.IsAttachment || (entity.ContentDisposition != null &&
                                              !string.IsNullOrEmpty(entity.ContentDisposition.FileName) &&
                                              entity.ContentDisposition.Disposition == StringTable.CachedString465())
                select entity);
            // This assignment replaces all existing flags, setting Attachments exactly when at
            // least one part was selected, even if every one of them fails below.
            message.MessageFlags = list.Count() > 0 ? MailDex.Lib.PST.Messaging.MessageFlags.Attachments : 0;
            foreach (var mimeEntity in list)
            {
                string text = null;
                try
                {
                    text = mimeEntity.ContentDisposition.FileName ?? (mimeEntity as MimePart)?.FileName;
                    string text2;
                    // A name from the disposition or the part has each invalid file-name character
                    // replaced by a string-table separator. Without one, an attached message's
                    // subject made file-safe plus a string-table suffix is used, and otherwise a
                    // fixed string-table name.
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        if (mimeEntity is MessagePart && (mimeEntity as MessagePart).Message != null &&
                            !string.IsNullOrWhiteSpace((mimeEntity as MessagePart).Message.Subject))
                        {
                            text2 = string.Join(StringTable.CachedString12(), (mimeEntity as MessagePart).Message.Subject.Split(System.IO.Path.GetInvalidFileNameChars()));
                            text2 += StringTable.CachedString13();
                        }
                        else
                        {
                            text2 = StringTable.CachedString14();
                        }
                    }
                    else
                    {
                        text2 = string.Join(StringTable.CachedString12(), text.Split(System.IO.Path.GetInvalidFileNameChars()));
                    }

                    // EntryID and AttachmentIndex come from a count of successfully added entries,
                    // so a failed part leaves no gap: parts A, B (fails) and C get indexes 0 and
                    // 1. A missing disposition size becomes -1 and a missing creation date
                    // DateTime.MinValue.
                    var attachment = new MailDex.Lib.Messaging.Attachment
                    {
                        EntryID = num.ToString(),
                        AttachLongFilename = text2,
                        AttachmentSize = ((!mimeEntity.ContentDisposition.Size.HasValue)
                            ? -1
                            : ((int) mimeEntity.ContentDisposition.Size.Value)),
                        AttachExtension = Path.GetExtension(text2),
                        CreationTime = ((!mimeEntity.ContentDisposition.CreationDate.HasValue)
                            ? DateTime.MinValue
                            : mimeEntity.ContentDisposition.CreationDate.Value.UtcDateTime),
                        ContentID = mimeEntity.ContentId
                    };
                    // A part of one string-table media type whose chosen name is empty gets a
                    // fixed string-table name.
                    if (mimeEntity.ContentType.MediaType == StringTable.CachedString15() &&
                        string.IsNullOrEmpty(attachment.AttachLongFilename))
                    {
                        attachment.AttachLongFilename = StringTable.CachedString16();
                    }

                    attachment.SetParentObject(message);
                    attachment.AttachmentIndex = num;
                    attachment.AttachMethodCode = 1;
                    if (message.Attachments == null)
                    {
                        message.Attachments = new List<MailDex.Lib.Messaging.Attachment>();
                    }

                    message.Attachments.Add(attachment);
                    num++;
                }
                catch (Exception ex2)
                {
                    // The error carries the raw file name, which is null if the failure came
                    // before it was read, and the loop goes on with the next part.
                    message.AddError(new AttachmentReadException(StringTable.CachedString17(), ex2) {AttachmentFileName = text});
                }
            }
        }

        /// <summary>
        /// Each mailbox becomes one recipient with DisplayName and EmailAddress only. A group
        /// becomes a single recipient named after the group, whose EmailAddress and SmtpAddress
        /// hold every member's name and address joined with string-table separators. A member that
        /// is not a mailbox throws NotSupportedException, which FillMessage does not catch. Other
        /// address kinds are skipped.
        /// </summary>
        private static List<Recipient> ToRecipients(InternetAddressList addresses, MailDex.Lib.PST.Messaging.RecipientType recipientType)
        {
            var list = new List<Recipient>();
            foreach (var internetAddress in addresses)
            {
                if (internetAddress is MailboxAddress)
                {
                    var mailboxAddress = internetAddress as MailboxAddress;
                    list.Add(new Recipient
                    {
                        DisplayName = mailboxAddress.Name,
                        EmailAddress = mailboxAddress.Address,
                        RecipientType = recipientType
                    });
                }
                else if (internetAddress is GroupAddress)
                {
                    var recipient = new Recipient
                    {
                        DisplayName = internetAddress.Name,
                        RecipientType = recipientType
                    };
                    var stringBuilder = new System.Text.StringBuilder();
                    foreach (var internetAddress2 in (internetAddress as GroupAddress).Members)
                    {
                        if (internetAddress2 is MailboxAddress)
                        {
                            var mailboxAddress2 = internetAddress2 as MailboxAddress;
                            stringBuilder.Append(mailboxAddress2.Name + StringTable.CachedString18() + mailboxAddress2.Address + StringTable.CachedString19());
                        }
                        else
                        {
                            throw new NotSupportedException();
                        }
                    }

                    recipient.EmailAddress = (recipient.SmtpAddress = stringBuilder.ToString());
                    list.Add(recipient);
                }
            }

            return list;
        }
    }
}
