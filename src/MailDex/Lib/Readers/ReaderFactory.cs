/*
 * Chooses and constructs the reader for a mail container, either from an explicit container type
 * or from a file's extension. The path overloads open the file read-only and pass the path on, and
 * the stream overload maps each type to its reader. For PST and OST the choice depends on a 16-bit
 * version value read from the file header.
 */
namespace MailDex.Lib.Readers
{
    using App.Resources;
    using Interop;
    using MailDex.Formats;
    using MailDex.Lib.PST.NDB.Structs;
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;

    public static class ReaderFactory
    {
        static ReaderFactory()
        {
            // Registers the legacy code pages so Encoding.GetEncoding can return encodings such as
            // windows-1252, which .NET Standard lacks by default; it runs once before any member
            // is used.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        private static MailContainerType ParseContainerType(string c)
        {
            // Strips dots and spaces, then uppercases, so ".mbox" becomes MBOX; an extension that
            // names no enum member makes Enum.Parse throw ArgumentException.
            return (MailContainerType)Enum.Parse(typeof(MailContainerType), c.Trim(new char[] { '.' }).Trim().ToUpper());
        }

        public static IReader GetReader(Stream stream, MailContainerType mailContainerType, string filePath = null)
        {
            if (mailContainerType == MailContainerType.OLM)
            {
                return new OlmArchiveReader(stream) { FilePath = filePath };
            }
            if (mailContainerType == MailContainerType.MBOX)
            {
                return new MboxReader(stream) { FilePath = filePath };
            }
            if ((mailContainerType == MailContainerType.MHT) || (mailContainerType == MailContainerType.EML))
            {
                return new EmlReader(stream) { FilePath = filePath };
            }
            if (mailContainerType == MailContainerType.EMLX)
            {
                return new EmlxReader(stream) { FilePath = filePath };
            }
            if (mailContainerType == MailContainerType.MSG)
            {
                return new MailDex.Formats.MsgReader(stream) { FilePath = filePath };
            }
            if ((mailContainerType == MailContainerType.PST) || (mailContainerType == MailContainerType.OST))
            {
                // Two exact version values go to AnsiPstReader; other values are compared against
                // two thresholds, and values below the lower one throw NotImplementedException
                // with the version in the message.
                ushort num = ReadPstVersion(stream);
                if ((num != PstVersions.Ansi) && (num != PstVersions.AnsiAlt))
                {
                    if (num >= PstVersions.Unicode4K)
                    {
                        return new Interop.FourKPstReader(stream) { FilePath = filePath };
                    }
                    if (num < PstVersions.Unicode)
                    {
                        throw new NotImplementedException(string.Format(StringTable.CachedString23(), num));
                    }
                    return new Interop.UnicodePstReader(stream) { FilePath = filePath };
                }
                return new AnsiPstReader(stream) { FilePath = filePath };
            }
            throw new ArgumentException(StringTable.CachedString24());
        }

        public static IReader GetReader(string filePath, MailContainerType mailContainerType)
        {
            // The FileStream opened here is handed to the reader and is disposed in this
            // method only when choosing or constructing the reader throws.
            FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
                return GetReader(stream, mailContainerType, filePath);
            }
            catch
            {
                stream.Dispose();
                throw;
            }
        }

        public static IReader GetReader(string filePath)
        {
            MailContainerType mailContainerType = ParseContainerType(Path.GetExtension(filePath));
            return GetReader(filePath, mailContainerType);
        }

        private static ushort ReadPstVersion(Stream c)
        {
            byte[] buffer = new byte[0x1000];
            // The field's byte offset comes from the HeaderANSI struct layout, and only enough
            // bytes to cover that offset plus the 2-byte field are read.
            int num = Marshal.OffsetOf(typeof(HeaderANSI), StringTable.CachedString25()).ToInt32();
            // Reads from the stream's current position, so the stream is expected at the file's
            // start; it is left num + 2 bytes further on when passed to the chosen reader.
            c.Read(buffer, 0, num + 2);
            return BitConverter.ToUInt16(buffer, num);
        }
    }
}
