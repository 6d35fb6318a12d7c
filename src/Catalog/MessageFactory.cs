/*
 * Builds typed objects from record lists and reads table-shaped nodes into records. MessageFactory
 * creates the object through ObjectLoader, which calls a compiled parameterless constructor and
 * then LoadProperties. It then attaches the entry key and id bytes, and runs AddProperties when
 * the auto-load flag is on. TableReader resolves a node to its header and splits the node's blocks
 * into NodeRecord entries whose header layout depends on block position. It hands these to a
 * PropertyContextReader that must report ColumnOffset.LowAlt before a page or objects are read.
 */
namespace Catalog
{
    using App.Resources;
    using Interop;
    using PropertyMapping;
    using MailDex.Lib.PST.LTP;
    using MailDex.Lib.PST.Messaging;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;


    internal static class MessageFactory<T0> where T0 : MessagingObject, new()
    {
        /// <summary>
        /// With the base LoadProperties every record is already in Properties, so the later
        /// AddProperties call mainly fills NamedProperties.
        /// </summary>
        internal static T0 Create(List<BaseProperty> props, AttachDataObject entryKey, byte[] entryIdBytes)
        {
            T0 message = ObjectLoader<T0>.Load(props);

            message.SetEntryKey(entryKey);
            message.SetEntryIdBytes(entryIdBytes);

            if (MessagingObject.GetAutoLoadProperties())
            {
                message.AddProperties(props);
            }

            return message;
        }
    }



    internal static class ObjectLoader<T0> where T0 : IPropertyObject, new()
    {

        internal static T0 Load(List<BaseProperty> props)
        {
            T0 t = ConstructorCache<T0>.Constructor();
            t.LoadProperties(props);

            return t;
        }

    }

    internal static class ConstructorCache<T0> where T0 : new()
    {
        /// <summary>
        /// Built and compiled once per closed type when the static field initializes, then reused
        /// by every Load call for that type.
        /// </summary>
        internal static readonly Func<T0> Constructor = System.Linq.Expressions.Expression.Lambda<Func<T0>>(System.Linq.Expressions.Expression.New(typeof(T0))).Compile();

    }


    /// <summary>
    /// Pack = 1 with fields in this order gives an 8-byte layout: 4 bytes sequence, 2 bytes flag
    /// and index, 2 bytes size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct RawHeader
    {
        internal uint sequence;
        private ushort _wGuidAndPropertyIndex;
        internal ushort size;

        /// <summary>
        /// Low bit only; GetIndex takes the other 15 bits, so 0x0007 gives flag 1 and index 3.
        /// </summary>
        internal ToggleState GetFlags()
        {
            return (ToggleState)(this._wGuidAndPropertyIndex & 0x1);
        }

        internal ushort GetIndex()
        {
            return (ushort)(this._wGuidAndPropertyIndex >> 1);

        }
    }



    internal class NodeRecord
    {
        private IPropertyInfo node;
        private HeapPageMap owner;
        private readonly byte[] bytes;

        internal IPropertyInfo GetNode()
        {
            return this.node;
        }

        internal void SetNode(IPropertyInfo node)
        {
            this.node = node;
        }

        internal HeapPageMap GetOwner()
        {
            return this.owner;
        }

        internal void SetOwner(HeapPageMap owner)
        {
            this.owner = owner;
        }

        internal byte[] GetRawData()
        {
            return this.bytes;
        }

        public NodeRecord(IPropertyInfo node, HeapPageMap owner, byte[] bytes)
        {
            this.node = node;
            this.owner = owner;
            this.bytes = bytes;
        }


        internal ushort[] GetOwnerColumns()
        {
            return this.owner.vm;
        }

    }



    internal class TableReader<TNode, TState, TSize, TDisplay, TChecksum, TFlags, TAccess, TBlock, TContext, TRecord> where TNode : HeaderType, new() where TState : IDeviceState, new() where TSize : ISizeInfo, new() where TDisplay : IDisplayInfo, new() where TChecksum : IChecksumSource, new() where TFlags : IFlagSource, new() where TAccess : IMessageAccess, new() where TBlock : EntryTableBase, new() where TContext : new() where TRecord : IRecordCounts, new()
    {
        private MailDex.Lib.PST.NDB.BlockResolver<TNode, TState, TSize, TDisplay, TChecksum, TFlags, TAccess, TBlock, TContext> _pST;

        /// <summary>
        /// True only when TState is PropertyMapping.h; passed to PropertyContextReader as its
        /// second argument.
        /// </summary>
        private bool NoSubObjects => typeof(TState) == typeof(PropertyMapping.FourKBTreePage);

        public TableReader(MailDex.Lib.PST.NDB.BlockResolver<TNode, TState, TSize, TDisplay, TChecksum, TFlags, TAccess, TBlock, TContext> pst)
        {
            this._pST = pst;
        }


        /// <summary>
        /// Throws ArgumentException naming the reader's Kind when it is not LowAlt, before any page
        /// is read.
        /// </summary>
        internal PageRead<TRecord> ReadTable(AttachDataObject node)
        {
            NodeEntry tlroot;
            NodeHeader theheadnode = this._pST.GetNode(node, out tlroot);

            PropertyContextReader pc = null;

            pc = this.GetPropertyContext(theheadnode);

            if (pc.Kind() != ColumnOffset.LowAlt)
            {
                throw new ArgumentException(string.Format(StringTable.CachedString44(), pc.Kind()));
            }

            return pc.ReadPage<TRecord>();
        }



        /// <summary>
        /// Shares ReadTable's node lookup and Kind check, then gives the reader the root entry,
        /// _pST.GetBlockSize(), _pST.ReadBlockChain as the block fetcher, and ownerBlockId.
        /// </summary>
        internal IEnumerable<TObject> ReadContents<TObject>(AttachDataObject node, byte[] ownerBlockId) where TObject : MessagingObject, new()
        {
            NodeEntry tlroot;
            NodeHeader theheadnode = this._pST.GetNode(node, out tlroot);

            PropertyContextReader pc = null;

            pc = this.GetPropertyContext(theheadnode);

            if (pc.Kind() != ColumnOffset.LowAlt)
            {
                throw new ArgumentException(string.Format(StringTable.CachedString44(), pc.Kind()));
            }

            return pc.ReadObjects<TObject, TRecord, TContext>(tlroot,
                this._pST.GetBlockSize(), new Func<NodeEntry, uint, IEnumerable<byte[]>>(this._pST.ReadBlockChain),
                ownerBlockId);
        }



        internal PropertyContextReader GetPropertyContext(NodeHeader header)
        {
            // ToList runs the lazy ParseRecords iterator once and gives the reader a fixed list.
            return new PropertyContextReader(this.ReadRecords(header).ToList(), this.NoSubObjects);

        }

        private IEnumerable<NodeRecord> ReadRecords(NodeHeader header)
        {
            IEnumerable<byte[]> bth_bytesenumberable = this._pST.ReadBlocks(header);

            return this.ParseRecords(bth_bytesenumberable);
        }

        /// <summary>
        /// Lazy: each block is parsed only as it is enumerated, with i counting blocks from zero.
        /// </summary>
        private IEnumerable<NodeRecord> ParseRecords(IEnumerable<byte[]> blocks)
        {
            int i = 0;
            foreach (byte[] bytes in blocks)
            {
                IPropertyInfo info = null;
                if (i == 0)
                {
                    // Only the first block uses the HNHDR layout.
                    info = (IPropertyInfo)Interop.StructReader.Read<PropertyMapping.HeapHeader>(bytes, 0, 0);
                }
                else if ((i >= 1 && i <= 7) || (i >= 9 && i <= 135))
                {
                    info = (IPropertyInfo)Interop.StructReader.Read<PropertyMapping.HeapPageHeader>(bytes, 0, 0);
                }
                else if (i == 8 || (i - 8) % 128 == 0)
                {
                    // Reached for index 8 and for 136, 264 and every further 128th index, since 9
                    // through 135 were taken above; i = 136 gives the bitmap header, i = 200 the page header.
                    info = (IPropertyInfo)Interop.StructReader.Read<PropertyMapping.HeapBitmapHeader>(bytes, 0, 0);
                }
                else
                {
                    info = (IPropertyInfo)Interop.StructReader.Read<PropertyMapping.HeapPageHeader>(bytes, 0, 0);
                }

                // Built from the same bytes and the parsed header's Id.
                HeapPageMap theheader = new HeapPageMap(bytes, info.Id);

                NodeRecord theheadnode = new NodeRecord(info, theheader, bytes);
                yield return theheadnode;

                i++;
            }
        }



    }

    /// <summary>
    /// Pairs a name with a GUID; both stay at their defaults until set.
    /// </summary>
    internal class NamedPropertyKey
    {
        private string name;
        private Guid guid;

        internal string GetName()
        {
            return this.name;
        }

        internal void SetName(string name)
        {
            this.name = name;
        }

        internal Guid GetGuid()
        {
            return this.guid;
        }

        internal void SetGuid(Guid guid)
        {
            this.guid = guid;
        }
    }

    /// <summary>
    /// Has no members; its parameterless constructor meets a new() constraint such as the one on
    /// TContext.
    /// </summary>
    internal class EmptyContext
    {
    }
}
