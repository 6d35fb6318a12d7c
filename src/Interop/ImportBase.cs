/*
 * The records of an ANSI PST file (MS-PST, 32-bit block and node ids), nested in ImportBase: the
 * B-tree page and its entries, the block reference and id, the subnode entries and the table row
 * index record. AnsiPstReader names them as the type arguments of PstReaderBase.
 */
using System.Runtime.InteropServices;
using Catalog;

namespace Interop
{
    /// <summary>
    /// The nested structs use sequential layout with one-byte packing, so each field sits at the
    /// byte offset of the on-disk record and a reader can marshal raw bytes straight into it. Each
    /// struct also implements a catalog interface whose members mostly return one field, widening
    /// byte and uint values to ushort or ulong. Some members read the same field twice, and some
    /// return a constant. Wherever an interface asks for a flag source, the block id is wrapped in
    /// AnsiBlockLinks, so the internal-block test lives in one place.
    /// </summary>
    internal class ImportBase
    {
        /// <summary>ANSI BTPAGE (512 bytes).</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct PageTrailer : IDeviceState
        {
            /// <summary>
            /// Field order and SizeConst fix every later field's offset, so changing either shifts
            /// cEnt, the other count bytes and the trailer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 496)]
            internal byte[] rgentries;
            internal byte cEnt;
            internal byte cEntMax;
            internal byte cbEnt;
            internal byte cLevel;
            internal PropertyMapping.ItemInfo pageTrailer;

            public byte[] Data() => rgentries;
            /// <summary>
            /// Width and Height widen one-byte counts, so their values stay within 0 to 255.
            /// </summary>
            public ushort Width() => cEnt;
            public ushort Height() => cEntMax;
            public byte Mode() => cbEnt;
            public byte Status() => cLevel;
            public IStatusReader Reader() => pageTrailer;
        }

        /// <summary>ANSI NBTENTRY.</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct BlockHeader : ISizeInfo
        {
            internal uint nid;
            internal uint bidData;
            internal uint bidSub;
            internal uint nidParent;

            /// <summary>
            /// Total, Used and Free widen 32-bit ids to ulong, so the upper 32 bits are always
            /// zero.
            /// </summary>
            public ulong Total() => nid;
            public ulong Used() => bidData;
            public ulong Free() => bidSub;
            public uint Count() => nidParent;
        }

        /// <summary>ANSI BREF.</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct AnsiBref : IMetaSource
        {
            internal uint bid;
            internal uint ib;

            /// <summary>
            /// Each call wraps bid in a new AnsiBlockLinks, whose a() then reports whether the
            /// block is a data block.
            /// </summary>
            public IFlagSource A() => new AnsiBlockLinks { bid = bid };
            public ulong a() => ib;
        }

        /// <summary>ANSI BBTENTRY.</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct NodeRecord : IDisplayInfo
        {
            internal AnsiBref bref;
            internal ushort cb;
            internal ushort cRef;

            public IMetaSource Meta() => bref;
            public ushort Width() => cb;
            public ushort Height() => cRef;
            /// <summary>
            /// Depth returns cb, the same value as Width.
            /// </summary>
            public ushort Depth() => cb;
            /// <summary>
            /// The constant false ignores every field.
            /// </summary>
            public bool IsEnabled() => false;
        }

        /// <summary>ANSI BTENTRY (intermediate B-tree page entry).</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct AnsiNodeRecord : IChecksumSource
        {
            internal uint btkey;
            internal AnsiBref bref;

            public ulong Checksum() => btkey;
            public IMetaSource Meta() => bref;
        }

        /// <summary>ANSI BID: bit 1 marks an internal block (XBLOCK, SLBLOCK).</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct AnsiBlockLinks : IFlagSource
        {
            internal uint bid;

            /// <summary>
            /// This tests bit 1 (value 2): bid 4 gives true, and bid 6 gives false because that bit
            /// is set.
            /// </summary>
            public bool a() => (bid & 2) == 0;
            public bool IsBusy() => false;
            /// <summary>
            /// b and Finished both return the raw id, widened.
            /// </summary>
            public ulong b() => bid;
            public ulong Finished() => bid;
        }

        /// <summary>ANSI SLENTRY.</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct AnsiPropertyContext : IMessageAccess
        {
            internal uint nid;
            internal uint bidData;
            internal uint bidSub;

            /// <summary>
            /// Each call builds a new AttachDataObject from nid.
            /// </summary>
            public AttachDataObject Owner() => new AttachDataObject(nid);
            public IFlagSource Head() => new AnsiBlockLinks { bid = bidData };
            public IFlagSource Tail() => new AnsiBlockLinks { bid = bidSub };
        }

        /// <summary>ANSI SIENTRY.</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct AnsiEntryTable : EntryTableBase
        {
            internal uint nid;
            internal uint bid;

            public AttachDataObject Owner() => new AttachDataObject(nid);
            public IFlagSource Head() => new AnsiBlockLinks { bid = bid };
        }

        /// <summary>ANSI TCROWID: the row index is 16 bits wide.</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct AnsiTableRow : IRecordCounts
        {
            /// <summary>
            /// One-byte packing keeps this record at 6 bytes with no trailing padding.
            /// </summary>
            internal uint dwRowID;
            internal ushort wRowIndex;

            public uint GetRowCount() => dwRowID;
            /// <summary>
            /// The 16-bit index widens to uint, so the column count never exceeds 65535.
            /// </summary>
            public uint GetColumnCount() => wRowIndex;
        }
    }
}
