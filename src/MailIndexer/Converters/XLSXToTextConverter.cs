/*
 * Extracts cell values from an .xlsx file as text, opened read-only from a path or a stream.
 * OpenXmlElementText loads the shared string table once, then streams each worksheet with an
 * OpenXmlReader, appending every cell's value followed by ";" and adding line breaks where the
 * reader is on row elements. Shared-string cells are resolved through the table; other cells
 * contribute their raw stored value, such as a number or a cached formula result, without display
 * formatting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace MailIndexer.Converters
{
    public class XLSXToTextConverter
    {
        public static string Convert(string filePath)
        {
            string text = null;
            using (SpreadsheetDocument package = SpreadsheetDocument.Open(filePath, false))
            {
                text = OpenXmlElementText(package);                
            }
            return text;
        }

        public static string Convert(Stream s)
        {
            string text = null;
            using (SpreadsheetDocument package = SpreadsheetDocument.Open(s, false))
            {
                text = OpenXmlElementText(package);                
            }
            return text;
        }

        private static string OpenXmlElementText(SpreadsheetDocument package)
        {
            StringBuilder text = new StringBuilder();            

            WorkbookPart wbPart = package.WorkbookPart;

            // load shared string table
            List<SharedStringItem> sharedStringTable = new List<SharedStringItem>(wbPart.SharedStringTablePart?.SharedStringTable.Elements<SharedStringItem>() ?? Enumerable.Empty<SharedStringItem>());

            // iterate through worksheet parts
            foreach (WorksheetPart part in wbPart.WorksheetParts)
            {
                // The reader moves forward through the sheet XML, so a sheet is not loaded whole,
                // and LoadCurrentElement builds only one cell at a time.
                using (OpenXmlReader reader = OpenXmlReader.Create(part))
                {
                    while (reader.Read())
                    {
                        // read cell
                        if (reader.ElementType == typeof(Cell))
                        {
                            Cell cell = (Cell)reader.LoadCurrentElement();

                            // add value to text
                            if (cell.DataType != null && cell.DataType == CellValues.SharedString)
                            {
                                // A shared-string cell stores a zero-based index into the table in
                                // its value; for example, the value "3" selects the fourth item.
                                SharedStringItem item = sharedStringTable[int.Parse(cell.CellValue.InnerText)];
                                text.Append(item.InnerText);
                                text.Append(";");
                            }
                            else
                            {
                                // A cell element without a value appends nothing but still adds
                                // the separator, so cells "A", empty and "C" give "A;;C;".
                                string val = cell.CellValue?.InnerText;
                                text.Append(val);
                                text.Append(";");
                            }
                        }

                        // new line at row end
                        if (reader.ElementType == typeof(Row))
                        {
                            text.AppendLine();
                        }
                    }
                }
            }            
            return text.ToString();
        }
    }
}
