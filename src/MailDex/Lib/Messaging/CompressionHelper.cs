/*
 * Decompresses a message's compressed RTF body (MS-OXRTFCP): "LZFu" data runs against a 4096-byte
 * dictionary that starts with the format's fixed RTF prefix; "MELA" data is stored uncompressed.
 */
using System;
using System.IO;
using System.Text;

namespace MailDex.Lib.Messaging
{
    /// <summary>
    /// The header is 16 bytes: compressed size, raw size and a type tag at offsets 0, 4 and 8. The
    /// fourth field is never read.
    /// </summary>
    internal static class CompressionHelper
    {
        private const uint Compressed = 0x75465A4C;
        private const uint Uncompressed = 0x414C454D;
        private const string Prefix = "{\\rtf1\\ansi\\mac\\deff0\\deftab720{\\fonttbl;}{\\f0\\fnil \\froman \\fswiss \\fmodern \\fscript \\fdecor MS Sans SerifSymbolArialTimes New RomanCourier{\\colortbl\\red0\\green0\\blue0\r\n\\par \\pard\\plain\\f0\\fs20\\b\\i\\u\\tab\\tx";

        internal static byte[] DecompressRTF(byte[] data)
        {
            if (data == null || data.Length < 16)
            {
                throw new InvalidDataException();
            }

            int compressedSize = BitConverter.ToInt32(data, 0);
            int rawSize = BitConverter.ToInt32(data, 4);
            uint type = BitConverter.ToUInt32(data, 8);
            // The compressed size is taken as counting from just after the first field, so data
            // ends at that size plus 4, clipped to the buffer length.
            int end = Math.Min(data.Length, compressedSize + 4);
            if (type == Uncompressed)
            {
                // Stored data is copied from offset 16, up to the smaller of rawSize and the bytes
                // actually present.
                byte[] raw = new byte[Math.Min(rawSize, data.Length - 16)];
                Buffer.BlockCopy(data, 16, raw, 0, raw.Length);
                return raw;
            }
            if (type != Compressed)
            {
                throw new InvalidDataException();
            }

            byte[] dictionary = new byte[4096];
            byte[] prefix = Encoding.ASCII.GetBytes(Prefix);
            Buffer.BlockCopy(prefix, 0, dictionary, 0, prefix.Length);
            // Dictionary writes start right after the preloaded prefix and wrap modulo 4096.
            int write = prefix.Length;
            MemoryStream output = new MemoryStream(rawSize);
            int at = 16;
            while (at < end)
            {
                // Each control byte covers up to eight items, read from the low bit up: a 0 bit is
                // one literal byte and a 1 bit is a two-byte reference.
                int control = data[at++];
                for (int bit = 0; bit < 8 && at < end; bit++)
                {
                    if ((control & (1 << bit)) == 0)
                    {
                        byte b = data[at++];
                        output.WriteByte(b);
                        dictionary[write] = b;
                        write = (write + 1) % 4096;
                        continue;
                    }
                    // A reference cut short by the end of data ends decoding with the output so
                    // far.
                    if (at + 1 >= end)
                    {
                        return output.ToArray();
                    }
                    // The reference is big-endian: bytes 0x12 0x34 give 0x1234, which is offset
                    // 0x123 (291) and length 4 + 2 = 6.
                    int reference = (data[at] << 8) | data[at + 1];
                    at += 2;
                    int offset = reference >> 4;
                    int length = (reference & 0xF) + 2;
                    // A reference whose offset equals the current write position is treated as the
                    // end of the data.
                    if (offset == write)
                    {
                        return output.ToArray();
                    }
                    for (int i = 0; i < length; i++)
                    {
                        // Copied bytes are written back into the same dictionary while it is being
                        // read. A reference that starts just behind the write position therefore
                        // repeats bytes it has only just written.
                        byte b = dictionary[(offset + i) % 4096];
                        output.WriteByte(b);
                        dictionary[write] = b;
                        write = (write + 1) % 4096;
                    }
                }
            }
            return output.ToArray();
        }
    }
}
