/*
 * Extracts plain text from a .docx file by opening it read-only and walking the main document's
 * element tree recursively. Text elements are appended as they are, cr and br elements become
 * newlines, tabs become tab characters, and each paragraph is followed by an empty line. Every
 * other element is descended into, so text nested in tables and similar containers is still
 * reached.
 */
using System;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using System.IO;

namespace MailIndexer.Converters
{
    public class WordConverter
    {
        public static string Convert(string filePath)
        {                        
            using (WordprocessingDocument package = WordprocessingDocument.Open(filePath, false))
            {
                return OpenXmlElementText(package.MainDocumentPart.Document);                
            }                    	
        }

        public static string Convert(Stream s)
        {
            using (WordprocessingDocument package = WordprocessingDocument.Open(s, false))
            {
                return OpenXmlElementText(package.MainDocumentPart.Document);
            }
        }

        /// <summary>
        /// Matches on LocalName only, so an element with one of these names is handled the same
        /// whatever its namespace.
        /// </summary>
        private static string OpenXmlElementText(OpenXmlElement element)
        {
            StringBuilder text = new StringBuilder();

            foreach (OpenXmlElement childElement in element.Elements())
            {
                switch (childElement.LocalName)
                {
                    // Text
                    case "t":
                        {
                            // InnerText of a text element is its literal text, so no recursion is
                            // needed.
                            text.Append(childElement.InnerText);
                        } break;

                    // Carriage return
                    case "cr":
                        {
                            text.Append(Environment.NewLine);
                        } break;

                    // Page break
                    case "br":
                        {
                            text.Append(Environment.NewLine);
                        } break;

                    // Tab
                    case "tab":
                        {
                            text.Append("\t");
                        } break;

                    // Paragraph
                    case "p":
                        {
                            text.Append(OpenXmlElementText(childElement));
                            // AppendLine(Environment.NewLine) writes two line endings, which
                            // leaves an empty line after each paragraph; for example, paragraphs
                            // "A" and "B" give A, newline, newline, B, newline, newline.
                            text.AppendLine(Environment.NewLine);
                        } break;

                    default:
                        {
                            text.Append(OpenXmlElementText(childElement));
                        } break;
                }
            }

            return text.ToString();
        }        
    }    
}
