/*
 * Reads a stream that holds exactly one MIME message and exposes it as a one-folder, one-message
 * source. ReadMessage rewinds and parses the whole stream, then attaches the result to a fixed
 * folder, and both ReadMessages overloads just yield that one message. WriteAttachment reopens the
 * file by name, reparses the message's byte range and streams out one attachment, so the input
 * must be a FileStream.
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
    using System.Threading;
    using Attachment = MailDex.Lib.Messaging.Attachment;
    using Folder = MailDex.Lib.PST.Messaging.Folder;
    using Message = MailDex.Lib.Messaging.Message;

    internal class EmlReader : MboxReader
    {
        /// <summary>
        /// Fixed folder whose ItemsCount is 1, since every listing yields exactly one message;
        /// RootFolder returns it in place of the base class's folder.
        /// </summary>
        private Folder messageFolder = new Folder { Name = StringTable.CachedString475(), EntryID = StringTable.CachedString476(), Path = StringTable.CachedString462(), ItemsCount = 1 };

        public override Folder RootFolder
        {
            get
            {
                return this.messageFolder;
            }
        }

        internal EmlReader(System.IO.Stream s) : base(s)
        {
        }

        public override void ReadMessage(Message msg)
        {
            msg = ReadMessage(string.Empty);
        }

        public override Message ReadMessage(string EntryID)
        {
            long position = this.InputStream.Position;
            // An empty stream cannot hold a message, so this throws before MimeKit tries to parse.
            if (this.InputStream.Length <= 0L)
            {
                throw new InvalidOperationException(StringTable.CachedString502());
            }
            // Rewinds only when something has already read from a seekable stream, so a repeated
            // ReadMessage parses from the start again.
            if ((position > 0L) && this.InputStream.CanSeek)
            {
                this.InputStream.Seek(0L, SeekOrigin.Begin);
            }
            MimeMessage mime = MimeMessage.Load(this.InputStream, new CancellationToken());
            // The whole stream is one message, so it is recorded at offset 0 with the stream's
            // full length as its size.
            Message msg = MimeMessageConverter.ConvertMessage(mime, 0L, (int)this.InputStream.Length, this);
            msg.SetParentObject(this.messageFolder);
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
            // A separate read-only handle leaves InputStream's position untouched; InputStream
            // must be a FileStream so its Name can be reopened.
            using (FileStream stream = new FileStream((this.InputStream as FileStream).Name, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (BoundStream stream2 = new BoundStream(stream, parent.GetEntryKey(), parent.GetEntryKey() + parent.Size, false))
                {
                    MimeParser parser = this.CreateParser(stream2);
                    MimeMessage mimeMessage = parser.ParseMessage(new CancellationToken());
                    List<MimeEntity> list = new List<MimeEntity>();
                    // AttachmentIndex is a position in this filtered list: parts MimeKit flags as
                    // attachments, plus named parts whose disposition equals the string-table
                    // value, in BodyParts order.
                    list.AddRange(from c in mimeMessage.BodyParts
                                  where c.IsAttachment || (((c.ContentDisposition != null) && !string.IsNullOrEmpty(c.ContentDisposition.FileName)) && (c.ContentDisposition.Disposition == StringTable.CachedString465()))
                                  select c);
                    MimeEntity entity = list[att.AttachmentIndex];
                    // Attached messages are written whole, headers included, while other parts are
                    // decoded out of their transfer encoding, so base64 content comes out as the
                    // raw bytes.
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
