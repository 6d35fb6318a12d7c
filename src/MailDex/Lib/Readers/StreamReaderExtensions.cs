/*
 * Recovers the byte position a StreamReader has actually consumed by reading its private buffer
 * state through reflection. The static constructor resolves three instance fields once by name,
 * and each ActualPosition call reads them to discount characters that are buffered but not yet
 * read.
 */
using App.Resources;
using MailDex.Lib.Readers;
using System.IO;
using System.Reflection;

namespace MailDex.Lib.Readers
{
    public static class StreamReaderExtensions
    {
        readonly static FieldInfo _charPosField;
        readonly static FieldInfo _charLenField;
        readonly static FieldInfo _charBufferField;

        static StreamReaderExtensions()
        {
            _charPosField = typeof(StreamReader).GetField(StringTable.CachedString20(), BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
            string keyPart = string.Empty;

            // If the unprefixed name is not found, all three lookups use the same prefix, so the
            // fields share one naming scheme.
            if (_charPosField == null) {
                keyPart = StringTable.CachedString12();
                _charPosField = typeof(StreamReader).GetField(keyPart + StringTable.CachedString20(), BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
            }

            _charLenField = typeof(StreamReader).GetField(keyPart + StringTable.CachedString21(), BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
            _charBufferField = typeof(StreamReader).GetField(keyPart + StringTable.CachedString22(), BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
        }

        /// <summary>
        /// Returns the current position in the stream from the buffered StreamReader as opposed to the BaseStream.
        /// </summary>
        public static long ActualPosition(this StreamReader reader)
        {
            char[] chars = (char[])_charBufferField.GetValue(reader);
            int charLen = (int)_charLenField.GetValue(reader);
            int charPos = (int)_charPosField.GetValue(reader);
            // Unread characters run from charPos up to charLen, and their encoded size is
            // subtracted from the base stream position; with position 100, charPos 4 and charLen
            // 10 in a one-byte encoding, this gives 94.
            return reader.BaseStream.Position - reader.CurrentEncoding.GetByteCount(chars, charPos, charLen - charPos);
        }
    }
}
