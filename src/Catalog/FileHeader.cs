/*
 * Describes a fixed-size binary record laid out field by field with no padding, so raw bytes can
 * be marshalled straight into it; private computed properties turn the raw fields into a name,
 * enums, a Guid and timestamps.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Catalog
{
    /// <summary>
    /// With Pack = 1 the record is 128 bytes: 64 name bytes, 2 length bytes, 2 single bytes, 12 for
    /// three uints, 16 Guid bytes, 4 extra, 8 and 8 for the times, then 4 and 8.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct FileHeader
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        internal byte[] NameBytes;

        internal ushort NameLength;

        byte stateValue;

        byte visibilityValue;

        uint value1;

        uint value2;

        uint value3;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        byte[] guidBytes;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        byte[] extraBytes;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        byte[] firstTimeBytes;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        byte[] secondTimeBytes;

        uint value4;

        ulong value5;

        /// <summary>
        /// NameLength counts bytes of UTF-16 text, so a 5-character name has length 10; a value
        /// above 64 makes GetString throw.
        /// </summary>
        string Name => Encoding.Unicode.GetString(NameBytes, 0, NameLength);

        RowState State => (RowState)stateValue;

        Visibility Visibility => (Visibility)visibilityValue;

        Guid Id => new Guid(guidBytes);

        DateTimeOffset FirstTime => DateTimeOffset.FromFileTime(BitConverter.ToInt64(firstTimeBytes, 0));

        DateTimeOffset SecondTime => DateTimeOffset.FromFileTime(BitConverter.ToInt64(secondTimeBytes, 0));
    }
}
