/*
 * Holds shared definitions and no running logic: a packed fixed-size bitmap struct, small state
 * enums, enums of fixed numeric codes, and interfaces for row and column counts, message owners
 * and flag sources, and property details. The enums have explicit values, so casting a raw integer
 * gives the matching member.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Interop;
using MailDex.Lib.PST.LTP.Structs;

namespace Catalog;

/// <summary>
/// Pack = 1 leaves out padding, and ByValArray with SizeConst = 128 marshals Words inline, so the
/// struct takes 128 × 4 = 512 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct BitmapBlock
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    internal uint[] Words;
}

internal enum ItemState
{
    Unset,
    Set,
    Locked
}

internal enum ToggleState
{
    Off,
    On
}

/// <summary>
/// The offsets are not evenly spaced (steps of 16, 16, 16, 9, 7, 9, 7, 16), so they can't be worked
/// out from a position.
/// </summary>
internal enum ColumnOffset
{
    LowStart = 108,
    LowAlt = 124,
    MidStart = 140,
    MidAlt = 156,
    HighStart = 165,
    HighAlt = 172,
    TopStart = 181,
    TopAlt = 188,
    MaxStart = 204
}

/// <summary>
/// This has the same names and values as ItemState but is a separate type, so converting between
/// them needs a cast.
/// </summary>
internal enum SortOrder
{
    Unset,
    Set,
    Locked
}

/// <summary>
/// SpecialName only sets a metadata flag. These are still called as ordinary methods.
/// </summary>
internal interface IRecordCounts
{
    [SpecialName]
    uint GetRowCount();

    [SpecialName]
    uint GetColumnCount();
}

internal enum Visibility
{
    Hidden,
    Shown
}

/// <summary>
/// Each kind is followed by its Retry variant, which is one higher, so the Retry codes are the odd
/// values 129, 131 and 133.
/// </summary>
internal enum ErrorCode
{
    Failure = 128,
    FailureRetry = 129,
    Timeout = 130,
    TimeoutRetry = 131,
    Denied = 132,
    DeniedRetry = 133,
    Unknown = 134
}

internal interface IMessageAccess
{
    [SpecialName]
    AttachDataObject Owner();

    [SpecialName]
    IFlagSource Head();

    [SpecialName]
    IFlagSource Tail();
}

internal interface IPropertyInfo
{
    ushort Id { get; }

    [SpecialName]
    byte? a();

    [SpecialName]
    HeapId? B();
}

/// <summary>
/// Each plain kind is even and its Short variant is odd, so value &amp; 1 is 1 only for Short
/// kinds.
/// </summary>
internal enum BlockKind
{
    Empty,
    EmptyShort,
    Byte,
    ByteShort,
    Word,
    WordShort,
    Dword,
    DwordShort,
    Qword,
    QwordShort,
    Float,
    FloatShort,
    Double,
    DoubleShort,
    Text,
    TextShort
}

internal interface IPropertyEntry
{
    [SpecialName]
    PropertyID PropertyId();

    [SpecialName]
    PropertyTag Kind();
}

/// <summary>
/// The values are not in order and two fall below FirstTag, so match tags by exact value, not by
/// range.
/// </summary>
internal enum PropertyTag
{
    FirstTag = 2,
    FirstTagAlt = 3,
    SecondTag = 4,
    SecondTagAlt = 5,
    ThirdTag = 6,
    ThirdTagAlt = 7,
    FourthTag = 10,
    FourthTagAlt = 11,
    FifthTag = 20,
    FifthTagAlt = 31,
    SixthTag = 30,
    SixthTagAlt = 64,
    SeventhTag = 72,
    SeventhTagAlt = 251,
    EighthTag = 253,
    EighthTagAlt = 254,
    NinthTag = 258,
    NinthTagAlt = 4098,
    TenthTag = 4099,
    TenthTagAlt = 4100,
    EleventhTag = 4101,
    EleventhTagAlt = 4102,
    TwelfthTag = 4103,
    TwelfthTagAlt = 4116,
    ThirteenthTag = 4127,
    ThirteenthTagAlt = 4126,
    FourteenthTag = 4160,
    FourteenthTagAlt = 4168,
    FifteenthTag = 4354,
    FifteenthTagAlt = 0,
    SixteenthTag = 1,
    SixteenthTagAlt = 13
}

internal enum ObjectKind
{
    Primary = 14847,
    Secondary = 4095,
    Tertiary = 26610,
    Quaternary = 26611,
    Quinary = 3616,
    Senary = 14084
}

/// <summary>
/// Values 3 and 4 have no name, so a raw 3 or 4 cast to this type is an unnamed member.
/// </summary>
internal enum RowState
{
    Idle,
    Active,
    Paused,
    Closed = 5
}
