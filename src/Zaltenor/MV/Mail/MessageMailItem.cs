/*
 * Adapts a MailDex message to the IMailItem interface. Body, body type and plain text are derived
 * from the message's BodyFormat. Properties are flattened into MailProperty rows, with recipients
 * and attachments linked to parent rows. Saving goes either through a file copy or through
 * MailReaderManager.Instance. EML export builds a MimeKit message unless the source is already
 * MBOX, MHT or EML. Equality rests on the text of ToString, which combines the packed header, the
 * body and the attachment count.
 */
using Zaltenor.Mail;
using Zaltenor.Mail.Classes;
using Zaltenor.Toys;
using HtmlAgilityPack;
using log4net;
using MailDex.Lib.PST.LTP.Structs;
using MailDex.Lib.PST.Messaging;
using MailDex.Lib.Util;
using MarkupConverter;
using MimeKit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;

namespace Zaltenor.MV.Mail
{
    public class MessageMailItem : Zaltenor.Mail.IMailItem, IDisposable
    {
        #region Fields
        private MailHeader _header;
        private global::MailDex.Lib.Messaging.Message _msg;
        /// <summary>
        /// Cache for BodyAsPlainText, filled on first read.
        /// </summary>
        private string _bodyAsPlainText;
        #endregion

        #region Constructors
        /// <summary>
        /// The message is taken from the header's Tag; a Tag of any other type leaves _msg null.
        /// </summary>
        public MessageMailItem(MailHeader header)
        {
            _header = header;
            _msg = header.Tag as global::MailDex.Lib.Messaging.Message;
        }

        /// <summary>
        /// The header is built by MessageToMailHeader.Wrap, so filePath's extension must name a
        /// MailFileFormat member.
        /// </summary>
        public MessageMailItem(global::MailDex.Lib.Messaging.Message msg, string filePath)
        {
            _header = MessageToMailHeader.Wrap(msg, filePath);
            _msg = msg;
        }
        #endregion

        #region IMailItem
        public int AttachmentCount
        {
            get
            {
                return this._msg.Attachments != null ? this._msg.Attachments.Count : 0;
            }
            // Assignments are ignored; the count always comes from the message's attachment list,
            // with a missing list counting as zero.
            set
            {
                
            }
        }

        /// <summary>
        /// Returns the body in its own format: plain text, the full HTML document, or the RTF
        /// source. Unspecified formats fall back to HTMLBody, in line with BodyType reporting HTML
        /// for them.
        /// </summary>
        public string Body
        {
            get {
                if (_msg.BodyFormat == BodyFormat.Text)
                {
                    return _msg.Body;
                }
                else if (_msg.BodyFormat == BodyFormat.HTML)
                {
                    return _msg.HTMLBodyDocument;
                }
                else if (_msg.BodyFormat == BodyFormat.RTF)
                {
                    return _msg.RtfBody;
                }
                else
                {
                    return _msg.HTMLBody;
                }
            }
        }


        public string BodyAsPlainText
        {
            get
            {
                // Converted once and kept for later reads.
                if (_bodyAsPlainText == null)
                {
                    _bodyAsPlainText = MessageBodyToPlainText(_msg);
                }
                return _bodyAsPlainText;
            }
        }

        private static string MessageBodyToPlainText(global::MailDex.Lib.Messaging.Message msg)
        {
            // An unspecified format counts as HTML only when an HTML document exists. Otherwise it
            // falls through to the plain Body, with null becoming an empty string.
            if (msg.BodyFormat == BodyFormat.HTML ||
                    (msg.BodyFormat == BodyFormat.Unspecified && !string.IsNullOrEmpty(msg.HTMLBodyDocument)))
            {
                HtmlToTxtConverter converter = new HtmlToTxtConverter();
                return converter.Convert(msg.HTMLBodyDocument);
            }
            else if (msg.BodyFormat == BodyFormat.RTF)
            {
                return RTFToTextConverter.Convert(msg.RtfBody);
            }
            else
            {
                return msg.Body ?? string.Empty;

            }
        }

        /// <summary>
        /// Maps BodyFormat one to one, except that any other format is reported as HTML, so
        /// FormatMessage handles it as an HTML body.
        /// </summary>
        public BodyType BodyType
        {
            get
            {
                if (_msg.BodyFormat == BodyFormat.Text)
                {
                    return BodyType.Text;
                }
                else if (_msg.BodyFormat == BodyFormat.HTML)
                {
                    return BodyType.HTML;
                }
                else if (_msg.BodyFormat == BodyFormat.RTF)
                {
                    return BodyType.RTF;
                }
                else
                {
                    return BodyType.HTML;
                }
            }
        }

        public MailHeader Header
        {
            get
            {
                return _header;
            }
            set
            {
                _header = value;
            }
        }

        public object ItemObject
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Returns null rather than an empty array when the message has no top-level properties,
        /// even if named properties, recipients or attachments exist. Null-valued entries are
        /// skipped. Rows come in this order: message properties, named properties, then recipients
        /// and attachments.
        /// </summary>
        public Zaltenor.Mail.MailProperty[] Properties
        {
            get {
                if (_msg.Properties == null || _msg.Properties.Count <= 0)
                {
                    return null;
                }

                List<Zaltenor.Mail.MailProperty> properties = new List<Zaltenor.Mail.MailProperty>();

                foreach (var key in _msg.Properties.Keys)
                {
                    var value = _msg.Properties[key];

                    if (value == null)
                    {
                        continue;
                    }

                    // Top-level rows use the numeric key as both tag and id, with ParentId 0.
                    Zaltenor.Mail.MailProperty newProp = new Zaltenor.Mail.MailProperty()
                    {
                        MAPITag = (int)key,
                        ParentId = 0,
                        Name = key.ToString(),
                        Id = (int)key,
                        Value = getValuesAsStr(value)
                    };

                    properties.Add(newProp);
                }

                if (_msg.NamedProperties != null)
                {
                    foreach (var key in _msg.NamedProperties.Keys)
                    {
                        var prop = _msg.NamedProperties[key];

                        // Named properties hold their tag in Item1 and their value in Item2. The
                        // row name is the dictionary key rather than the tag's name.
                        Zaltenor.Mail.MailProperty newProp = new Zaltenor.Mail.MailProperty()
                        {
                            MAPITag = (int)prop.Item1,
                            ParentId = 0,
                            Name = key,
                            Id = (int)prop.Item1,
                            Value = getValuesAsStr(prop.Item2)
                        };

                        properties.Add(newProp);
                    }
                }

                if (_msg.Recipients != null)
                {
                    // Recipients already holds the CC and BCC entries, so it is listed alone and
                    // each recipient gets its own parent id.
                    processChildProperties(_msg.Recipients, 0x0C000000, "Recipient", ref properties);
                }

                if (_msg.Attachments != null)
                {
                    processChildProperties(_msg.Attachments, 0x36E00000, "Attachment", ref properties);
                }

                return properties.ToArray();
            }
        }

        /// <summary>
        /// Adds one parent row per child object, then that child's non-null properties with
        /// ParentId pointing at it. The parent id is mapiTag plus the child's position among
        /// children that have properties. For attachments, the third such child gets 0x36E00000 + 2
        /// = 0x36E00002. Children with null Properties are skipped without using up an index.
        /// </summary>
        private void processChildProperties(System.Collections.Generic.IEnumerable<MessagingObject> childCollection,
            int mapiTag, string name, ref List<Zaltenor.Mail.MailProperty> mailProperties)
        {
            if (childCollection == null)
                return;

            int propIndex = 0;

            foreach (var mp in childCollection)
            {
                if (mp.Properties == null)
                {
                    continue;
                }

                Zaltenor.Mail.MailProperty mprop = new Zaltenor.Mail.MailProperty
                {
                    MAPITag = mapiTag,
                    Name = name,
                    ParentId = 0,
                    Id = mapiTag + propIndex,
                    Value = null
                };

                mailProperties.Add(mprop);

                foreach (var key in mp.Properties.Keys)
                {
                    var value = mp.Properties[key];
                    if (value == null)
                    {
                        continue;
                    }

                    Zaltenor.Mail.MailProperty newProp = new Zaltenor.Mail.MailProperty()
                    {
                        MAPITag = (int)key,
                        ParentId = mapiTag + propIndex,
                        Name = key.ToString(),
                        Id = (int)key,
                        Value = getValuesAsStr(value)
                    };

                    mailProperties.Add(newProp);
                }
                propIndex++;
            }
        }

        /// <summary>
        /// DateTime arrays are joined with ", ". Byte arrays become uppercase hex with no
        /// separators, so {0x0A, 0xFF} gives "0AFF". Any other value uses its ToString.
        /// </summary>
        private string getValuesAsStr(object value)
        {
            if (value == null)
            {
                return null;
            }

            if (value != null && value is DateTime[])
            {
                return string.Join(", ", (DateTime[])value);
            }
            else if (value.GetType() == typeof(byte[]))
            {
                return BitConverter.ToString(value as byte[]).Replace("-", string.Empty);
            }
            {
                return value.ToString();
            }
        }

        public string TransportHeader
        {
            get { return _msg.TransportMessageHeaders; }
        }

        public bool IsUnread
        {
            get { return !_msg.Read; }
        }

        /// <summary>
        /// A shallow copy that shares the same header and message objects, and the cached plain
        /// text as it stood when cloned.
        /// </summary>
        public object Clone()
        {
            return (MessageMailItem)this.MemberwiseClone();
        }

        /// <summary>
        /// When the extensions match (case-insensitively) and the source holds this message alone,
        /// the whole source file is copied over the target. Otherwise MailReaderManager writes this
        /// message into the target, so a message of an archive (PST, OST, OLM, MBOX) saved under the
        /// archive's own extension does not receive the other messages.
        /// </summary>
        public void CopyTo(string path)
        {
            string srcExt = Path.GetExtension(_header.SourcePath).ToLower().Trim();
            string destExt = Path.GetExtension(path).ToLower().Trim();

            if (srcExt == destExt && !Zaltenor.Mail.Helper.IsMailContainer(_header.SourcePath))
            {
                File.Copy(_header.SourcePath, path, true);
            }
            else
            {
                MailReaderManager.Instance.SaveMessage(_header.SourcePath, _msg, path);
            }
        }

        public void Dispose()
        {

        }

        /// <summary>
        /// A null body is treated as empty. HTMLHelper processes it and also receives the target
        /// path, and File.Create replaces any existing file.
        /// </summary>
        public void ExportBodyHTML(string path)
        {
            string html = this.Body ?? string.Empty;
            
            html = HTMLHelper.GetBodyFromattedHTML(this, html, path);

            //save fully extracted document
            using (var fileStream = File.Create(path))
            {
                StreamWriter writer = new StreamWriter(fileStream);
                writer.Write(html);
                writer.Flush();
                writer.Close();
            }            
        }

        /// <summary>
        /// Indexes into the message's attachment list are zero-based; an index outside the list
        /// throws.
        /// </summary>
        public string GetAttachmentCID(int index)
        {
            return _msg.Attachments[index].ContentID;
        }

        public string GetAttachmentFileName(int index)
        {
            return _msg.Attachments[index].SafeAttachmentFileName;
        }

        public string GetAttachmentName(int index)
        {
            return _msg.Attachments[index].DisplayName ?? string.Empty;
        }

        /// <summary>
        /// By-value attachments are reported as data, OLE as OLE, and embedded MAPI objects as
        /// messages; every other attach method is reported as Embedded.
        /// </summary>
        public AttachmentType GetAttachmentType(int index)
        {
            if (_msg.Attachments[index].AttachMethod == AttachMethod.AttachByValue)
            {
                return AttachmentType.Data;
            }
            else if (_msg.Attachments[index].AttachMethod == AttachMethod.OLE)
            {
                return AttachmentType.OLE;
            }
            else if (_msg.Attachments[index].AttachMethod == AttachMethod.EmbeddedMAPIObject)
            {
                return AttachmentType.Message;
            }
            else
            {
                return AttachmentType.Embedded;
            }
        }

        public string GetFileName()
        {
            return _header.Filename;
        }

        public void Save(string path)
        {
            CopyTo(path);
        }

        /// <summary>
        /// The Ask variants always throw NotSupportedException.
        /// </summary>
        public bool SaveAskIfExists(string path)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The target is created or truncated before the reader writes the attachment bytes into
        /// it, and the stream is closed even if writing throws.
        /// </summary>
        public void SaveAttachment(int index, string path)
        {
            using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                MailReaderManager.Instance.WriteAttachment(_header.SourcePath, _msg.Attachments[index], fs);
            }
        }

        public bool SaveAttachmentAskIfExists(int index, string path)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only HTML and RTF bodies are written, and RTF is written as raw RTF source. For a
        /// plain-text body, no file is created.
        /// </summary>
        public void SaveBody(string path)
        {
            if (BodyType == BodyType.HTML)
            {
                ExportBodyHTML(path);
            }
            else if (BodyType == BodyType.RTF)
            {
                saveBody(path, this.Body);
            }
        }

        private void saveBody(string path, string body)
        {
            using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                StreamWriter sw = new StreamWriter(fs);
                sw.Write(body);
                sw.Flush();
                sw.Close();
            }
        }

        public bool SaveBodyAskIfExists(string path)
        {
            throw new NotSupportedException();
        }

        public void SaveToEML(string path)
        {
            // These formats go through CopyTo, which copies the file unchanged only when the
            // target's extension matches the source's. All other formats are rebuilt as a new
            // MimeMessage.
            if (_header.SourceFormat == MailFileFormat.MBOX ||
                    _header.SourceFormat == MailFileFormat.MHT || _header.SourceFormat == MailFileFormat.EML)
            {
                CopyTo(path);
            }
            else
            {
                var mimeMsg = ToMimeMessage();
                mimeMsg.WriteTo(path);
            }
        }

        private MimeMessage ToMimeMessage()
        {
            MimeMessage mimeMsg = null;

            mimeMsg = new MimeMessage();

            mimeMsg.Subject = _msg.Subject ?? string.Empty;
            // A submit or delivery time of DateTime.MinValue counts as missing: no date is set
            // and no Received header is added.
            if (_msg.SubmittedTime != DateTime.MinValue)
                mimeMsg.Date = _msg.SubmittedTime;
            if (_msg.DeliveryTime != DateTime.MinValue)
                mimeMsg.Headers.Add(HeaderId.Received, "; " + MimeKit.Utils.DateUtils.FormatDate(_msg.DeliveryTime));

            // Non-SMTP senders use the stored SMTP address, while SMTP senders use the stored
            // address. A null address becomes empty, and spaces become underscores, so "a b" turns
            // into "a_b".
            if (_msg.FromEmailAddressType != "SMTP")
            {
                string address = _msg.FromSMTPAddress;
                if (address == null) address = string.Empty;

                mimeMsg.From.Add(new MailboxAddress(_msg.FromName, address.Replace(' ', '_')));
            }
            else
            {
                string address = _msg.FromEmailAddress;
                if (address == null) address = string.Empty;

                mimeMsg.From.Add(new MailboxAddress(_msg.FromName, address.Replace(' ', '_')));
            }

            // Only the combined Recipients list is read; addRecipientsToMIMEMsg sorts its entries
            // into To, Cc and Bcc.
            if (_msg.Recipients != null && _msg.Recipients.Count > 0)
            {
                addRecipientsToMIMEMsg(mimeMsg, _msg.Recipients);
            }

            var bodyBuilder = new BodyBuilder();

            // Both the text and HTML bodies are handed to the builder, which yields an alternative
            // part when both are present.
            bodyBuilder.TextBody = _msg.Body;
            bodyBuilder.HtmlBody = _msg.HTMLBody;

            if (_msg.HasAttachments)
            {
                var attachmentContainer = new Multipart("mixed");
                // The body part comes first in the multipart/mixed container.
                attachmentContainer.Add(bodyBuilder.ToMessageBody());

                foreach (var att in _msg.Attachments)
                {
                    try
                    {
                        // Embedded messages and OLE objects are left out. Other attachments are
                        // read fully into memory, and the stream is rewound so MimeKit reads it
                        // from the start.
                        if (att.AttachMethod != AttachMethod.EmbeddedMAPIObject &&
                            att.AttachMethod != AttachMethod.OLE)
                        {
                            System.IO.MemoryStream ms = new MemoryStream();
                            MailReaderManager.Instance.WriteAttachment(this._header.SourcePath, att, ms);
                            ms.Flush();
                            ms.Position = 0;

                            // The MIME type comes from the extension of the safe file name, while
                            // the name written into the part comes from the long file name.
                            MimePart attachmentData = new MimePart(MimeMapping.GetMimeMapping(att.SafeAttachmentFileName))
                            {
                                Content = new MimeContent(ms, ContentEncoding.Default),
                                ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
                                ContentTransferEncoding = ContentEncoding.Base64,
                                FileName = Path.GetFileName(att.AttachLongFilename)
                            };

                            attachmentContainer.Add(attachmentData);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing attachment is logged and rethrown, so the whole export fails
                        // instead of silently leaving that attachment out.
                        Log4.Error("Unable to process attachment.", ex);
                        throw;
                    }
                }

                mimeMsg.Body = attachmentContainer;
            }
            else
            {
                mimeMsg.Body = bodyBuilder.ToMessageBody();
            }

            return mimeMsg;
        }

        private void addRecipientsToMIMEMsg(MimeMessage target, List<global::MailDex.Lib.Messaging.Recipient> rcpts)
        {
            foreach (global::MailDex.Lib.Messaging.Recipient r in rcpts)
            {
                // SMTP recipients use EmailAddress. Other types use SmtpAddress, falling back to
                // EmailAddress when that is null.
                string address = r.AddressType == "SMTP" ? r.EmailAddress : r.SmtpAddress ?? r.EmailAddress;
                if (address == null) address = string.Empty;

                MailboxAddress ia = null;
                try
                {
                    // If MimeKit rejects the address, the recipient is kept with its display name
                    // and an empty address, or skipped entirely when it has no display name.
                    ia = new MailboxAddress(r.DisplayName, address);
                }
                catch
                {
                    if (string.IsNullOrEmpty(r.DisplayName))
                        continue;
                    else
                        ia = new MailboxAddress(r.DisplayName, string.Empty);
                }

                // Recipient types other than To, Cc and Bcc are not added.
                if (r.RecipientType == global::MailDex.Lib.PST.Messaging.RecipientType.mapiTo)
                {
                    target.To.Add(ia);
                }
                else if (r.RecipientType == global::MailDex.Lib.PST.Messaging.RecipientType.mapiCc)
                {
                    target.Cc.Add(ia);
                }
                else if (r.RecipientType == global::MailDex.Lib.PST.Messaging.RecipientType.mapiBcc)
                {
                    target.Bcc.Add(ia);
                }
            }
        }
        #endregion 

        #region object overrides
        /// <summary>
        /// Two items are equal when they are the same instance or when their ToString hashes match,
        /// so each comparison builds the full text, body included, of both items.
        /// </summary>
        public override bool Equals(object obj)
        {
            MessageMailItem other = obj as MessageMailItem;
            if(other == null)
            {
                return false;
            }
            if(Object.ReferenceEquals(this, other))
            {
                return true;
            }
            return other.GetHashCode() == this.GetHashCode();
        }

        /// <summary>
        /// Null cases are settled by reference first: two nulls compare equal, and a null against
        /// an item compares unequal. Only after that does the operator delegate to Equals.
        /// </summary>
        public static bool operator ==(MessageMailItem item1, MessageMailItem item2)
        {
            if (object.ReferenceEquals(item1, item2))
            {
                return true;
            }
            if (object.ReferenceEquals(item1, null))
            {
                return false;
            }
            if (object.ReferenceEquals(item2, null))
            {
                return false;
            }
            return item2.Equals(item1);
        }

        public static bool operator !=(MessageMailItem item1, MessageMailItem item2)
        {
            return !(item2 == item1);
        }

        /// <summary>
        /// GetHashCode and Equals depend on this exact concatenation of header, body and attachment
        /// count.
        /// </summary>
        public override string ToString()
        {
            return this.Header.PackHeaderToString() + this.Body + this.AttachmentCount.ToString();
        }

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }
        #endregion

        #region Static Members
        /// <summary>
        /// Logger shared by all instances; it records attachment failures during EML export.
        /// </summary>
        public static ILog Log4 = LogManager.GetLogger(typeof(MessageMailItem));
        #endregion
    }
}
