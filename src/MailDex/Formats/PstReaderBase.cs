/*
 * Reads a PST-style mail file and turns its nodes into a folder tree, messages, recipients and
 * attachments for the MsgExporter base. The constructor builds the block resolver, then the
 * table/property reader on top of it, and loads the message store first, because every folder and
 * message created afterwards is stamped with the store's entry-id bytes. The folder tree is read
 * lazily from node 290, and ReadFolder recurses through hierarchy tables, so the whole tree is
 * built at once. Messages come from a folder's contents table and are filled with properties,
 * recipients and attachments. Attachments and embedded messages are found by searching the subnode
 * children of the message that owns them, and named properties are resolved through a name-to-id
 * map that is loaded once.
 */
using App.Resources;
using Catalog;
using Interop;
using MailDex.Lib.PST.LTP;
using MailDex.Lib.PST.NDB;
using MailDex.Lib.Readers;
using PropertyMapping;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using NodeId = Interop.AttachDataObject;
using NodeRecord = PropertyMapping.NodeRecord;

namespace MailDex.Formats
{
    /// <summary>
    /// The ten type parameters are passed straight to BlockResolver and TableReader. This class
    /// itself relies only on TRow (each row's GetRowCount value becomes a node id) and TSubHeader
    /// (given to ReadObjects for recipient and attachment rows).
    /// </summary>
    internal abstract class PstReaderBase<THeader, TPage, TBlock, TNode, TNodeData, TLinks, TContext, TTable, TSubHeader, TRow> : MsgExporter
        where THeader : HeaderType, new()
        where TPage : IDeviceState, new()
        where TBlock : ISizeInfo, new()
        where TNode : IDisplayInfo, new()
        where TNodeData : IChecksumSource, new()
        where TLinks : IFlagSource, new()
        where TContext : IMessageAccess, new()
        where TTable : EntryTableBase, new()
        where TSubHeader : new()
        where TRow : IRecordCounts, new()
    {
        /// <summary>
        /// Cache for NameToIdMap. It stays null until the first named property has to be resolved.
        /// </summary>
        private NameIdMap nameIdMap;
        private NameIdMap NameToIdMap
        {
            get
            {
                if (nameIdMap == null)
                {
                    NodeEntry entry;
                    // Node 97 is read like any property context, with no named-property handler,
                    // and ObjectLoader maps its properties onto a NameIdMap. ResolveNamedProperty
                    // is the only reader of this map.
                    NodeHeader header = blockResolver.GetNode(new NodeId(97u), out entry);
                    List<MailDex.Lib.PST.LTP.BaseProperty> properties = propertyReader.GetPropertyContext(header).ReadProperties<NameIdMap>(entry, new Func<NodeEntry, uint, byte[]>(blockResolver.ReadBlock), null, -1);
                    nameIdMap = ObjectLoader<NameIdMap>.Load(properties);
                }
                return nameIdMap;
            }
        }

        /// <summary>
        /// Filled by RootFolder on first access. AssignParentFolder searches it only when it has
        /// already been loaded.
        /// </summary>
        private MailDex.Lib.PST.Messaging.Folder rootFolder;

        /// <summary>
        /// Set once in the constructor. Its entry-id bytes are passed to every MessageFactory call
        /// so that created objects can build entry ids.
        /// </summary>
        private MessageStore messageStore;
        internal BlockResolver<THeader, TPage, TBlock, TNode, TNodeData, TLinks, TContext, TTable, TSubHeader> blockResolver;
        internal TableReader<THeader, TPage, TBlock, TNode, TNodeData, TLinks, TContext, TTable, TSubHeader, TRow> propertyReader;

        internal PstReaderBase(Stream stream, uint blockSize) : base(stream)
        {
            blockResolver = new BlockResolver<THeader, TPage, TBlock, TNode, TNodeData, TLinks, TContext, TTable, TSubHeader>(stream, blockSize);
            propertyReader = new TableReader<THeader, TPage, TBlock, TNode, TNodeData, TLinks, TContext, TTable, TSubHeader, TRow>(blockResolver);
            // Initialize runs before LoadMessageStore, which performs the first node read.
            blockResolver.Initialize();
            LoadMessageStore();
        }

        private void LoadMessageStore()
        {
            NodeId storeId = new NodeId(33u);
            NodeEntry entry;
            NodeHeader header = blockResolver.GetNode(storeId, out entry);
            List<MailDex.Lib.PST.LTP.BaseProperty> properties = propertyReader.GetPropertyContext(header).ReadProperties<MessageStore>(entry, new Func<NodeEntry, uint, byte[]>(blockResolver.ReadBlock), null, -1);
            // Single throws unless exactly one property of node 33 is the record key. Its value,
            // cast to byte[], becomes the store's identifying bytes.
            messageStore = MessageFactory<MessageStore>.Create(properties, storeId, System.Linq.Enumerable.Single<MailDex.Lib.PST.LTP.BaseProperty>((IEnumerable<MailDex.Lib.PST.LTP.BaseProperty>)properties, (MailDex.Lib.PST.LTP.BaseProperty property) => property.GetPropertyId() == MailDex.Lib.PST.LTP.Structs.PropertyID.PidTagRecordKey).GetValue() as byte[]);
        }

        public override MailDex.Lib.PST.Messaging.Folder RootFolder
        {
            get
            {
                if (rootFolder == null)
                {
                    // skipParent is true, so the root never looks up a parent. Reading it
                    // recursively loads every subfolder.
                    rootFolder = ReadFolder(new NodeId(290u), true);
                    rootFolder.Path = StringTable.CachedString462();
                }

                return rootFolder;
            }
        }

        /// <summary>
        /// Reads one folder node. A parent is looked up only if skipParent is false, the node has a
        /// nonzero parent id and the node is not 290. Subfolders are loaded recursively whenever
        /// HasSubfolders is set.
        /// </summary>
        private MailDex.Lib.PST.Messaging.Folder ReadFolder(NodeId nodeId, bool skipParent = false)
        {
            NodeEntry entry;
            uint parentId;
            NodeHeader header = blockResolver.GetNode(nodeId, out entry, out parentId);
            MailDex.Lib.PST.Messaging.Folder folder = MessageFactory<MailDex.Lib.PST.Messaging.Folder>.Create(propertyReader.GetPropertyContext(header).ReadProperties<MailDex.Lib.PST.Messaging.Folder>(entry, new Func<NodeEntry, uint, byte[]>(blockResolver.ReadBlock), null, -1), nodeId, messageStore.GetEntryIdBytes());

            if (!skipParent && parentId != 0u && nodeId.GetValue() != 290u)
            {
                AssignParentFolder(parentId, folder);
            }

            if (folder.HasSubfolders)
            {
                LoadSubfolders(folder, nodeId);
            }

            return folder;
        }

        private void LoadSubfolders(MailDex.Lib.PST.Messaging.Folder folder, NodeId folderId)
        {
            // The hierarchy table id combines the Commit node kind with the folder's own id value.
            NodeId hierarchyId = new NodeId(JobCommand.Commit, folderId.GetValue());

            foreach (NodeId childId in GetSubfolderIds(hierarchyId))
            {
                // Children are read with skipParent set, and the parent link is made directly
                // below. This avoids AssignParentFolder, which would throw once a parent is set.
                MailDex.Lib.PST.Messaging.Folder subfolder = ReadFolder(childId, true);

                // Add parent relationship.
                subfolder.SetParentObject(folder);

                // Add subfolder relationship.
                folder.AddSubfolder(subfolder);
            }
        }

        private IEnumerable<NodeId> GetSubfolderIds(NodeId tableId)
        {
            // Each table row's GetRowCount value is taken as a child node id. Only ids whose
            // NodeType is Pause are kept as subfolders. The result is lazy, so the table rows are
            // enumerated as LoadSubfolders iterates.
            return System.Linq.Enumerable.Where<NodeId>(System.Linq.Enumerable.Select<TRow, NodeId>((IEnumerable<TRow>)propertyReader.ReadTable(tableId).GetRows(), (TRow row) => new NodeId(row.GetRowCount())), (NodeId childId) => childId.NodeType == JobCommand.Pause);
        }

        /// <summary>
        /// An iterator: nothing is read until the caller enumerates. With includeSubfolders, each
        /// folder from EnumerateFolders is read with a non-recursive call, and the method then
        /// stops.
        /// </summary>
        public override IEnumerable<MailDex.Lib.Messaging.Message> ReadMessages(MailDex.Lib.PST.Messaging.Folder folder, bool includeSubfolders = false)
        {
            // Enumerate the folder tree when subfolders are requested.
            if (includeSubfolders)
            {
                IEnumerable<MailDex.Lib.PST.Messaging.Folder> folders = MailDex.Lib.PST.Messaging.Folder.EnumerateFolders(folder);

                foreach (MailDex.Lib.PST.Messaging.Folder subfolder in folders)
                {
                    foreach (MailDex.Lib.Messaging.Message submsg in ReadMessages(subfolder, false))
                    {
                        yield return submsg;
                    }
                }

                yield break;
            }

            // A folder with an ItemsCount of zero yields nothing and its contents table is never
            // opened.
            if (folder.ItemsCount > 0)
            {
                // The contents table id combines the Rollback node kind with the folder's entry
                // key.
                NodeId contentsId = new NodeId(JobCommand.Rollback, folder.GetEntryKey());
                IEnumerable<MailDex.Lib.Messaging.Message> messages = propertyReader.ReadContents<MailDex.Lib.Messaging.Message>(contentsId, messageStore.GetEntryIdBytes());

                // A trialLimit of 0 means no limit. The counter is local to this call, so with
                // includeSubfolders each folder gets its own limit of 10.
                ulong trialLimit = 0UL;
                ulong counter = 0UL;
                if (MailDex.Lib.License.LicenseManager.LicenseInfo.Trial)
                {
                    // Trial Version Support restrictions.
                    trialLimit = 10UL;
                }

                foreach (MailDex.Lib.Messaging.Message msg in messages)
                {
                    if (trialLimit > 0 && counter >= trialLimit)
                    {
                        yield break;
                    }
                    else
                    {
                        counter++;
                        msg.SetParentObject(folder);
                        // Each message is fully loaded (properties, recipients, attachments)
                        // before it is yielded.
                        ReadMessage(msg);
                        yield return msg;
                    }
                }
            }
        }

        /// <summary>
        /// Fills an existing message in place. If its node is missing, an error is recorded on the
        /// message and the method returns without throwing. A message without a Folder throws
        /// instead. Messages whose class equals one fixed string stop after their properties, with
        /// no recipients or attachments.
        /// </summary>
        public override void ReadMessage(MailDex.Lib.Messaging.Message msg)
        {
            NodeEntry entry;
            uint parentId;

            NodeHeader header = blockResolver.GetNode(((MailDex.Lib.PST.Messaging.MessagingObject)msg).GetEntryKey(), out entry, out parentId);

            if (header == null)
            {
                msg.AddError(new InvalidOperationException(StringTable.CachedString494()));
                return;
            }

            if (msg.Folder == null)
            {
                throw new ArgumentException(StringTable.CachedString495());
            }

            // Property ids that need it are passed to ResolveNamedProperty, which may replace them
            // with named entries.
            List<BaseProperty> properties = propertyReader.GetPropertyContext(header).ReadProperties<MailDex.Lib.Messaging.Message>(entry, new Func<NodeEntry, uint, byte[]>(blockResolver.ReadBlock), new PropertyContextReader.PropertyHandler(ResolveNamedProperty), -1);
            msg.LoadProperties(properties);

            if (msg.MessageClass == StringTable.CachedString496())
            {
                return;
            }

            LoadRecipients(msg, entry);

            LoadAttachments(msg, entry);
        }

        /// <summary>
        /// Builds a new message from a bare node id. The parent folder is found through the parent
        /// id reported by GetNode, unless the factory already set a Folder.
        /// </summary>
        public MailDex.Lib.Messaging.Message ReadMessageByNodeId(NodeId nodeId)
        {
            NodeEntry entry;
            uint parentId;

            NodeHeader header = blockResolver.GetNode(nodeId, out entry, out parentId);

            MailDex.Lib.Messaging.Message message = MessageFactory<MailDex.Lib.Messaging.Message>.Create(propertyReader.GetPropertyContext(header).ReadProperties<MailDex.Lib.Messaging.Message>(entry, new Func<NodeEntry, uint, byte[]>(blockResolver.ReadBlock), new PropertyContextReader.PropertyHandler(ResolveNamedProperty), -1), nodeId, messageStore.GetEntryIdBytes());

            if (message.Folder == null)
            {
                AssignParentFolder(parentId, message);
            }

            LoadRecipients(message, entry);

            LoadAttachments(message, entry);

            return message;
        }

        /// <summary>
        /// Throws if the item already has a parent. The item is first matched against the loaded
        /// folder tree by entry-key value. If that fails, a parent entry id is built from the store
        /// bytes and the folder id. The folder is then read with skipParent false, so its own
        /// ancestors are resolved recursively until a parent id of 0 or node 290.
        /// </summary>
        private void AssignParentFolder(uint parentId, MailDex.Lib.PST.Messaging.MessagingObject item)
        {
            if (item.GetParentObject() != null)
            {
                throw new ArgumentException(StringTable.CachedString497());
            }

            if (rootFolder != null)
            {
                foreach (MailDex.Lib.PST.Messaging.Folder folder in MailDex.Lib.PST.Messaging.Folder.EnumerateFolders(rootFolder))
                {
                    if (folder.GetEntryKey().GetValue() == parentId)
                    {
                        item.SetParentObject(folder);
                        break;
                    }
                }
            }

            if (item.GetParentObject() == null)
            {
                NodeId folderId = new NodeId(parentId);
                item.SetParentEntryId(EntryIdCodec.A(messageStore.GetEntryIdBytes(), folderId));
                item.SetParentObject(ReadFolder(folderId, false));
            }
        }

        public override MailDex.Lib.Messaging.Message ReadMessage(string EntryID)
        {
            // The entry-id string is converted to a node id by NodeId.FromEntryId.
            return ReadMessageByNodeId(NodeId.FromEntryId(EntryID));
        }

        /// <summary>
        /// Replaces a named property with a NamedPropertyEntry. The map key is found by subtracting
        /// 0x8000 from the property id, so 0x8005 matches the key whose size is 5; Single throws
        /// unless exactly one key matches. A key whose flags are neither On nor Off leaves the
        /// property unchanged.
        /// </summary>
        private void ResolveNamedProperty(ref MailDex.Lib.PST.LTP.BaseProperty property)
        {
            uint propertyId = (uint)(int)property.GetPropertyId();
            RawHeader entry = NameToIdMap.GetKeys().Single(key => key.size == propertyId - 0x8000u);

            if (entry.GetFlags() == ToggleState.On)
            {
                // For string names, sequence is a byte offset into the string stream that holds a
                // 4-byte length followed by UTF-16 text. For example, sequence 8 and length 12
                // read bytes 12 to 23, giving 6 characters. Either bound check failing throws
                // InvalidDataException.
                byte[] stringStream = NameToIdMap.StringStream;
                long nameOffset = (long)entry.sequence;
                if (nameOffset < 0 || nameOffset + 4 > stringStream.Length)
                {
                    throw new InvalidDataException();
                }

                uint length = BitConverter.ToUInt32(stringStream, (int)entry.sequence);
                if (length > stringStream.Length - nameOffset - 4)
                {
                    throw new InvalidDataException();
                }

                byte[] nameBytes = ByteReader.Slice(stringStream, entry.sequence + 4u, (int)length);
                string name = Encoding.Unicode.GetString(nameBytes);

                NamedPropertyEntry namedProperty = new NamedPropertyEntry(property);
                namedProperty.SetName(name);
                ((MailDex.Lib.PST.LTP.BaseProperty)namedProperty).SetPropertyId((MailDex.Lib.PST.LTP.Structs.PropertyID)(int)propertyId);
                property = namedProperty;
                return;
            }

            // For numeric names, the GUID index picks the GUID: 1 and 2 are fixed GUIDs from the
            // string table, and 3 or more selects a 16-byte slot at (index - 3) * 16, so index 5
            // reads offset 32. Any other index throws ArgumentException.
            if (entry.GetFlags() == ToggleState.Off)
            {
                Guid propertyGuid;
                if (entry.GetIndex() == 1)
                {
                    propertyGuid = Guid.Parse(StringTable.CachedString45());
                }
                else if (entry.GetIndex() == 2)
                {
                    propertyGuid = Guid.Parse(StringTable.CachedString46());
                }
                else if (entry.GetIndex() >= 3)
                {
                    byte[] guidStream = NameToIdMap.GuidStream;
                    if (((long)entry.GetIndex() - 3) * 16 + 16 > guidStream.Length)
                    {
                        throw new InvalidDataException();
                    }

                    int guidOffset = (entry.GetIndex() - 3) * 16;
                    byte[] guidBytes = ByteReader.Slice(guidStream, guidOffset, 16);
                    propertyGuid = new Guid(guidBytes);
                }
                else
                {
                    throw new ArgumentException(string.Format(StringTable.CachedString498(), entry.GetIndex()));
                }

                // The catalog is searched by GUID and by sequence as the numeric id;
                // SingleOrDefault throws if two entries match. With no match, the name is the
                // decimal sequence value.
                var known = CatalogData.Entries.SingleOrDefault(item => item.GetGuid() == propertyGuid && item.GetId() == entry.sequence);

                NamedPropertyEntry namedProperty = new NamedPropertyEntry(property);
                namedProperty.SetName(known == null ? entry.sequence.ToString() : known.GetName());
                property = namedProperty;
            }
        }

        /// <summary>
        /// With null subnodes, Recipients is left untouched. The child record 1682 gives the
        /// table's node header through Offset and, when Size is nonzero, the table's own subnode
        /// entry. Its rows become Recipient objects through ReadObjects, reading block chains of
        /// the resolver's block size.
        /// </summary>
        private void LoadRecipients(MailDex.Lib.Messaging.Message message, NodeEntry subnodes)
        {
            if (subnodes != null)
            {
                var record = NodeSearch.FindNode(subnodes.Children(), 1682ul) as NodeRecord;
                if (record != null)
                {
                    NodeEntry rowEntry = null;
                    var header = blockResolver.GetNodeHeader(record.Offset());
                    if (record.Size() != 0)
                    {
                        rowEntry = blockResolver.GetNodeEntry(record.Size());
                    }

                    var recipients = propertyReader.GetPropertyContext(header).ReadObjects<MailDex.Lib.Messaging.Recipient, TRow, TSubHeader>(rowEntry, blockResolver.GetBlockSize(), new Func<NodeEntry, uint, IEnumerable<byte[]>>(blockResolver.ReadBlockChain), messageStore.GetEntryIdBytes());

                    message.Recipients = recipients != null ? recipients.ToList() : null;
                }
            }
        }

        /// <summary>
        /// Runs only when HasAttachments is set. The attachment table is the child record 1649 and
        /// is read the same way as recipients in LoadRecipients.
        /// </summary>
        private void LoadAttachments(MailDex.Lib.Messaging.Message message, NodeEntry subnodes)
        {
            if (message.HasAttachments)
            {
                NodeEntry rowEntry = null;
                var record = NodeSearch.FindNode(subnodes.Children(), 1649ul) as NodeRecord;
                if (record != null)
                {
                    var header = blockResolver.GetNodeHeader(record.Offset());
                    if (record.Size() != 0)
                    {
                        rowEntry = blockResolver.GetNodeEntry(record.Size());
                    }

                    var atts = propertyReader.GetPropertyContext(header).ReadObjects<MailDex.Lib.Messaging.Attachment, TRow, TSubHeader>(rowEntry, blockResolver.GetBlockSize(), new Func<NodeEntry, uint, IEnumerable<byte[]>>(blockResolver.ReadBlockChain), messageStore.GetEntryIdBytes());

                    // Make sure that all the attachments have valid methods and those with
                    // no name or an invalid name and a null DisplayName are not made available. This happens with SMIME messages.
                    atts = (atts ?? Enumerable.Empty<MailDex.Lib.Messaging.Attachment>()).Where(item => item.AttachMethod != MailDex.Lib.PST.Messaging.AttachMethod.ATTACH_NO_ATTACHMENT);

                    if (!message.HasAttachments && message.MessageFlags == 0 && atts != null && atts.Count() > 0)
                    {
                        message.MessageFlags = (Int32)MailDex.Lib.Messaging.MessageFlag.MSGFLAG_HASATTACH;
                    }

                    // Attachments and SMIMEAttachment
                    if (message.MessageClass == StringTable.CachedString499() || message.MessageClass == StringTable.CachedString500())
                    {
                        // For the two message classes compared above, by-value attachments with no
                        // names are held back. The first such one becomes SMIMEAttachment and the
                        // rest stay in Attachments.
                        message.Attachments = atts.Where(item => !IsUnnamedAttachment(item)).ToList();
                        message.SMIMEAttachment = atts.FirstOrDefault(item => IsUnnamedAttachment(item));
                    }
                    else
                    {
                        message.Attachments = atts.ToList();
                    }

                    foreach (var att in message.Attachments)
                    {
                        // Each attachment's own subnode record is found by its entry-key value. A
                        // nonzero Size gives its subnode entry, which is stored as the payload and
                        // later searched by WriteAttachment and GetAttachmentMessage.
                        var attr = NodeSearch.FindNode(subnodes.Children(), att.GetEntryKey().GetValue()) as NodeRecord;

                        // Load embedded message if any.
                        NodeEntry attSOBA = null;
                        if (attr.Size() > 0)
                        {
                            attSOBA = blockResolver.GetNodeEntry(attr.Size());
                            att.SetPayload(attSOBA);
                        }

                        var attl = blockResolver.GetNodeHeader(attr.Offset());
                        // The attachment's full property context is read and loaded over the row
                        // values already set from the table.
                        var attProps = propertyReader.GetPropertyContext(attl).ReadProperties<MailDex.Lib.Messaging.Attachment>(attSOBA, new Func<NodeEntry, uint, byte[]>(blockResolver.ReadBlock), null, -1);
                        att.LoadProperties(attProps);
                    }
                }
            }
        }

        /// <summary>
        /// True only for a by-value attachment with an empty DisplayName and no usable value in any
        /// of the three filename properties.
        /// </summary>
        private static bool IsUnnamedAttachment(MailDex.Lib.Messaging.Attachment att)
        {
            if (att.AttachMethod == MailDex.Lib.PST.Messaging.AttachMethod.ATTACH_BY_VALUE && string.IsNullOrEmpty(att.DisplayName)
                && IsMissingName(att.AttachFilename) && IsMissingName(att.AttachFilenameW))
            {
                return IsMissingName(att.AttachLongFilename);
            }

            return false;
        }

        private static bool IsMissingName(string name)
        {
            // A name counts as missing when it is null, empty, or equal in lower case to one fixed
            // string.
            return string.IsNullOrEmpty(name) || name.ToLower() == StringTable.CachedString513();
        }

        /// <summary>
        /// Checks in order: by-reference file, embedded message, inline data, and finally data read
        /// from node blocks. For a by-reference attachment, a missing file or any error while
        /// copying ends in ArgumentException, with the original exception attached when there is
        /// one.
        /// </summary>
        public override void WriteAttachment(MailDex.Lib.Messaging.Attachment att, Stream outStream)
        {
            if (att.ByRef)
            {
                try
                {
                    FileInfo fi = new FileInfo(att.AttachLongPathname);
                    if (fi.Exists)
                    {
                        using (Stream source = fi.OpenRead())
                        {
                            source.CopyTo(outStream);
                            source.Flush();
                            source.Close();
                        }
                        return;
                    }
                }
                catch (Exception ex)
                {
                    throw new ArgumentException(StringTable.CachedString501(), ex);
                }
                throw new ArgumentException(StringTable.CachedString501());
            }
            else if (att.AttachMethod == MailDex.Lib.PST.Messaging.AttachMethod.ATTACH_EMBEDDED_MSG)
            {
                MailDex.Lib.Messaging.Message embeddedMsg = GetAttachmentMessage(att);
                SaveMessage(embeddedMsg, outStream);
            }
            else if (att.HasAttachData() && att.GetAttachData() != null)
            {
                outStream.Write(att.GetAttachData(), 0, att.GetAttachData().Length);
                outStream.Flush();
            }
            else
            {
                // When the owning message is itself inside a message, the data object is searched
                // in the attachment's payload. Otherwise the path runs from the owning message's
                // node through the attachment's subnode to its data object, and the blocks are
                // written in order.
                MailDex.Lib.Messaging.Message attMsg = att.GetParentObject() as MailDex.Lib.Messaging.Message;
                if (attMsg.GetParentObject() is MailDex.Lib.Messaging.Message) // Attached Message AttachObjProps
                {
                    var srcObjHN = att.GetPayload().Children();
                    var attSOBA = NodeSearch.FindNode(srcObjHN, att.AttachDataObject.GetValue()) as NodeRecord;
                    var attSOBAHN = blockResolver.GetNodeHeader(attSOBA.Offset());

                    foreach (var b in blockResolver.ReadBlocks(attSOBAHN))
                    {
                        outStream.Write(b, 0, b.Length);
                    }
                    outStream.Flush();
                }
                else
                {
                    NodeEntry parentmsghn;
                    blockResolver.GetNode(((MailDex.Lib.PST.Messaging.MessagingObject)attMsg).GetEntryKey(), out parentmsghn);
                    var attsoba = NodeSearch.FindNode(parentmsghn.Children(), att.GetEntryKey().GetValue()) as NodeRecord;

                    // If the attachment subnode has no subnode entry (Size 0), nothing is written.
                    if (attsoba.Size() > 0) // Has Streams
                    {
                        var sodbNODE = blockResolver.GetNodeEntry(attsoba.Size()).Children();
                        var attSOBA = NodeSearch.FindNode(sodbNODE, att.AttachDataObject.GetValue()) as NodeRecord;
                        var attSOBAHN = blockResolver.GetNodeHeader(attSOBA.Offset());

                        foreach (var b in blockResolver.ReadBlocks(attSOBAHN))
                        {
                            outStream.Write(b, 0, b.Length);
                        }
                        outStream.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the subnode tree that holds the embedded message: the attachment's payload when
        /// the owning message is embedded, otherwise the attachment's subnodes under the owning
        /// message's node. hn stays null when that record's Size is 0. The result is linked to the
        /// owning message, and att is recorded as its primary attachment.
        /// </summary>
        public override MailDex.Lib.Messaging.Message GetAttachmentMessage(MailDex.Lib.Messaging.Attachment att)
        {
            NodeEntry parenthn;
            NodeEntry hn = null;
            // Parent Message
            if ((att.GetParentObject() as MailDex.Lib.Messaging.Message).IsEmbedded())
            {
                hn = att.GetPayload();
            }
            else
            {
                blockResolver.GetNode(att.GetParentObject().GetEntryKey(), out parenthn);
                var attsoba = NodeSearch.FindNode(parenthn.Children(), att.GetEntryKey().GetValue()) as NodeRecord;
                if (attsoba.Size() > 0) // Has Streams
                {
                    hn = blockResolver.GetNodeEntry(attsoba.Size());
                }
            }

            var embeddedMessage = ReadEmbeddedMessage(hn, att.EmbeddedMessage.GetNodeId());
            embeddedMessage.SetParentObject(att.GetParentObject());
            embeddedMessage.SetPrimaryAttachment(att);

            return embeddedMessage;
        }

        /// <summary>
        /// Reads a message stored as a subnode of parentEntry rather than as a top-level node, and
        /// never assigns a parent folder. Its attachments are loaded from its own subnodes, so
        /// deeper embedded messages resolve through their payloads.
        /// </summary>
        private MailDex.Lib.Messaging.Message ReadEmbeddedMessage(NodeEntry parentEntry, NodeId nodeId)
        {
            var record = NodeSearch.FindNode(parentEntry.Children(), nodeId.GetValue()) as NodeRecord;
            NodeEntry subnodes = null;
            if (record.Size() > 0)
            {
                subnodes = blockResolver.GetNodeEntry(record.Size());
            }

            var header = blockResolver.GetNodeHeader(record.Offset());

            var properties = propertyReader.GetPropertyContext(header).ReadProperties<MailDex.Lib.Messaging.Message>(subnodes, new Func<NodeEntry, uint, byte[]>(blockResolver.ReadBlock), new PropertyContextReader.PropertyHandler(ResolveNamedProperty), -1);
            var message = MessageFactory<MailDex.Lib.Messaging.Message>.Create(properties, nodeId, messageStore.GetEntryIdBytes());

            LoadRecipients(message, subnodes);

            LoadAttachments(message, subnodes);

            return message;
        }

        public override IEnumerable<MailDex.Lib.Messaging.Message> ReadMessages(string folderEntryID)
        {
            // Subfolders are not included, and a folder id that is not found reaches ReadMessages
            // as null.
            return ReadMessages(FindFolderByEntryId(folderEntryID));
        }

        /// <summary>
        /// Accessing RootFolder loads the whole tree if needed. EntryID values are compared as
        /// exact strings, and the first match wins; null is returned when none matches.
        /// </summary>
        public MailDex.Lib.PST.Messaging.Folder FindFolderByEntryId(string entryId)
        {
            MailDex.Lib.PST.Messaging.Folder found = null;
            List<MailDex.Lib.PST.Messaging.Folder> folders = MailDex.Lib.PST.Messaging.Folder.EnumerateFolders(RootFolder).ToList();
            foreach (MailDex.Lib.PST.Messaging.Folder x in folders)
            {
                if (x.EntryID == entryId)
                {
                    found = x;
                    break;
                }
            }
            return found;
        }
    }
}
