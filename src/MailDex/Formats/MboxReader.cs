/*
 * Lists and reads the messages of an mbox archive, where many messages sit back to back in one
 * stream. ReadMessages walks the stream once with an mbox-mode parser whose begin and end events
 * store each message's byte offset and size on the message being built, shared through the
 * currentMessage field. ReadMessage, SaveMessage and WriteAttachment later reopen the file by
 * name, cut out that byte range with a BoundStream and parse it as one plain message. They
 * therefore depend on the offsets recorded during listing and on InputStream being a FileStream.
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

    internal class MboxReader : BaseReader
    {
        /// <summary>
        /// The only folder: GetFolder returns it for any path and every message read is parented to
        /// it.
        /// </summary>
        private Folder rootFolder;
        /// <summary>
        /// Message currently being parsed; the offset event handlers write into it, so only one
        /// ReadMessages enumeration can run at a time on an instance.
        /// </summary>
        private Message currentMessage;

        public override Folder RootFolder
        {
            get
            {
                return this.rootFolder;
            }
        }

        internal MboxReader(Stream s) : base(s)
        {
            this.InitializeRootFolder();
        }

        private void InitializeRootFolder()
        {
            this.rootFolder = new Folder();
            this.rootFolder.Name = StringTable.CachedString475();
            this.rootFolder.EntryID = StringTable.CachedString476();
            this.rootFolder.Path = StringTable.CachedString462();
            this.rootFolder.ItemsCount = -1;
        }

        private MimeParser CreateMboxParser(bool trackOffsets)
        {
            // Always restarts at byte 0, so the stream must be seekable and each listing covers
            // the whole archive.
            this.InputStream.Position = 0L;
            // With persistent set to true, MimeKit keeps parsed content as references into the
            // input stream instead of copying it, so the stream must stay open while those parts
            // are read.
            MimeParser parser = new MimeParser(this.InputStream, MimeFormat.Mbox, true);
            if (trackOffsets)
            {
                parser.MimeMessageBegin += new EventHandler<MimeMessageBeginEventArgs>(this.OnMessageBegin);
                parser.MimeMessageEnd += new EventHandler<MimeMessageEndEventArgs>(this.OnMessageEnd);
            }
            return parser;
        }

        protected MimeParser CreateParser(BoundStream bs)
        {
            // Default format parses the bounded range as one message, not as an mbox archive.
            MimeParser parser = new MimeParser(bs, MimeFormat.Default, true);
            return parser;
        }

        private void OnMessageEnd(object sender, MimeMessageEndEventArgs e)
        {
            this.currentMessage.SetTag(e.BeginOffset);
            // Offsets are absolute in the archive, e.g. begin 2048 and end 5120 give Size 3072,
            // the range that ReadMessage and WriteAttachment later reopen.
            this.currentMessage.Size = (int)(e.EndOffset - e.BeginOffset);
        }

        private void OnMessageBegin(object sender, MimeMessageBeginEventArgs e)
        {
            this.currentMessage.SetTag(e.BeginOffset);
        }

        public override Folder GetFolder(string folderPath)
        {
            return this.RootFolder;
        }

        public override IEnumerable<Message> ReadMessages(string folderEntryID)
        {
            return this.ReadMessages(null, true);
        }

        public override void ReadMessage(Message msg)
        {
            msg = this.ReadMessage(msg.EntryID);
        }

        public override Message ReadMessage(string EntryID)
        {
            // EntryID is split on '|' with the start offset in field 1 and the byte size in field
            // 2, e.g. fields 2048 and 3072 bound the read to bytes 2048 through 5120; fewer than
            // three fields or non-numeric ones make this throw.
            string[] strArray = EntryID.Split('|');
            long position = long.Parse(strArray[1]);
            int size = int.Parse(strArray[2]);
            // Its own read-only handle keeps this random access from moving InputStream, which a
            // running ReadMessages enumeration may be using.
            using (FileStream stream = new FileStream((this.InputStream as FileStream).Name, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (BoundStream stream2 = new BoundStream(stream, position, position + size, false))
                {
                    MimeParser parser = this.CreateParser(stream2);
                    Message msg = MimeMessageConverter.ConvertMessage(parser.ParseMessage(new CancellationToken()), position, size, this);
                    msg.SetParentObject(this.rootFolder);
                    stream.Flush();
                    stream.Close();
                    return msg;
                }
            }
        }

        public override IEnumerable<Message> ReadMessages(Folder folder, bool includeSubFolders)
        {
            MimeParser parser = this.CreateMboxParser(true);
            while (!parser.IsEndOfStream)
            {
                // A fresh Message must exist before parsing, because ParseMessage raises the begin
                // and end events that store this message's offset and size on it.
                this.currentMessage = new Message();
                MimeMessage mimeMessage = parser.ParseMessage(new CancellationToken());
                // The key and size passed here are read after parsing, when the event handlers
                // have already stored this message's offset and size.
                MimeMessageConverter.FillMessage(ref this.currentMessage, mimeMessage, this.currentMessage.GetEntryKey(), this.currentMessage.Size, this);
                this.currentMessage.SetParentObject(this.rootFolder);
                // Lazy: each message is parsed only as the caller advances, and the parser keeps
                // its place in the stream between yields.
                yield return this.currentMessage;
            }
        }

        public override void WriteAttachment(Attachment att, Stream outStream)
        {
            Message parent = att.GetParentObject() as Message;
            using (FileStream stream = new FileStream((this.InputStream as FileStream).Name, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (BoundStream stream2 = new BoundStream(stream, parent.GetEntryKey(), parent.GetEntryKey() + parent.Size, false))
                {
                    MimeParser parser = this.CreateParser(stream2);
                    MimeMessage mimeMessage = parser.ParseMessage(new CancellationToken());
                    List<MimeEntity> list = new List<MimeEntity>();
                    // AttachmentIndex counts only parts that pass this filter, in BodyParts order.
                    list.AddRange(from c in mimeMessage.BodyParts
                                  where c.IsAttachment || (((c.ContentDisposition != null) && !string.IsNullOrEmpty(c.ContentDisposition.FileName)) && (c.ContentDisposition.Disposition == StringTable.CachedString465()))
                                  select c);
                    MimeEntity entity = list[att.AttachmentIndex];
                    // Attached messages are written out whole; other parts are decoded out of
                    // their transfer encoding.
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

        public override void SaveMessage(Message msg, string path)
        {
            // FileMode.Create overwrites any existing file at path, and FileShare.None keeps
            // others from opening it while it is written.
            using (Stream stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
            {
                this.SaveMessage(msg, stream);
            }
        }

        public override void SaveMessage(Message msg, Stream s)
        {
            // Uses the same EntryID layout as ReadMessage: offset in field 1, size in field 2.
            string[] strArray = msg.EntryID.Split('|');
            long position = long.Parse(strArray[1]);
            int size = int.Parse(strArray[2]);
            using (FileStream stream = new FileStream((this.InputStream as FileStream).Name, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (BoundStream stream2 = new BoundStream(stream, position, position + size, false))
                {
                    MimeParser parser = this.CreateParser(stream2);
                    // The range is parsed and written back with MimeKit, so the output is the
                    // message as MimeKit serializes it from that slice.
                    parser.ParseMessage(new CancellationToken()).WriteTo(s, new CancellationToken());
                }
            }
        }

        public override Message GetAttachmentMessage(Attachment att)
        {
            throw new NotSupportedException();
        }
    }
}
