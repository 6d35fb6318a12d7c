/*
 * Presents a parsed Message through the IMailItem interface, paired with a MailHeader. That header
 * is either the one whose Tag holds the message or one built by wrapping the message with its file
 * path. Body queries map the message's BodyFormat to the item's body kinds, with HTML as the
 * fallback. Saving copies the source file when the file extensions match and otherwise asks
 * MailReaderManager to convert it. EML export builds a MimeKit message for source formats other
 * than EML, MHTML and MBOX. Equality and hashing rest on one string built from the packed header,
 * the body and the attachment count.
 */
using System;
using Zaltenor.Mail;
using Zaltenor.Toys;
using System.IO;
using Zaltenor.Mail.Filtering;
using Zaltenor.Mail.Grouping;
using System.Collections.Generic;
using EmailParser;
using MailDex.Lib.Messaging;
using MailDex.Lib.PST;
using log4net;
using MailDex.Lib.PST.LTP.Structs;
using MailDex.Lib.Util;
using Zaltenor.Encoding;



namespace Zaltenor.MV.Mail
{
	public class MessageMailItem : IMailItem
	{
		MailHeader mailheader;
        Message parsedmessage;

		public MessageMailItem(MailHeader header)
		{
			mailheader = header;
			// The header's Tag must hold a Message. The `as` cast yields null otherwise, and
			// almost every member reads parsedmessage.
			this.parsedmessage = header.Tag as Message;
		}
        public MessageMailItem(Message msg, string filePath)
        {
            mailheader = MessageToMailHeader.Wrap(msg, filePath);
            this.parsedmessage = msg;

        }

        #region IMailItem Members

		public int AttachmentCount
		{
			get
			{
				// A null attachment list counts as zero attachments.
				if (parsedmessage.Attachments != null)
				{
					return parsedmessage.Attachments.Count;
				}
				return 0;
			}

			set
			{
			}
		}

		public string Body
		{
			get
			{
                // PlainText returns Body, Html returns HTMLBodyDocument and Rtf returns RtfBody.
                // Any other format, such as NotInit, falls back to HTMLBody.
                if (parsedmessage.BodyFormat == BodyFormat.PlainText)
                    return parsedmessage.Body;

                if (parsedmessage.BodyFormat == BodyFormat.Html)
                    return parsedmessage.HTMLBodyDocument;

                if( parsedmessage.BodyFormat == BodyFormat.Rtf)
                    return parsedmessage.RtfBody;

                return parsedmessage.HTMLBody;

			}
		}

        string _bodyAsPlainText = null;
        public string BodyAsPlainText
        {
            get
            {
                // The text is converted on first read and cached. Later changes to the message are
                // not reflected in it.
                if(_bodyAsPlainText == null)
                {
                    _bodyAsPlainText = ConvertBodyToPlainText(parsedmessage);
                }
                return _bodyAsPlainText;
            }
        }

        static string ConvertBodyToPlainText(Message msg)
        {
            // An Html body, or a NotInit format with a non-empty HTML document, goes through the
            // HTML-to-text converter, and an Rtf body goes through the RTF converter. Anything
            // else uses Body, with null turned into an empty string.
            if( msg.BodyFormat == BodyFormat.Html 
                || (msg.BodyFormat == BodyFormat.NotInit && !string.IsNullOrEmpty(msg.HTMLBodyDocument ) ))
                return new Zaltenor.SmartFormats.Converters.Html2Txt().Convert(msg.HTMLBodyDocument);

            if( msg.BodyFormat == BodyFormat.Rtf )
                return MarkupConverter.RTFToTextConverter.Convert( msg.RtfBody);
            
            return  msg.Body ?? string.Empty;
        }

		public BodyType BodyType
		{
			get
			{
                // Unlisted formats, NotInit included, are reported as Html, which matches the
                // fallback used by Body.
                switch (parsedmessage.BodyFormat)
                {
                    case BodyFormat.PlainText:
                        return BodyType.Text;
                    case BodyFormat.Html:
                        return BodyType.Html;
                    case BodyFormat.Rtf:
                        return BodyType.Rtf;
                }

                return BodyType.Html;
			}
		}

		public MailHeader Header
		{
			get
			{
				return mailheader;
			}
			set
			{
                mailheader = value;
			}
		}

		/// <summary>
		/// Shouldn't be used
		/// </summary>
        public object ItemObject
        {
			get
			{
				throw new NotImplementedException();
			}
		}

        public MailProperty[] Properties
        {
            get
            {
                // Returns null, not an empty array, when there are no properties. Entries with a
                // null value are skipped. Each name is the PropertyID's ToString, and each Id is
                // the key cast to int.
                if (((MessagingObject)parsedmessage).Properties == null || ((MessagingObject)parsedmessage).Properties.Count <= 0)
                    return null;

                List<MailProperty> list = new List<MailProperty>();
                foreach (PropertyID key in ((MessagingObject)parsedmessage).Properties.Keys)
                {
                    object pr = ((MessagingObject)parsedmessage).Properties[key];
                    if (pr != null)
                    {
                        MailProperty mp = new MailProperty();
                        mp.Name = key.ToString();
                        mp.Id = (int)key;
                        mp.Value = pr.ToString();
                        list.Add(mp);
                    }
                }

                return list.ToArray();
            }
        }

		public string TransportHeader
		{
			get
			{
                return parsedmessage.TransportMessageHeaders;
            }
		}

        public bool IsUnread
        {
            get
            {
                return !parsedmessage.Read;
            }
        }

        public object Clone()
        {
            // MemberwiseClone is shallow: the clone shares the same header, the same message and
            // the cached plain-text body.
            return this.MemberwiseClone();
            
        }
       



		public void CopyTo(string path)
		{
            // Extensions are compared after lower-casing and trimming. A source "a.MSG" and a
            // target "b.msg" match, so the file is copied with overwrite. A target "b.eml" goes
            // through SaveMessage to convert.
            string sourceextn = Path.GetExtension(this.Header.SourcePath).ToLower().Trim();
            string saveas = Path.GetExtension(path).ToLower().Trim();

            if (sourceextn == saveas)
            {
                File.Copy(Header.SourcePath, path, true);
            }
            else
            {
                MailReaderManager.Instance.SaveMessage(this.Header.SourcePath, this.parsedmessage, path);
            }

            return;
			
		}

		public void Dispose()
		{
		}

		public void ExportBodyHTML(string path)
		{
			string body = Body ?? string.Empty;

            // File.Create overwrites any existing file, and the HTML is written as UTF-8.
            string HTML = HTMLHelper.GetBodyFromattedHTML(this, body, path, null);
		
            using (FileStream fs = File.Create(path))
            {
                StreamWriter wr = new StreamWriter(fs, System.Text.Encoding.UTF8);
                wr.Write(HTML);
                wr.Flush();
                wr.Close();
            }
        }

		public string GetAttachmentCID(int index)
		{
            return parsedmessage.Attachments[index].ContentID;
 		}

		public string GetAttachmentFileName(int index)
		{
            return parsedmessage.Attachments[index].SafeAttachmentFileName;
		}

		public string GetAttachmentName(int index)
		{
            return parsedmessage.Attachments[index].DisplayName ?? string.Empty;
		}

		public AttachmentType GetAttachmentType(int index)
		{
            // Any attach method other than the three listed maps to ByReference.
            switch (parsedmessage.Attachments[index].AttachMethod)
            {
                
                case AttachMethod.ByValue:
                    return AttachmentType.ByValue;

                case AttachMethod.ByReferenceOnly:
                    return AttachmentType.ByReferenceOnly;

                case AttachMethod.EmbeddedMessage:
                    return AttachmentType.EmbeddedMessage;

            }
            return AttachmentType.ByReference;
		}

		public string GetFileName()
		{
            return Header.Filename;
		}

		public void Save(string path)
		{
			CopyTo(path);
		}

		public bool SaveAskIfExists(string path)
		{
			throw new NotImplementedException();
		}

		public void SaveAttachment(int index, string path)
		{
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                // FileMode.Create creates or truncates the target. The attachment bytes are
                // written by MailReaderManager, using the source file path.
                MailReaderManager.Instance.WriteAttachment(Header.SourcePath, this.parsedmessage.Attachments[index], fs);
            }
		}

		public bool SaveAttachmentAskIfExists(int index, string path)
		{
			throw new NotImplementedException();
		}

		public void SaveBody(string path)
		{
			// Html bodies are wrapped into formatted HTML by ExportBodyHTML. Rtf bodies are
			// written as their raw RTF text.
			if (BodyType == BodyType.Html)
			{
				ExportBodyHTML(path);
			}
			else if (BodyType == BodyType.Rtf)
			{
				SaveTextBody(path, Body);
			}
		}

        void SaveTextBody(string path, string body)
        {
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
            {
				// A StreamWriter made without an encoding writes UTF-8 without a byte-order mark.
				StreamWriter sw = new StreamWriter(fs);
				sw.Write(body);
				sw.Flush();
				sw.Close();
			}

        }

		public bool SaveBodyAskIfExists(string path)
		{
			throw new NotImplementedException();
		}

		public void SaveToEML(string path)
		{
            // These formats go through CopyTo, which copies the file directly only when the target
            // extension matches the source. Otherwise CopyTo converts through SaveMessage.
            if (this.Header.SourceFormat == MailFileFormat.EML
                    || this.Header.SourceFormat == MailFileFormat.MHTML
                    || this.Header.SourceFormat == MailFileFormat.MBOX)
            {
                this.CopyTo(path);
                
                return;
            }

            MimeKit.MimeMessage mime = GetMimeMessage( );
            
            mime.WriteTo(path);

		}

        MimeKit.MimeMessage GetMimeMessage()
        {

            MimeKit.MimeMessage mime = null;
            mime = new MimeKit.MimeMessage();
            mime.Subject = parsedmessage.Subject ?? string.Empty;
            // As with ReceivedDate, DateTime.MinValue leaves the date unset.
            if (parsedmessage.SubmittedTime != DateTime.MinValue)
                mime.Date = parsedmessage.SubmittedTime;
            mime.ReceivedDate = parsedmessage.DeliveryTime == DateTime.MinValue ? (DateTimeOffset?)null : (DateTimeOffset)parsedmessage.DeliveryTime;

            string FromEmail;

            // Exchange senders use FromEmailAddress and all others use the SMTP address. Null
            // becomes empty, and spaces become underscores, so "a b@host" is written as
            // "a_b@host".
            if (parsedmessage.FromEmailAddressType == Constants.Exchange)
                FromEmail = parsedmessage.FromEmailAddress;
            else
                FromEmail = parsedmessage.FromSMTPAddress;

            if (FromEmail == null)
                FromEmail = string.Empty;

            mime.From.Add(new MimeKit.MailboxAddress(parsedmessage.FromName, FromEmail.Replace(' ', '_')));
            
            if (parsedmessage.Recipients != null && parsedmessage.Recipients.Count > 0)
                AddRecipientList(mime, parsedmessage.Recipients);

            MimeKit.BodyBuilder builder = new MimeKit.BodyBuilder();

            builder.TextBody = parsedmessage.Body;
            builder.HtmlBody = parsedmessage.HTMLBody;

            if (parsedmessage.HasAttachments)
            {

                MimeKit.Multipart multipart = new MimeKit.Multipart("mixed");
                // The text/HTML body part is added before the attachments in the mixed multipart.
                multipart.Add(builder.ToMessageBody());
                foreach (Attachment attachment in parsedmessage.Attachments)
                {
                    // Reference-only attachments are left out. Each other attachment is read fully
                    // into memory and rewound to position 0, so MimeContent reads it from the
                    // start. Its MIME type is looked up from its file name, and it is sent
                    // base64-encoded under its long file name.
                    if (attachment.AttachMethod != AttachMethod.ByReferenceOnly)
                    {
                        MemoryStream memory = new MemoryStream();
                        MailReaderManager.Instance.WriteAttachment(Header.SourcePath, attachment, memory);
                        memory.Flush();
                        memory.Position = 0;

                        MimeKit.MimePart attch = new MimeKit.MimePart(System.Web.MimeMapping.GetMimeMapping(attachment.SafeAttachmentFileName))
                        {
                            Content = new MimeKit.MimeContent(memory, MimeKit.ContentEncoding.Default)

                        };
                        attch.ContentDisposition = new MimeKit.ContentDisposition("attachment");
                        attch.ContentTransferEncoding = MimeKit.ContentEncoding.Base64;
                        attch.FileName = Path.GetFileName(attachment.AttachLongFilename);

                        multipart.Add(attch);

                    }
                }




                mime.Body = multipart;
            }
            else
            {
                mime.Body = builder.ToMessageBody();
            }
            
            
            return mime;        
        }
        private void AddRecipientList(MimeKit.MimeMessage mime, List<MailDex.Lib.Messaging.Recipient> rls)
        {
            foreach (Recipient recipient in rls)
            {
                string email;

                // Exchange recipients use EmailAddress; other recipients prefer SmtpAddress and
                // fall back to EmailAddress.
                if (recipient.AddressType == Constants.Exchange)
                    email = recipient.EmailAddress;
                else email = recipient.SmtpAddress ?? recipient.EmailAddress;

                if (email == null)
                    email = string.Empty;

                MimeKit.MailboxAddress address = null;
                // When MailboxAddress rejects the address, the recipient is kept with its display
                // name and an empty address. It is dropped when it has no display name.
                try
                {

                    address = new MimeKit.MailboxAddress(recipient.DisplayName, email);
                }
                catch (Exception)
                {
                    if( string.IsNullOrEmpty( recipient.DisplayName))
                        continue;
                    
                    address = new MimeKit.MailboxAddress(recipient.DisplayName, string.Empty);
                }
                
                // Recipients of any type other than To, Cc or Bcc are not added.
                if (recipient.RecipientType == RecipientType.To)
                {
                    mime.To.Add(address);
                
                }
                else if (recipient.RecipientType == RecipientType.Cc)
                {
                    mime.Cc.Add(address);
                }
                else if (recipient.RecipientType == RecipientType.Bcc )
                {
                    mime.Bcc.Add(address);
                }
                
            }
            
           
        }

		public override bool Equals(object obj)
		{
            MessageMailItem item = obj as MessageMailItem;

			if (item == null)
				return false;

			// shortcut
			if ((object)this == (object)item)
				return true;

			// Apart from reference identity, equality compares hash codes, which come from
			// ToString. Two items with the same packed header, body and attachment count are
			// therefore equal.
			return item.GetHashCode() == this.GetHashCode ();
		}

        public static bool operator==(MessageMailItem item1, MessageMailItem item2)
		{
			// shortcut
			if (object.ReferenceEquals (item1, item2))
				return true;

            if ((object)item1 == null)
				return false;

			if ((object)item2 == null)
				return false;

			return item2.Equals (item1);
		}

        public static bool operator!=(MessageMailItem item1, MessageMailItem item2)
		{
			// Defined through == so that the two operators always agree.
			return !(item2 == item1);
		}

		public override string ToString()
		{
			// Joins the packed header, the body text and the attachment count into one string,
			// which feeds GetHashCode and so Equals.
			return this.Header.PackHeaderToString() + this.Body + this.AttachmentCount;
		}

		public override int GetHashCode()
		{
			return this.ToString().GetHashCode();
		}

		public static ILog Log4 = LogManager.GetLogger(typeof(MessageMailItem));

        #endregion
    }


}
