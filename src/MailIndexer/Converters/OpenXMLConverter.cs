/*
 * Dispatches Office Open XML text extraction to the Word, spreadsheet or presentation converter,
 * working from a file path, a byte array or a stream. Extensions are compared in lowercase with
 * leading dots trimmed, so ".DOCX" and "docx" both select Word, and any other value throws
 * ArgumentException. ExtentionsSupported lets callers test an extension first.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace MailIndexer.Converters
{
    public abstract class OpenXMLConverter
    {
        public static string Convert(string filePath)
        {
            string ext = Path.GetExtension(filePath).ToLower().Trim('.');
            switch(ext)
            {
                case "docx":
                    return WordConverter.Convert(filePath);
                case "xlsx":
                    return XLSXToTextConverter.Convert(filePath);
                case "pptx":
                    return PPTToTxtConverter.Convert(filePath);
                default:
                    throw new ArgumentException("Invalid Input");
            }
        }

        /// <summary>
        /// The byte array is wrapped in a MemoryStream that is disposed only after the converter
        /// has returned its complete string.
        /// </summary>
        public static string Convert(byte[] data, string extension)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                stream.Position = 0;
                string ext = extension.ToLower().Trim('.');
                switch (ext)
                {
                    case "docx":
                        return WordConverter.Convert(stream);
                    case "xlsx":
                        return XLSXToTextConverter.Convert(stream);
                    case "pptx":
                        return PPTToTxtConverter.Convert(stream);
                    default:
                        throw new ArgumentException("Invalid Input");
                }
            }
        }

        /// <summary>
        /// Unlike the byte-array overload, this one does not reset the stream position; the caller
        /// keeps ownership of the stream.
        /// </summary>
        public static string Convert(Stream stream, string extension)
        {
            string ext = extension.ToLower().Trim('.');
            switch (ext)
            {
                case "docx":
                    return WordConverter.Convert(stream);
                case "xlsx":
                    return XLSXToTextConverter.Convert(stream);
                case "pptx":
                    return PPTToTxtConverter.Convert(stream);
                default:
                    throw new ArgumentException("Invalid Input");
            }
        }

        /// <summary>
        /// Accepts an extension in any case, with or without a leading dot; a null argument throws
        /// NullReferenceException at ToLower.
        /// </summary>
        public static bool ExtentionsSupported(string ext)
        {
            string[] exts = new string[] { "docx", "xlsx", "pptx" };
            if (exts.Contains(ext.ToLower().Trim('.')))
                return true;
            return false;
        }
    }
}
