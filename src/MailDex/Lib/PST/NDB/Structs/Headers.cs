/*
 * The file headers of a PST/OST file (MS-PST HEADER with its ROOT): HeaderANSI for ANSI files and
 * HeaderUnicode for Unicode files, also those with 4K pages. ReaderFactory finds the version field
 * of HeaderANSI by the name that string table slot 25 gives, so that field carries the slot's name.
 */
using System.Runtime.InteropServices;
using Interop;

namespace MailDex.Lib.PST.NDB.Structs
{
    /// <summary>
    /// Mirror the byte layout of the two PST/OST header variants, so a header buffer can be
    /// marshaled straight into a struct. Pack = 1 stops the marshaler from adding padding, so each
    /// field's offset is the sum of the field sizes before it. Both structs expose the same four
    /// accessors through HeaderType. Callers can then read the version, the encryption byte and the
    /// two tree offsets without knowing which layout was read.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct HeaderANSI : HeaderType
    {
        internal uint dwMagic;
        internal uint dwCRCPartial;
        internal ushort wMagicClient;
        /// <summary>wVer, the file format version.</summary>
        internal ushort CachedString25;
        internal ushort wVerClient;
        internal byte bPlatformCreate;
        internal byte bPlatformAccess;
        internal uint dwReserved1;
        internal uint dwReserved2;
        internal uint bidNextB;
        internal uint bidNextP;
        internal uint dwUnique;
        /// <summary>
        /// Marshals as 32 inline uints (128 bytes) rather than as a reference; changing SizeConst
        /// or the field order shifts every later offset and misreads the header.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        internal uint[] rgnid;
        internal uint dwRootReserved;
        internal uint ibFileEof;
        internal uint ibAMapLast;
        internal uint cbAMapFree;
        internal uint cbPMapFree;
        internal uint bidNBT;
        internal uint ibNBT;
        internal uint bidBBT;
        internal uint ibBBT;
        internal byte fAMapValid;
        internal byte bRootReserved;
        internal ushort wRootReserved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        internal byte[] rgbFMAndFP;
        internal byte bSentinel;
        internal byte bCryptMethod;

        public ushort Version() => CachedString25;
        public byte CryptMethod() => bCryptMethod;
        /// <summary>
        /// The ANSI offsets are 32-bit and widen to ulong here so both layouts return the same
        /// type; 0xFFFFFFFF becomes 4294967295 and is never sign-extended.
        /// </summary>
        public ulong NodeTreeOffset() => ibNBT;
        public ulong BlockTreeOffset() => ibBBT;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct HeaderUnicode : HeaderType
    {
        internal uint dwMagic;
        internal uint dwCRCPartial;
        internal ushort wMagicClient;
        internal ushort wVer;
        internal ushort wVerClient;
        internal byte bPlatformCreate;
        internal byte bPlatformAccess;
        internal uint dwReserved1;
        internal uint dwReserved2;
        /// <summary>
        /// Unicode uses 8-byte block IDs and offsets where ANSI uses 4-byte ones, so same-named
        /// fields sit at different offsets in the two structs.
        /// </summary>
        internal ulong bidUnused;
        internal ulong bidNextP;
        internal uint dwUnique;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        internal uint[] rgnid;
        internal ulong qwUnused;
        internal uint dwRootReserved;
        internal ulong ibFileEof;
        internal ulong ibAMapLast;
        internal ulong cbAMapFree;
        internal ulong cbPMapFree;
        internal ulong bidNBT;
        internal ulong ibNBT;
        internal ulong bidBBT;
        internal ulong ibBBT;
        internal byte fAMapValid;
        internal byte bRootReserved;
        internal ushort wRootReserved;
        /// <summary>
        /// Explicit four-byte padding, needed because Pack = 1 adds none; without it rgbFMAndFP,
        /// bSentinel and bCryptMethod would be read four bytes early.
        /// </summary>
        internal uint dwAlign;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        internal byte[] rgbFMAndFP;
        internal byte bSentinel;
        internal byte bCryptMethod;

        public ushort Version() => wVer;
        public byte CryptMethod() => bCryptMethod;
        public ulong NodeTreeOffset() => ibNBT;
        public ulong BlockTreeOffset() => ibBBT;
    }
}
