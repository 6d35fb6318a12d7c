/*
 * The on-disk records of the PST engine in their fixed layouts (MS-PST): the heap-on-node headers,
 * the property context record, the page trailers (ItemInfo ANSI, DataBlock
 * Unicode), the Unicode block references and the Unicode and 4K-page B-tree records. Each is read
 * with Interop.StructReader from a byte array, so field order and sizes give every offset.
 */
using System.Runtime.InteropServices;
using Catalog;
using Interop;
using MailDex.Lib.PST.LTP.Structs;

namespace PropertyMapping
{
    /// <summary>HNHDR, the header of a heap's first block.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct HeapHeader : IPropertyInfo
    {
        internal ushort ibHnpm;
        internal byte bSig;
        internal byte bClientSig;
        internal HeapId hidUserRoot;
        internal uint rgbFillLevel;

        public ushort Id => ibHnpm;
        public byte? a() => bClientSig;
        public HeapId? B() => hidUserRoot;
    }

    /// <summary>HNPAGEHDR, the header of a heap's further blocks.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct HeapPageHeader : IPropertyInfo
    {
        internal ushort ibHnpm;

        public ushort Id => ibHnpm;
        public byte? a() => null;
        public HeapId? B() => null;
    }

    /// <summary>HNBITMAPHDR, the header of block 8 and every 128th block after it.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct HeapBitmapHeader : IPropertyInfo
    {
        internal ushort ibHnpm;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        internal byte[] rgbFillLevel;

        public ushort Id => ibHnpm;
        public byte? a() => null;
        public HeapId? B() => null;
    }

    /// <summary>PC BTH record: property id, property type, value or HNID.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct PropertyRecord
    {
        internal ushort wPropId;
        internal ushort wPropType;
        internal uint dwValueHnid;

        internal PropertyID A() => (PropertyID)wPropId;
    }

    /// <summary>ANSI PAGETRAILER.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ItemInfo : IStatusReader
    {
        internal byte ptype;
        internal byte ptypeRepeat;
        internal ushort wSig;
        internal uint bid;
        internal uint dwCRC;

        public byte Code() => ptype;
        public byte Level() => ptypeRepeat;
        public ushort Width() => wSig;
        public uint Index() => dwCRC;
        public ulong Total() => bid;
    }

    /// <summary>Unicode PAGETRAILER.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct DataBlock : IStatusReader
    {
        internal byte ptype;
        internal byte ptypeRepeat;
        internal ushort wSig;
        internal uint dwCRC;
        internal ulong bid;

        public byte Code() => ptype;
        public byte Level() => ptypeRepeat;
        public ushort Width() => wSig;
        public uint Index() => dwCRC;
        public ulong Total() => bid;
    }

    /// <summary>Unicode BID: bit 1 marks an internal block (XBLOCK, SLBLOCK).</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct UnicodeBid : IFlagSource
    {
        internal ulong bid;

        internal UnicodeBid(ulong bid)
        {
            this.bid = bid;
        }

        public bool a() => (bid & 2) == 0;
        public bool IsBusy() => false;
        public ulong b() => bid;
        public ulong Finished() => bid;
    }

    /// <summary>ANSI BID, as the XBLOCK header's first link (Interop.SubHeader).</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct AnsiBlockLinks
    {
        internal uint bid;
    }

    /// <summary>Unicode BREF: a block id and its file offset.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct RecordDetail : IMetaSource
    {
        internal ulong bid;
        internal ulong ib;

        public IFlagSource A() => new UnicodeBid(bid);
        public ulong a() => ib;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct TimeRange
    {
        internal ulong Value;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct Bounds
    {
        internal uint Value;
    }

    /// <summary>Unicode BTPAGE (512 bytes).</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct UnicodePage : IDeviceState
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 488)]
        internal byte[] rgentries;
        internal byte cEnt;
        internal byte cEntMax;
        internal byte cbEnt;
        internal byte cLevel;
        internal uint dwPadding;
        internal DataBlock pageTrailer;

        public byte[] Data() => rgentries;
        public ushort Width() => cEnt;
        public ushort Height() => cEntMax;
        public byte Mode() => cbEnt;
        public byte Status() => cLevel;
        public IStatusReader Reader() => pageTrailer;
    }

    /// <summary>BTPAGE of a file with 4K pages (4096 bytes).</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct FourKBTreePage : IDeviceState
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4056)]
        internal byte[] rgentries;
        internal ushort cEnt;
        internal ushort cEntMax;
        internal byte cbEnt;
        internal byte cLevel;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        internal byte[] dwPadding;
        internal DataBlock pageTrailer;
        internal ulong qwReserved;

        public byte[] Data() => rgentries;
        public ushort Width() => cEnt;
        public ushort Height() => cEntMax;
        public byte Mode() => cbEnt;
        public byte Status() => cLevel;
        public IStatusReader Reader() => pageTrailer;
    }

    /// <summary>Unicode NBTENTRY.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct UnicodeNbtEntry : ISizeInfo
    {
        internal ulong nid;
        internal ulong bidData;
        internal ulong bidSub;
        internal uint nidParent;
        internal uint dwPadding;

        public ulong Total() => (uint)nid;
        public ulong Used() => bidData;
        public ulong Free() => bidSub;
        public uint Count() => nidParent;
    }

    /// <summary>Unicode BBTENTRY.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct UnicodeBbtEntry : IDisplayInfo
    {
        internal RecordDetail bref;
        internal ushort cb;
        internal ushort cRef;
        internal uint dwPadding;

        public IMetaSource Meta() => bref;
        public ushort Width() => cb;
        public ushort Height() => cRef;
        public ushort Depth() => cb;
        public bool IsEnabled() => false;
    }

    /// <summary>BBTENTRY of a file with 4K pages: the block may be stored deflated (cb below cbInflated).</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct FourKBbtEntry : IDisplayInfo
    {
        internal RecordDetail bref;
        internal ushort cb;
        internal ushort cbInflated;
        internal ushort cRef;
        internal ushort wPadding;

        public IMetaSource Meta() => bref;
        public ushort Width() => cb;
        public ushort Height() => cRef;
        public ushort Depth() => cbInflated;
        public bool IsEnabled() => false;
    }

    /// <summary>Unicode BTENTRY (intermediate B-tree page entry).</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct UnicodeBtEntry : IChecksumSource
    {
        internal ulong btkey;
        internal RecordDetail bref;

        public ulong Checksum() => btkey;
        public IMetaSource Meta() => bref;
    }

    /// <summary>Unicode SLENTRY.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct UnicodeSlEntry : IMessageAccess
    {
        internal ulong nid;
        internal ulong bidData;
        internal ulong bidSub;

        public AttachDataObject Owner() => new AttachDataObject((uint)nid);
        public IFlagSource Head() => new UnicodeBid(bidData);
        public IFlagSource Tail() => new UnicodeBid(bidSub);
    }

    /// <summary>Unicode SIENTRY.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct UnicodeSiEntry : EntryTableBase
    {
        internal ulong nid;
        internal ulong bid;

        public AttachDataObject Owner() => new AttachDataObject((uint)nid);
        public IFlagSource Head() => new UnicodeBid(bid);
    }

    /// <summary>Unicode TCROWID (row index record).</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct UnicodeTableRow : IRecordCounts
    {
        internal uint dwRowID;
        internal uint dwRowIndex;

        public uint GetRowCount() => dwRowID;
        public uint GetColumnCount() => dwRowIndex;
    }
}
