/*
 * Converts the library's Message model into an Outlook message file with MsgKit, for readers that
 * derive from this class and supply BaseReader's reading members. The path overload opens a file
 * and hands it to the stream overload. That overload builds an MsgKit Email from the sender,
 * recipients, bodies and dates. It then writes each embedded attachment into its own memory stream
 * through the reader's WriteAttachment, giving it a per-message distinct name. The memory streams
 * must stay open until Email.Save has written the output, so they are disposed only afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using App.Resources;
using MailDex.Lib.Messaging;
using MailDex.Lib.Readers;
using MsgKit;
using MsgKit.Enums;
using MsgKit.Streams;
using Attachment = MailDex.Lib.Messaging.Attachment;
using Message = MailDex.Lib.Messaging.Message;

namespace MailDex.Formats
{
    internal abstract class MsgExporter : BaseReader
    {
        protected MsgExporter(Stream stream) : base(stream)
        {
        }

        public override void SaveMessage(Message msg, string path)
        {
            // FileMode.Create truncates any existing file at path, and FileShare.None keeps other
            // handles off it while the message is written.
            using (var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                SaveMessage(msg, fileStream);
            }
        }

        public override void SaveMessage(Message msg, Stream stream)
        {
            using (var email = new Email(new Sender(msg.FromSMTPAddress, msg.FromName, AddressType.Smtp, MessageFormat.TextAndHtml, false, true), new Representing(msg.FromSMTPAddress, msg.FromName, AddressType.Smtp), msg.Subject, false, false))
            {
                // DateTime.MinValue marks an unknown time in the model (MimeMessageConverter
                // stores it when there is no Received date), so it becomes null rather than a real
                // date.
                var sentOn = msg.SubmittedTime == DateTime.MinValue ? null : new DateTime?(msg.SubmittedTime);
                var receivedOn = msg.DeliveryTime == DateTime.MinValue ? null : new DateTime?(msg.DeliveryTime);
                if (msg.Recipients != null)
                {
                    foreach (var recipient in msg.Recipients)
                    {
                        // Only To, Cc and Bcc recipients are carried over; any other recipient
                        // type is dropped without notice.
                        if (recipient.RecipientType == MailDex.Lib.PST.Messaging.RecipientType.PrimaryRecipient)
                        {
                            email.Recipients.AddTo(recipient.SmtpAddress, recipient.DisplayName, AddressType.Smtp, MapiObjectType.MAPI_MAILUSER, RecipientRowDisplayType.MessagingUser);
                        }
                        else if (recipient.RecipientType == MailDex.Lib.PST.Messaging.RecipientType.Cc)
                        {
                            email.Recipients.AddCc(recipient.SmtpAddress, recipient.DisplayName, AddressType.Smtp, MapiObjectType.MAPI_MAILUSER, RecipientRowDisplayType.MessagingUser);
                        }
                        else if (recipient.RecipientType == MailDex.Lib.PST.Messaging.RecipientType.Bcc)
                        {
                            email.Recipients.AddBcc(recipient.SmtpAddress, recipient.DisplayName, AddressType.Smtp, MapiObjectType.MAPI_MAILUSER, RecipientRowDisplayType.MessagingUser);
                        }
                    }
                }

                email.Subject = msg.Subject;
                email.BodyText = msg.Body;
                email.BodyHtml = msg.HTMLBody;
                // The source's importance (0 low, 1 normal, 2 high, numbered as MsgKit numbers
                // them) is kept; normal when the source has none.
                email.Importance = msg.Properties != null && msg.Properties.TryGetValue(MailDex.Lib.PST.LTP.Structs.PropertyID.PidTagImportance, out object importance) ? (MessageImportance)(int)importance : MessageImportance.IMPORTANCE_NORMAL;
                email.IconIndex = MessageIconIndex.ReadMail;
                email.SentOn = sentOn;
                email.ReceivedOn = receivedOn;
                // Declared outside the try so the finally block can dispose every attachment
                // stream, even when WriteAttachment or Save throws partway.
                List<MemoryStream> list = null;
                try
                {
                    if (msg.HasAttachments)
                    {
                        list = new List<MemoryStream>();
                        // Counts repeats of each SafeAttachmentFileName within this one message;
                        // AddAttachment reads and updates it.
                        Dictionary<string, int> dictionary = new Dictionary<string, int>();
                        using (List<Attachment>.Enumerator enumerator2 = msg.Attachments.GetEnumerator())
                        {
                            while (enumerator2.MoveNext())
                            {
                                var att = enumerator2.Current;
                                // Attachments marked ByRef are not embedded and do not appear in
                                // the saved file.
                                if (!att.ByRef)
                                {
                                    // The capacity is only a starting buffer size; MemoryStream
                                    // grows if the attachment turns out larger.
                                    var memoryStream = new MemoryStream(GetInitialCapacity(att));
                                    WriteAttachment(att, memoryStream);
                                    // Rewinds so MsgKit reads the attachment from its start
                                    // instead of from where WriteAttachment left the position.
                                    memoryStream.Position = 0L;
                                    AddAttachment(email, memoryStream, att, dictionary);
                                    list.Add(memoryStream);
                                }
                            }
                        }
                    }

                    email.Save(stream);
                }
                finally
                {
                    if (list != null)
                    {
                        list.ForEach(c =>
                        {
                            c.Close();
                            c.Dispose();
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Takes the declared AttachmentSize capped by the input length, or 256 when the size is
        /// unknown (-1 from MimeMessageConverter) or the input can't report a length; for example,
        /// size 5000 with a 3000-byte seekable input gives 3000.
        /// </summary>
        private int GetInitialCapacity(Attachment att)
        {
            if (att.AttachmentSize <= 0 || InputStream == null || !InputStream.CanSeek)
            {
                return 256;
            }

            return (int)Math.Min(att.AttachmentSize, InputStream.Length);
        }

        private string GetUniqueFileName(Email email, string fileName)
        {
            if (email.Attachments.Exists(a => a.FileName.ToLower().Trim() == fileName.ToLower().Trim()))
            {
                var array = fileName.Split('_', '.');
                int number;
                string arg;
                if (array.Length >= 3)
                {
                    number = int.Parse(array[1]);
                    arg = array[2];
                }
                else
                {
                    number = 1;
                    arg = array[1];
                }

                return string.Format(StringTable.CachedString473(), array[0], number, arg);
            }

            return fileName;
        }

        /// <summary>
        /// The first attachment with a given SafeAttachmentFileName keeps its name and records a
        /// count of 0. Each later one bumps the count and is named from the base name, the new
        /// count and the extension through a string-table format, so a second and third report.pdf
        /// get counts 1 and 2. Keys compare case-sensitively.
        /// </summary>
        private void AddAttachment(Email email, MemoryStream stream, Attachment attachment, Dictionary<string, int> nameCounts)
        {
            if (nameCounts.TryGetValue(attachment.SafeAttachmentFileName, out var num))
            {
                // num is a copy of the stored count, which is why the dictionary entry is
                // incremented separately below.
                num++;
                var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(attachment.SafeAttachmentFileName);
                var extension = Path.GetExtension(attachment.SafeAttachmentFileName);
                var text = string.Format(StringTable.CachedString474(), fileNameWithoutExtension, num, extension);
                email.Attachments.Add(stream, text, attachment.RenderingPosition, false, attachment.ContentID);
                nameCounts[attachment.SafeAttachmentFileName]++;
                return;
            }

            email.Attachments.Add(stream, attachment.SafeAttachmentFileName, attachment.RenderingPosition, false, attachment.ContentID);
            nameCounts.Add(attachment.SafeAttachmentFileName, 0);
        }

        private enum NameCollisionPolicy
        {
            Keep,
            Rename,
            Replace
        }
    }
}
