/*
 * The marshal helpers of the PST engine (StructReader): fixed-layout records read from byte arrays,
 * and byte ranges cut from them; the file format versions (PstVersions); the node id (AttachDataObject, called NodeId
 * by the reader) and the header members the node layer reads (HeaderType).
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Interop
{
    internal static class StructReader
    {
        /// <summary>The index-th record of type T that starts offset bytes into data.</summary>
        internal static T Read<T>(byte[] data, int index, int offset)
        {
            return Read<T>(data, offset + index * Marshal.SizeOf(typeof(T)));
        }

        /// <summary>The record of type T at offset; bytes past the end of data read as zero.</summary>
        internal static T Read<T>(byte[] data, int offset)
        {
            int size = Marshal.SizeOf(typeof(T));
            byte[] buffer = new byte[size];
            Buffer.BlockCopy(data, offset, buffer, 0, Math.Max(0, Math.Min(size, data.Length - offset)));
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        internal static byte[] Slice(byte[] data, long offset, int count)
        {
            byte[] result = new byte[count];
            Buffer.BlockCopy(data, (int)offset, result, 0, count);
            return result;
        }

        /// <summary>Every whole record of type T from offset to the end of data.</summary>
        internal static IEnumerable<T> ReadAll<T>(byte[] data, int offset)
        {
            int size = Marshal.SizeOf(typeof(T));
            for (int at = offset; data != null && at + size <= data.Length; at += size)
            {
                yield return Read<T>(data, at);
            }
        }
    }

    /// <summary>The header's wVer values: 14 and 15 ANSI, 23 Unicode, 36 Unicode with 4K pages.</summary>
    internal static class PstVersions
    {
        internal const ushort Ansi = 14;
        internal const ushort AnsiAlt = 15;
        internal const ushort Unicode = 23;
        internal const ushort Unicode4K = 36;
    }

    /// <summary>
    /// A node id (NID): the low 5 bits are the node type, the rest the index.
    /// </summary>
    internal struct AttachDataObject
    {
        private readonly uint value;

        internal AttachDataObject(uint nid)
        {
            value = nid;
        }

        internal AttachDataObject(JobCommand type, uint nid)
        {
            value = (nid & ~0x1Fu) | ((uint)type & 0x1Fu);
        }

        internal AttachDataObject(JobCommand type, AttachDataObject nid) : this(type, nid.value)
        {
        }

        internal uint GetValue() => value;

        internal uint A() => value;

        internal JobCommand qw => (JobCommand)(value & 0x1Fu);

        internal JobCommand NodeType => qw;

        internal static AttachDataObject FromEntryId(string entryId) => Catalog.EntryIdCodec.a(entryId);

        public override string ToString() => "0x" + value.ToString("X");
    }

    /// <summary>The members of a file header that the node layer reads.</summary>
    internal interface HeaderType
    {
        ushort Version();

        byte CryptMethod();

        ulong NodeTreeOffset();

        ulong BlockTreeOffset();
    }

    /// <summary>The empty marker of the page bundles below.</summary>
    internal interface IPayload
    {
    }
}

namespace Interop
{
    internal static class ByteReader
    {
        internal static byte[] Slice(byte[] data, long offset, int count) => StructReader.Slice(data, offset, count);

        internal static byte[] Slice(byte[] data, int offset, int count) => StructReader.Slice(data, offset, count);
    }
}
