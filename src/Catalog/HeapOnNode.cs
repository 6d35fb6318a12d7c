/*
 * The heap-on-node layer of the PST engine (MS-PST LTP): heap ids, BTH headers and index
 * records, the page map, table context info with its column descriptors, the HNID (Hnid), the
 * subnode index entry (EntryTableBase), the property value decoder and the entry-id codec.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Interop;
using MailDex.Lib.PST.LTP;
using MailDex.Lib.PST.LTP.Structs;
using MailDex.Lib.PST.Messaging;
using PropertyMapping;

namespace Catalog
{
    /// <summary>
    /// HID: type (5 bits), index into the page map (11 bits, 14 in files with 4K pages), block
    /// index (16 bits, 13 in files with 4K pages).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct HeapId
    {
        internal uint hid;

        internal HeapId(uint hid)
        {
            this.hid = hid;
        }

        /// <summary>True when the id points nowhere.</summary>
        internal bool A() => hid == 0;

        internal int A(bool fourK) => (int)(fourK ? (hid >> 5) & 0x3FFF : (hid >> 5) & 0x7FF);

        internal uint a(bool fourK) => fourK ? hid >> 19 : hid >> 16;

        /// <summary>The size of the allocation, from the page map of its block.</summary>
        internal int A(ushort[] allocations, bool fourK)
        {
            int index = A(fourK);
            return allocations[index] - allocations[index - 1];
        }
    }

    /// <summary>BTHHEADER: a = key size, b = index levels, uz = root.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct BthHeader
    {
        internal byte bType;
        internal byte a;
        internal byte cbEnt;
        internal byte b;
        internal HeapId uz;
    }

    /// <summary>BTH intermediate record: a key, then the heap id of the next level (vb).</summary>
    internal struct BthIndexRecord
    {
        internal HeapId vb;

        internal static BthIndexRecord A(byte keySize, byte[] data, int offset)
        {
            return new BthIndexRecord { vb = new HeapId(BitConverter.ToUInt32(data, offset + keySize)) };
        }
    }

    /// <summary>HNPAGEMAP: the offsets of a heap block's allocations (vm).</summary>
    internal class HeapPageMap
    {
        internal ushort[] vm;

        internal HeapPageMap(byte[] data, ushort ibHnpm)
        {
            int count = BitConverter.ToUInt16(data, ibHnpm);
            vm = new ushort[count + 1];
            for (int i = 0; i <= count; i++)
            {
                vm[i] = BitConverter.ToUInt16(data, ibHnpm + 4 + i * 2);
            }
        }
    }

    /// <summary>HNID: a heap id when its type bits are 0, else a subnode id.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct Hnid
    {
        internal uint value;

        internal bool a() => (value & 0x1F) == 0;

        internal HeapId? B() => a() ? new HeapId(value) : (HeapId?)null;

        internal AttachDataObject? b() => a() ? (AttachDataObject?)null : new AttachDataObject(value);
    }

    /// <summary>TCOLDESC: property tag, data offset in the row, data size, existence bit.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ColumnDesc
    {
        internal uint tag;
        internal ushort ibData;
        internal byte cbData;
        internal byte iBit;
    }

    /// <summary>TCINFO: row layout (rgib), row index (vv), row matrix (vw) and columns.</summary>
    internal class TableContextInfo
    {
        internal byte cCols;
        internal ushort[] rgib = new ushort[4];
        internal HeapId vv;
        internal Hnid vw;
        internal List<ColumnDesc> Columns = new List<ColumnDesc>();

        internal TableContextInfo(byte[] data, int offset)
        {
            cCols = data[offset + 1];
            for (int i = 0; i < 4; i++)
            {
                rgib[i] = BitConverter.ToUInt16(data, offset + 2 + i * 2);
            }
            vv = new HeapId(BitConverter.ToUInt32(data, offset + 10));
            vw = new Hnid { value = BitConverter.ToUInt32(data, offset + 14) };
            for (int i = 0; i < cCols; i++)
            {
                Columns.Add(StructReader.Read<ColumnDesc>(data, i, offset + 22));
            }
        }
    }

    /// <summary>SIENTRY: the first node id under an SLBLOCK and that block's id.</summary>
    internal interface EntryTableBase
    {
        AttachDataObject Owner();

        IFlagSource Head();
    }

    /// <summary>Decodes property values (MS-OXCDATA property types) into records.</summary>
    internal static class PropertyValueDecoder
    {
        private const ushort PtypObject = 0x000D;
        private const ushort PtypBinary = 0x0102;

        /// <summary>A property of a property context.</summary>
        internal static BaseProperty A(PropertyRecord entry, PropertyContextReader pc, NodeEntry subnodes, Func<NodeEntry, uint, byte[]> getBlock, bool fourK)
        {
            ushort type = entry.wPropType;
            if (IsInline(type))
            {
                return Make(entry.A(), Convert(type, BitConverter.GetBytes(entry.dwValueHnid)));
            }
            return Make(entry.A(), Variable(entry.A(), type, entry.dwValueHnid, pc, fourK, nid => getBlock(subnodes, nid)));
        }

        /// <summary>A cell of a table context row that starts at offset in block.</summary>
        internal static BaseProperty a(ColumnDesc column, byte[] block, int offset, PropertyContextReader pc, NodeEntry subnodes, Func<NodeEntry, uint, IEnumerable<byte[]>> getBlocks, bool fourK)
        {
            PropertyID id = (PropertyID)(column.tag >> 16);
            ushort type = (ushort)column.tag;
            if (IsFixed(type))
            {
                byte[] raw = new byte[8];
                Buffer.BlockCopy(block, offset + column.ibData, raw, 0, column.cbData);
                return Make(id, Convert(type, raw));
            }
            uint hnid = BitConverter.ToUInt32(block, offset + column.ibData);
            return Make(id, Variable(id, type, hnid, pc, fourK, nid =>
            {
                IEnumerable<byte[]> chain = getBlocks(subnodes, nid);
                return chain == null ? null : chain.SelectMany(b => b).ToArray();
            }));
        }

        private static object Variable(PropertyID id, ushort type, uint hnid, PropertyContextReader pc, bool fourK, Func<uint, byte[]> readSubnode)
        {
            Hnid value = new Hnid { value = hnid };
            if (!value.a())
            {
                if (type == PtypObject)
                {
                    return new EmbeddedMessage(new AttachDataObject(hnid));
                }
                if (type == PtypBinary && id == PropertyID.PidTagAttachDataBinary)
                {
                    // Attachment data stays in its subnode until it is written out.
                    return new AttachDataObject(hnid);
                }
                return Convert(type, readSubnode(hnid) ?? new byte[0]);
            }

            byte[] raw = hnid == 0 ? new byte[0] : pc.ReadBytes(value.B().Value) ?? new byte[0];
            if (type == PtypObject)
            {
                return new EmbeddedMessage(new AttachDataObject(BitConverter.ToUInt32(raw, 0)));
            }
            return Convert(type, raw);
        }

        private static bool IsInline(ushort type)
        {
            return type == 0x0001 || type == 0x0002 || type == 0x0003 || type == 0x0004 || type == 0x000A || type == 0x000B;
        }

        private static bool IsFixed(ushort type)
        {
            return IsInline(type) || type == 0x0005 || type == 0x0006 || type == 0x0007 || type == 0x0014 || type == 0x0040;
        }

        private static BaseProperty Make(PropertyID id, object value)
        {
            ValueProperty<object> property = new ValueProperty<object>();
            property.SetPropertyId(id);
            property.SetTypedValue(value);
            return property;
        }

        /// <summary>The value of one property type from its bytes.</summary>
        internal static object Convert(ushort type, byte[] raw)
        {
            switch (type)
            {
                case 0x0001: return null;
                case 0x0002: return BitConverter.ToInt16(raw, 0);
                case 0x0003:
                case 0x000A: return BitConverter.ToInt32(raw, 0);
                case 0x0004: return BitConverter.ToSingle(raw, 0);
                case 0x0005:
                case 0x0007: return BitConverter.ToDouble(raw, 0);
                case 0x0006:
                case 0x0014: return BitConverter.ToInt64(raw, 0);
                case 0x000B: return raw[0] != 0;
                case 0x0040: return DateTime.FromFileTimeUtc(BitConverter.ToInt64(raw, 0));
                case 0x0048: return new Guid(raw.Take(16).ToArray());
                case 0x001F: return Encoding.Unicode.GetString(raw).TrimEnd('\0');
                case 0x001E: return Encoding.GetEncoding(1252).GetString(raw).TrimEnd('\0');
                case 0x1002: return Enumerable.Range(0, raw.Length / 2).Select(i => BitConverter.ToInt16(raw, i * 2)).ToArray();
                case 0x1003: return Enumerable.Range(0, raw.Length / 4).Select(i => BitConverter.ToInt32(raw, i * 4)).ToArray();
                case 0x1014: return Enumerable.Range(0, raw.Length / 8).Select(i => BitConverter.ToInt64(raw, i * 8)).ToArray();
                case 0x1040: return Enumerable.Range(0, raw.Length / 8).Select(i => DateTime.FromFileTimeUtc(BitConverter.ToInt64(raw, i * 8))).ToArray();
                case 0x1048: return Enumerable.Range(0, raw.Length / 16).Select(i => new Guid(raw.Skip(i * 16).Take(16).ToArray())).ToArray();
                case 0x101F: return Items(raw).Select(b => Encoding.Unicode.GetString(b).TrimEnd('\0')).ToArray();
                case 0x101E: return Items(raw).Select(b => Encoding.GetEncoding(1252).GetString(b).TrimEnd('\0')).ToArray();
                case 0x1102: return Items(raw).ToArray();
                default: return raw;
            }
        }

        /// <summary>The items of a variable-size multi-value: a count, the offsets, then the data.</summary>
        private static IEnumerable<byte[]> Items(byte[] raw)
        {
            int count = raw.Length < 4 ? 0 : BitConverter.ToInt32(raw, 0);
            for (int i = 0; i < count; i++)
            {
                int start = BitConverter.ToInt32(raw, 4 + i * 4);
                int end = i + 1 < count ? BitConverter.ToInt32(raw, 8 + i * 4) : raw.Length;
                yield return StructReader.Slice(raw, start, end - start);
            }
        }
    }

    /// <summary>
    /// Entry ids of PST items: four flag bytes, the store's record key (16 bytes) and the node id,
    /// written as hexadecimal text.
    /// </summary>
    internal static class EntryIdCodec
    {
        internal static string A(byte[] storeRecordKey, AttachDataObject nid)
        {
            byte[] entryId = new byte[24];
            if (storeRecordKey != null)
            {
                Buffer.BlockCopy(storeRecordKey, 0, entryId, 4, Math.Min(16, storeRecordKey.Length));
            }
            Buffer.BlockCopy(BitConverter.GetBytes(nid.GetValue()), 0, entryId, 20, 4);
            return BitConverter.ToString(entryId).Replace("-", string.Empty);
        }

        internal static AttachDataObject a(string entryId)
        {
            if (entryId == null || entryId.Length < 8)
            {
                throw new ArgumentException(nameof(entryId));
            }
            return new AttachDataObject(BitConverter.ToUInt32(Enumerable.Range(0, 4).Select(i => System.Convert.ToByte(entryId.Substring(entryId.Length - 8 + i * 2, 2), 16)).ToArray(), 0));
        }
    }
}
