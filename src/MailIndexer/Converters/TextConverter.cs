/*
 * Reads plain text from a byte array or a stream with a StreamReader, which honours a byte order
 * mark and otherwise decodes as UTF-8. ExtentionsSupported accepts "txt" and "css" in any case,
 * with or without a leading dot.
 */
using System;
using System.Linq;
using System.IO;

namespace MailIndexer.Converters
{
    public class TextConverter
    {
        public static string Convert(byte[] data)
        {
            string text = null;
            using (MemoryStream stream = new MemoryStream(data))
            {
                stream.Position = 0;
                StreamReader sr = new StreamReader(stream);
                text = sr.ReadToEnd();
                sr.Close();
            }
            return text;
        }

        /// <summary>
        /// Reads from the stream's current position to its end.
        /// </summary>
        public static string Convert(Stream stream)
        {
            StreamReader sr = new StreamReader(stream);
            return sr.ReadToEnd();            
        }

        public static bool ExtentionsSupported(string ext)
        {
            string[] exts = new string[] { "txt", "css" };
            if (exts.Contains(ext.ToLower().Trim('.')))
                return true;
            return false;
        }
    }
}
