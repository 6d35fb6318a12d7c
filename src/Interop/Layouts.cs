/*
 * Declares fixed binary layouts for the interop marshaler, along with enums and read-only accessor
 * interfaces. The ByValArray counts set how many bytes each array takes when marshaled, so field
 * order and array sizes define every offset. Most page-like structs add up to exactly 512 bytes,
 * and the index tables add up to 4096. Structs nest: FrameHeader holds PageTag arrays and a
 * Trailer, and the PropertyMapping bundles wrap Interop frames. The interfaces chain together:
 * IDisplayInfo and IChecksumSource expose an IMetaSource, which exposes an IFlagSource, and
 * IDeviceState exposes an IStatusReader.
 */
using System;

namespace Interop
{
	/// <summary>
	/// When marshaled, this starts with a 4-byte Signature and 496 payload bytes, so Item begins at
	/// offset 500; the total size depends on ItemInfo.
	/// </summary>
	internal struct ChunkHeader
	{
		[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
		internal byte[] Signature;
		[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 496)]
		internal byte[] Payload;
		internal global::PropertyMapping.ItemInfo Item;
	}
	/// <summary>
	/// A single ulong field, so it marshals as exactly 8 bytes.
	/// </summary>
	internal struct Stamp
	{
		public ulong Value;
	}
	/// <summary>
	/// Its first four fields match ShortRecord, so both read the same bytes up to Detail; only the
	/// trailing 8-byte Length differs.
	/// </summary>
	internal struct VersionInfo
	{
		internal ushort Major;
		internal ushort Minor;
		internal uint Flags;
		internal global::PropertyMapping.RecordDetail Detail;
		internal ulong Length;
	}
	internal interface IMetaSource
	{[global::System.Runtime.CompilerServices.SpecialName]IFlagSource A();[global::System.Runtime.CompilerServices.SpecialName]ulong a();}
	internal interface IDisplayInfo
	{[global::System.Runtime.CompilerServices.SpecialName]IMetaSource Meta();
	[global::System.Runtime.CompilerServices.SpecialName]ushort Width();[global::System.Runtime.CompilerServices.SpecialName]ushort Height();
		[global::System.Runtime.CompilerServices.SpecialName]ushort Depth();[global::System.Runtime.CompilerServices.SpecialName]bool IsEnabled();}
	#pragma warning disable CS0169
	#pragma warning disable CS0649
	internal struct FrameHeader
	{private byte Kind;private byte Level;private ushort Reserved;private uint Padding;[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 119)]
		private PageTag[] Tags;[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 12)]private byte[] Filler;private Trailer Tail;}
	/// <summary>
	/// Sizes 1+1+2+4+8 make 16 bytes; the ulong Id is the only difference from the 12-byte
	/// FrameTrailer.
	/// </summary>
	internal struct Trailer
	{private byte Kind;private byte KindCheck;private ushort Signature;private uint Crc;private ulong Id;}
	/// <summary>
	/// 496 data bytes plus a 16-byte tail make one 512-byte page.
	/// </summary>
	internal struct DataPage
	{[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 496)]
		private byte[] Data;[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 16)]
		private byte[] Tail;}
	/// <summary>
	/// Its layout is identical to DataPage, so the same 512 bytes can be marshaled into either
	/// type.
	/// </summary>
	internal struct BackupDataPage
	{[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 496)]
		private byte[] Data;[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 16)]
		private byte[] Tail;}
	/// <summary>
	/// Pack = 1 removes padding: Version is at offset 0, and the four ulong times fill offsets 4 to
	/// 35. Start and End follow, and the last 4 bytes hold Priority, Flags and Count.
	/// </summary>
	[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	internal struct RangeHeader
	{
		internal uint Version;
		internal ulong Created;
		internal ulong Modified;
		internal ulong Accessed;
		internal ulong Expires;
		internal global::PropertyMapping.TimeRange Start;
		internal global::PropertyMapping.TimeRange End;
		internal byte Priority;
		internal byte Flags;
		internal ushort Count;
	}
	/// <summary>
	/// Reading, Writing and Locked are separate bits, so for example Reading | Locked is 0x11.
	/// There is no Flags attribute, so ToString prints a combined value as a number.
	/// </summary>
	internal enum AccessMode
	{
		None = 0, Reading = 1, Writing = 2, Locked = 0x10
	}
	/// <summary>
	/// These values are not single bits, so mask tests overlap: 0x61 &amp; 0x21 equals 0x21, which
	/// means a check for First also matches FirstAlt. Compare values with == instead.
	/// </summary>
	internal enum StatusFlags
	{
		First = 0x21, FirstAlt = 0x61, Second = 0xa1, SecondAlt = 0xc1, Third = 0x122, ThirdAlt = 0x1e1, Fourth = 0x201, FourthAlt = 0x241, Fifth = 0x261, FifthAlt = 0x281, Sixth = 0x2a1, SixthAlt = 0x2e1,
		Seventh = 0x301, SeventhAlt = 0x321, Eighth = 0x671, EighthAlt = 0x692
	}
	/// <summary>
	/// With Pack = 1, the fixed fields take 8+16+10+6 = 40 bytes, and the nine uints bring that to
	/// 76.
	/// </summary>
	[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	internal struct FileHeader
	{
		[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 8)]
		internal byte[] Magic;
		[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 16)]
		internal byte[] Id;
		internal ushort Major;
		internal ushort Minor;
		internal ushort Build;
		internal ushort Revision;
		internal ushort Flags;
		[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 6)]
		internal byte[] Reserved;
		internal uint Size;
		internal uint Checksum;
		internal uint Created;
		internal uint Modified;
		internal uint Accessed;
		internal uint Crc;
		internal uint Count;
		internal uint Extra;
		internal uint Capacity;
		/// <summary>
		/// 109 uints take 436 bytes starting at offset 76, ending the header at exactly 512.
		/// </summary>
		[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 109)]
		internal uint[] Entries;
	}
	/// <summary>
	/// Data takes the first 496 bytes, and Block follows it.
	/// </summary>
	internal struct SlotRecord
	{
		[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 496)]
		private byte[] Data;
		[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
		private global::PropertyMapping.DataBlock Block;
	}
	internal interface IStatusReader
	{[global::System.Runtime.CompilerServices.SpecialName]byte Code();[global::System.Runtime.CompilerServices.SpecialName]byte Level();
		[global::System.Runtime.CompilerServices.SpecialName]ushort Width();[global::System.Runtime.CompilerServices.SpecialName]uint Index();[global::System.Runtime.CompilerServices.SpecialName]ulong Total();}
	/// <summary>
	/// This is VersionInfo without the trailing Length field.
	/// </summary>
	internal struct ShortRecord
	{
		internal ushort Major;
		internal ushort Minor;
		internal uint Flags;
		internal global::PropertyMapping.RecordDetail Detail;
	}
	internal struct SubHeader
	{
		internal ushort Major;
		internal ushort Minor;
		internal uint Size;
		internal global::PropertyMapping.AnsiBlockLinks Sub;
	}
	internal interface IDeviceState
	{[global::System.Runtime.CompilerServices.SpecialName]byte[] Data();
		[global::System.Runtime.CompilerServices.SpecialName]ushort Width();[global::System.Runtime.CompilerServices.SpecialName]ushort Height();
		[global::System.Runtime.CompilerServices.SpecialName]byte Mode();[global::System.Runtime.CompilerServices.SpecialName]byte Status();[global::System.Runtime.CompilerServices.SpecialName]IStatusReader Reader();}
	internal interface IChecksumSource
	{[global::System.Runtime.CompilerServices.SpecialName]ulong Checksum();[global::System.Runtime.CompilerServices.SpecialName]IMetaSource Meta();}
	internal interface ISizeInfo
	{[global::System.Runtime.CompilerServices.SpecialName]ulong Total();[global::System.Runtime.CompilerServices.SpecialName]ulong Used();
		[global::System.Runtime.CompilerServices.SpecialName]ulong Free();[global::System.Runtime.CompilerServices.SpecialName]uint Count();}
	/// <summary>
	/// Marshals as 4 bytes, so every PageTag array grows in 4-byte steps.
	/// </summary>
	internal struct PageTag
	{[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
		private byte[] Bytes;}
	/// <summary>
	/// This is FrameHeader's 512 bytes arranged differently: 120 tags × 4 = 480, plus 8 + 12 + a
	/// 12-byte FrameTrailer.
	/// </summary>
	internal struct FrameRecord
	{private byte Kind;private byte Level;private ushort Reserved;private uint Padding;[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 120)]
		private PageTag[] Tags;[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 12)]private byte[] Filler;private FrameTrailer Tail;}
	/// <summary>
	/// Sizes 1+1+2+4+4 make 12 bytes, because Id is a uint here rather than a ulong.
	/// </summary>
	internal struct FrameTrailer
	{private byte Kind;private byte KindCheck;private ushort Signature;private uint Crc;private uint Id;}
	/// <summary>
	/// A 4-byte header, 496 data bytes and a 12-byte tail make 512.
	/// </summary>
	internal struct SectorBuffer
	{[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
		private byte[] Header;[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 496)]
		private byte[] Data;[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 12)]
		private byte[] Tail;}
	/// <summary>
	/// Its layout is identical to SectorBuffer.
	/// </summary>
	internal struct BackupSectorBuffer
	{[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)]
		private byte[] Header;[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 496)]
		private byte[] Data;[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 12)]
		private byte[] Tail;}
	/// <summary>
	/// Pack = 1 places the five uints at offsets 0 to 19, then Min and Max, then 4 bytes for Mode,
	/// Layer and Flags.
	/// </summary>
	[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	internal struct Viewport
	{
		internal uint X;
		internal uint Y;
		internal uint Width;
		internal uint Height;
		internal uint Depth;
		internal global::PropertyMapping.Bounds Min;
		internal global::PropertyMapping.Bounds Max;
		internal byte Mode;
		internal byte Layer;
		internal ushort Flags;
	}
	internal interface IFlagSource
	{
		[global::System.Runtime.CompilerServices.SpecialName]
		bool a();
		[global::System.Runtime.CompilerServices.SpecialName]
		bool IsBusy();
		[global::System.Runtime.CompilerServices.SpecialName]
		ulong b();
		[global::System.Runtime.CompilerServices.SpecialName]
		ulong Finished();
	}
	/// <summary>
	/// The numbering skips 9 and jumps from 19 to 0x1F (31). An integer cast from input such as 9
	/// or 25 yields an unnamed value, which Enum.IsDefined can detect.
	/// </summary>
	internal enum JobCommand
	{
		Idle = 0,
		Start = 1,
		Pause = 2,
		Resume = 3,
		Stop = 4,
		Reset = 5,
		Abort = 6,
		Retry = 7,
		Skip = 8,
		Wait = 10,
		Flush = 11,
		Sync = 12,
		Commit = 13,
		Rollback = 14,
		Lock = 15,
		Unlock = 16,
		Open = 17,
		Close = 18,
		Read = 19,
		Write = 0x1F
	}
	/// <summary>
	/// The same 496-byte prefix as SlotRecord, but with internal fields, so callers can read
	/// Payload and Info directly.
	/// </summary>
	internal struct DataRecord
	{[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 496)]
		internal byte[] Payload;internal global::PropertyMapping.DataBlock Info;}
}
namespace PropertyMapping
{
	/// <summary>
	/// 1024 uints × 4 make 4096 bytes.
	/// </summary>
	[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	internal struct IndexPage
	{
		[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 1024)]
		internal uint[] Entries;
	}
	/// <summary>
	/// 1023 slots × 4 plus the 4-byte Count make 4096, the same size as IndexPage, so one slot
	/// gives way to the count.
	/// </summary>
	[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	internal struct IndexRecord
	{
		[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 1023)]
		internal uint[] Slots;
		internal uint Count;
	}
	/// <summary>
	/// A PageTag followed by a FrameHeader marshals to 4 + 512 = 516 bytes. Using the struct
	/// through IPayload boxes a copy, so changes made through the interface do not reach the
	/// original.
	/// </summary>
	internal struct RecordBundle : global::Interop.IPayload
	{
		internal global::Interop.PageTag Tag;
		internal global::Interop.FrameHeader Frame;
	}
	/// <summary>
	/// 127 entries × 4 plus Count make 512 bytes, one page-sized unit.
	/// </summary>
	[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
	internal struct SegmentTable
	{
		[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 127)]
		internal uint[] Entries;
		internal uint Count;
	}
	/// <summary>
	/// Unlike RecordBundle, this has no leading PageTag, so it is exactly the 512-byte FrameRecord.
	/// </summary>
	internal struct FrameBundle : global::Interop.IPayload
	{
		internal global::Interop.FrameRecord Frame;
	}
}
