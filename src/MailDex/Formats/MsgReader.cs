/*
 * Reads an Outlook message file (MS-OXMSG, a compound file read with OpenMcdf) as a one-folder,
 * one-message source: the message's property stream and value streams, its recipient and
 * attachment storages, embedded messages (an attachment's message storage) and named properties
 * (the name-to-id map storage). Saving goes through MsgExporter like the PST reader.
 */
namespace MailDex.Formats
{
    using App.Resources;
    using Catalog;
    using Interop;
    using MailDex.Lib.PST.LTP;
    using MailDex.Lib.PST.LTP.Structs;
    using OpenMcdf;
    using PropertyMapping;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;
    using Attachment = MailDex.Lib.Messaging.Attachment;
    using Folder = MailDex.Lib.PST.Messaging.Folder;
    using Message = MailDex.Lib.Messaging.Message;
    using Recipient = MailDex.Lib.Messaging.Recipient;

    internal class MsgReader : MsgExporter
    {
        /// <summary>
        /// These names follow MS-OXMSG. Value is completed by a property tag in eight uppercase hex
        /// digits, and each of the two storage prefixes is completed by an eight-hex-digit index.
        /// </summary>
        private const string Properties = "__properties_version1.0";
        private const string Value = "__substg1.0_";
        private const string RecipientPrefix = "__recip_version1.0_#";
        private const string AttachmentPrefix = "__attach_version1.0_#";
        private const string EmbeddedStorage = "__substg1.0_3701000D";
        private const string NameIds = "__nameid_version1.0";

        /// <summary>
        /// This is the one folder this reader reports: RootFolder returns it, and each top-level
        /// message is parented to it.
        /// </summary>
        private Folder messageFolder = new Folder { Name = StringTable.CachedString475(), EntryID = StringTable.CachedString476(), Path = StringTable.CachedString462(), ItemsCount = 1 };

        /// <summary>The storage path of each attachment read, for its data and its embedded message.</summary>
        private ConditionalWeakTable<Attachment, string[]> attachmentStorages;

        /// <summary>
        /// The table is created on first use. ConditionalWeakTable keys on the attachment object
        /// itself, so a lookup needs the exact instance Read produced, and an entry lasts only as
        /// long as that instance.
        /// </summary>
        private ConditionalWeakTable<Attachment, string[]> AttachmentStorages => attachmentStorages ?? (attachmentStorages = new ConditionalWeakTable<Attachment, string[]>());

        internal MsgReader(Stream stream) : base(stream)
        {
        }

        public override Folder RootFolder => messageFolder;

        public override void ReadMessage(Message msg)
        {
            msg = ReadMessage(string.Empty);
        }

        public override Message ReadMessage(string EntryID)
        {
            // An empty path opens the root storage, and 32 is the header size of a top-level
            // property stream. Each call builds a new message.
            Message msg = Read(new string[0], 32);
            msg.SetParentObject(messageFolder);
            return msg;
        }

        public override IEnumerable<Message> ReadMessages(Folder folder, bool includeSubfolders = false)
        {
            yield return ReadMessage(string.Empty);
        }

        public override IEnumerable<Message> ReadMessages(string folderEntryID)
        {
            return ReadMessages(null, false);
        }

        public override Message GetAttachmentMessage(Attachment att)
        {
            string[] path;
            // Only attachments built by Read on this reader have a recorded path; any other
            // attachment throws ArgumentException here.
            if (!AttachmentStorages.TryGetValue(att, out path))
            {
                throw new ArgumentException(nameof(att));
            }

            // The embedded message is the fixed substorage under its attachment's storage, e.g.
            // {"__attach_version1.0_#00000000"} becomes {..., "__substg1.0_3701000D"}.
            Message msg = Read(path.Concat(new[] { EmbeddedStorage }).ToArray(), 24);
            msg.SetParentObject(((MailDex.Lib.PST.Messaging.MessagingObject)att).GetParentObject());
            msg.SetPrimaryAttachment(att);
            return msg;
        }

        public override void WriteAttachment(Attachment att, Stream outStream)
        {
            // An embedded message is rebuilt from its storage and written through SaveMessage.
            // Other attachments write their data bytes, and null data writes nothing.
            if (att.AttachMethod == MailDex.Lib.PST.Messaging.AttachMethod.ATTACH_EMBEDDED_MSG)
            {
                SaveMessage(GetAttachmentMessage(att), outStream);
                return;
            }

            byte[] data = att.GetAttachData();
            if (data != null)
            {
                outStream.Write(data, 0, data.Length);
                outStream.Flush();
            }
        }

        /// <summary>The message in the storage at path; headerSize is the property stream's header (32 top level, 24 embedded).</summary>
        private Message Read(string[] path, int headerSize)
        {
            // The lock keeps concurrent Read calls from moving the stream mid-parse. The rewind is
            // needed because earlier reads leave the position elsewhere, and LeaveOpen keeps
            // InputStream usable after root is disposed.
            lock (InputStream)
            {
                InputStream.Seek(0, SeekOrigin.Begin);
                using (RootStorage root = RootStorage.Open(InputStream, StorageModeFlags.LeaveOpen))
                {
                    // The name map is read from the root on every call, because embedded messages
                    // and sub-objects resolve their named properties against the same root map.
                    Dictionary<uint, string> names = ReadNames(root);
                    Storage storage = Open(root, path);
                    Message msg = MessageFactory<Message>.Create(ReadProperties(storage, headerSize, names), new AttachDataObject(0u), null);

                    List<Recipient> recipients = new List<Recipient>();
                    List<Attachment> attachments = new List<Attachment>();
                    // Only substorages are read here. Ordinal order over fixed-width hex suffixes
                    // yields recipients and attachments in index order.
                    foreach (EntryInfo entry in storage.EnumerateEntries().Where(e => e.Type == EntryType.Storage).OrderBy(e => e.Name, StringComparer.Ordinal))
                    {
                        if (entry.Name.StartsWith(RecipientPrefix, StringComparison.Ordinal))
                        {
                            // The suffix is parsed as hexadecimal, e.g.
                            // "__recip_version1.0_#0000000A" gives 10. Recipient and attachment
                            // property streams have an 8-byte header.
                            uint index = Convert.ToUInt32(entry.Name.Substring(RecipientPrefix.Length), 16);
                            recipients.Add(MessageFactory<Recipient>.Create(ReadProperties(storage.OpenStorage(entry.Name), 8, names), new AttachDataObject(index), null));
                        }
                        else if (entry.Name.StartsWith(AttachmentPrefix, StringComparison.Ordinal))
                        {
                            uint index = Convert.ToUInt32(entry.Name.Substring(AttachmentPrefix.Length), 16);
                            Attachment att = MessageFactory<Attachment>.Create(ReadProperties(storage.OpenStorage(entry.Name), 8, names), new AttachDataObject(index), null);
                            att.AttachmentIndex = (int)index;
                            // The full storage path is recorded so that GetAttachmentMessage can
                            // reopen this attachment's storage later.
                            AttachmentStorages.Add(att, path.Concat(new[] { entry.Name }).ToArray());
                            attachments.Add(att);
                        }
                    }
                    msg.Recipients = recipients;
                    msg.Attachments = attachments;
                    return msg;
                }
            }
        }

        private static Storage Open(RootStorage root, string[] path)
        {
            Storage storage = root;
            foreach (string name in path)
            {
                storage = storage.OpenStorage(name);
            }
            return storage;
        }

        /// <summary>The properties of one storage: fixed values from the property stream, the others from their own streams.</summary>
        private static List<BaseProperty> ReadProperties(Storage storage, int headerSize, Dictionary<uint, string> names)
        {
            List<BaseProperty> props = new List<BaseProperty>();
            byte[] stream = ReadStream(storage, Properties);
            // After the header, each entry is 16 bytes: tag, flags, then an 8-byte value slot. For
            // example, a 32-byte header in an 80-byte stream gives entries at 32, 48 and 64. A
            // missing property stream yields no properties.
            for (int at = headerSize; stream != null && at + 16 <= stream.Length; at += 16)
            {
                uint tag = BitConverter.ToUInt32(stream, at);
                // The low 16 bits of the tag are the type and the high 16 bits are the id. Type
                // 0x000D is an object kept as a storage, so it is skipped.
                ushort type = (ushort)tag;
                if (type == 0x000D)
                {
                    continue;
                }

                byte[] raw;
                if (IsFixed(type))
                {
                    // A fixed-size value sits in the entry's slot. Any other value comes from the
                    // stream named by the tag, and a property whose stream is missing is dropped.
                    raw = StructReader.Slice(stream, at + 8, 8);
                }
                else
                {
                    raw = ReadStream(storage, Value + tag.ToString("X8"));
                    if (raw == null)
                    {
                        continue;
                    }
                }

                ValueProperty<object> value = new ValueProperty<object>();
                value.SetPropertyId((PropertyID)(tag >> 16));
                value.SetTypedValue(PropertyValueDecoder.Convert(type, raw));
                string name;
                // A property keeps its name only when its id is of the named kind and the map has
                // that id.
                if (NamedPropertyEntry.IsNamedPropertyId((PropertyID)(tag >> 16)) && names.TryGetValue(tag >> 16, out name))
                {
                    NamedPropertyEntry named = new NamedPropertyEntry(value);
                    named.SetName(name);
                    ((BaseProperty)named).SetPropertyId((PropertyID)(tag >> 16));
                    props.Add(named);
                }
                else
                {
                    props.Add(value);
                }
            }
            return props;
        }

        private static bool IsFixed(ushort type)
        {
            // These are the types whose values fit the 8-byte slot of a property entry.
            switch (type)
            {
                case 0x0001: case 0x0002: case 0x0003: case 0x0004: case 0x0005: case 0x0006:
                case 0x0007: case 0x000A: case 0x000B: case 0x0014: case 0x0040:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>The names of the named properties by property id, from the name-to-id map storage.</summary>
        private static Dictionary<uint, string> ReadNames(RootStorage root)
        {
            Dictionary<uint, string> names = new Dictionary<uint, string>();
            Storage map;
            if (!root.TryOpenStorage(NameIds, out map))
            {
                // A file without the name-to-id map storage has no named properties.
                return names;
            }

            byte[] guids = ReadStream(map, Value + "00020102") ?? new byte[0];
            byte[] strings = ReadStream(map, Value + "00040102") ?? new byte[0];
            foreach (RawHeader entry in StructReader.ReadAll<RawHeader>(ReadStream(map, Value + "00030102"), 0))
            {
                string name;
                if (entry.GetFlags() == ToggleState.On)
                {
                    // The string stream stores a 4-byte byte length followed by that many UTF-16
                    // bytes. For example, offset 8 with length 10 reads bytes 12 to 21 as five
                    // characters.
                    int length = BitConverter.ToInt32(strings, (int)entry.sequence);
                    name = Encoding.Unicode.GetString(strings, (int)entry.sequence + 4, length);
                }
                else
                {
                    // Indices 1 and 2 use the string table's two GUIDs. Index 3 and above select a
                    // 16-byte slot in the GUID stream, e.g. index 4 starts at byte 16.
                    Guid set = entry.GetIndex() == 1 ? Guid.Parse(StringTable.CachedString45())
                        : entry.GetIndex() == 2 ? Guid.Parse(StringTable.CachedString46())
                        : new Guid(StructReader.Slice(guids, (entry.GetIndex() - 3) * 16, 16));
                    var known = CatalogData.Entries.FirstOrDefault(item => item.GetGuid() == set && item.GetId() == entry.sequence);
                    // When CatalogData has no entry with this GUID and number, the decimal number
                    // becomes the name.
                    name = known == null ? entry.sequence.ToString() : known.GetName();
                }
                // The id is 0x8000 plus the entry's index, e.g. 5 gives 0x8005. A repeated index
                // overwrites the earlier name.
                names[0x8000u + entry.size] = name;
            }
            return names;
        }

        private static byte[] ReadStream(Storage storage, string name)
        {
            CfbStream stream;
            // The method returns null for a missing stream, so callers can tell absence apart from
            // an empty stream.
            if (!storage.TryOpenStream(name, out stream))
            {
                return null;
            }
            using (stream)
            using (MemoryStream copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}
