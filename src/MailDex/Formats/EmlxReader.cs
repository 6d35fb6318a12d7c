/*
 * Reads a one-message file laid out as a numeric first line, then the MIME message, then trailing
 * XML. ReadMessage takes the MIME range from the byte length on the first line, parses it,
 * records its offset and size on the message, then loads the
 * remaining bytes as XML. WriteAttachment reparses that recorded range and picks the attachment by
 * index from MimeKit's Attachments sequence.
 */
namespace MailDex.Formats
{
    using App.Resources;
    using Interop;
    using MailDex.Lib.Readers;
    using MimeKit;
    using MimeKit.IO;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Xml;
    using Attachment = MailDex.Lib.Messaging.Attachment;
    using Folder = MailDex.Lib.PST.Messaging.Folder;
    using Message = MailDex.Lib.Messaging.Message;

    internal class EmlxReader : EmlReader
    {
        internal EmlxReader(System.IO.Stream s) : base(s)
        {
        }

        public override void ReadMessage(Message msg)
        {
            msg = this.ReadMessage(string.Empty);
        }

        public override Message ReadMessage(string EntryID)
        {
            int num;
            long position = base.InputStream.Position;
            long length = base.InputStream.Length;
            if ((position > 0L) && base.InputStream.CanSeek)
            {
                base.InputStream.Seek(0L, SeekOrigin.Begin);
            }
            // StreamReader reads ahead in blocks, so InputStream.Position runs past the current
            // line; ActualPosition supplies the byte position the reader has really consumed.
            StreamReader reader = new StreamReader(base.InputStream);
            string text = reader.ReadLine();
            // The first line must be numeric, or long.Parse throws FormatException: it is the
            // byte length of the MIME data that follows it.
            long mimeLength = long.Parse(text.Trim());
            long pos = reader.ActualPosition();
            // The MIME data ends where that length says; the trailing XML starts there, e.g. pos
            // 10 and length 5000 give the range 10..5010.
            long i = pos + mimeLength;
            // leaveOpen is true so InputStream remains usable after parsing, since the trailing
            // bytes are read from it below.
            BoundStream stream = new BoundStream(base.InputStream, pos, i, true);
            MimeMessage mime = MimeMessage.Load(stream, new CancellationToken());
            Message msg = MimeMessageConverter.ConvertMessage(mime, pos, (int)(i - pos), this);
            msg.SetParentObject(this.RootFolder);
            // The message records the MIME range pos..i, e.g. pos 10 and i 5010 give Size 5000,
            // so saving it leaves the trailing XML out.
            msg.SetTag(pos);
            msg.Size = (int)(i - pos);
            // Everything after i is treated as the trailing XML; its length is zero when i equals
            // the stream length.
            byte[] buffer = new byte[base.InputStream.Length - i];
            base.InputStream.Seek(i, SeekOrigin.Begin);
            base.InputStream.Read(buffer, 0, buffer.Length);
            if ((buffer != null) && (buffer.Length > 0))
            {
                string input = Encoding.UTF8.GetString(buffer);
                XmlDocument document = new XmlDocument();
                // A null XmlResolver stops the loader from fetching external DTDs or entities
                // named in the document.
                document.XmlResolver = null;
                document.LoadXml(input);
                XmlNodeList childNodes = document.GetElementsByTagName(StringTable.CachedString515())[0].ChildNodes;
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                // Children are walked two at a time because num is also bumped inside the body: an
                // element whose lowercased name matches the string-table value is a key and the
                // next child is its value, e.g. with four children the pairs (0,1) and (2,3) are
                // read.
                for (num = 0; num < childNodes.Count; num++)
                {
                    XmlNode node = childNodes[num];
                    num++;
                    if (node.Name.ToLower() == StringTable.CachedString516())
                    {
                        XmlNode node2 = childNodes[num];
                        dictionary.Add(node.InnerXml, node2.InnerXml);
                    }
                }
            }
            return msg;
        }

        public override IEnumerable<Message> ReadMessages(Folder folder, bool includeSubfolders = false)
        {
            yield return this.ReadMessage(string.Empty);
        }

        public override IEnumerable<Message> ReadMessages(string folderEntryID)
        {
            return this.ReadMessages(null, false);
        }

        public override void WriteAttachment(Attachment att, Stream outStream)
        {
            Message parent = att.GetParentObject() as Message;
            using (FileStream stream = new FileStream((base.InputStream as FileStream).Name, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (BoundStream stream2 = new BoundStream(stream, parent.GetEntryKey(), parent.GetEntryKey() + parent.Size, false))
                {
                    // Here AttachmentIndex is a position in MimeKit's own Attachments sequence,
                    // not in a filtered BodyParts list as in the other readers.
                    MimeEntity entity = this.CreateParser(stream2).ParseMessage(new CancellationToken()).Attachments.ToList()[att.AttachmentIndex];
                    if (entity is MessagePart)
                    {
                        (entity as MessagePart).Message.WriteTo(outStream, new CancellationToken());
                    }
                    else
                    {
                        (entity as MimePart).Content.DecodeTo(outStream, new CancellationToken());
                    }
                    stream.Flush();
                    stream.Close();
                }
            }
        }
    }
}
