/*
 * The converters to and from text and HTML: txt to html, rtf to html (RtfPipe; pictures are
 * written beside the page when ImagesOutPath is set, else kept inline), html to html (a copy),
 * pdf to txt (PdfPig), the Office Open XML files to txt (DocumentFormat.OpenXml) and the old
 * binary Office files to txt through Debian's catdoc tools (catdoc, xls2csv, catppt).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using UglyToad.PdfPig;

namespace Zaltenor.SmartFormats.Converters
{
    /// <summary>txt to html: the text escaped in a pre block that wraps.</summary>
    public class Txt2Html : ConverterBase
    {
        protected override IConvData DoConvert(IConvData source, DateTime deadline)
        {
            string text = SourceText(source);
            var sb = new StringBuilder();
            sb.Append("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"></head><body>");
            sb.Append("<pre style=\"white-space:pre-wrap;font-family:inherit\">");
            sb.Append(WebUtility.HtmlEncode(text));
            sb.Append("</pre></body></html>");
            return ConvData.Result(sb.ToString());
        }
    }

    /// <summary>The data unchanged (html to html, pdf to pdf).</summary>
    public class Html2Html : ConverterBase
    {
        protected override IConvData DoConvert(IConvData source, DateTime deadline)
        {
            return ConvData.Result(source.GetBytes());
        }
    }

    /// <summary>
    /// rtf to html. With ImagesOutPath set, pictures go to files named after
    /// ImagesFileNamePattern (a folder part relative to ImagesOutPath, "name.files\"), the page
    /// links them relatively, and ExtractedImages lists their full paths. Else they stay inline.
    /// </summary>
    public class Rtf2Html : ConverterBase
    {
        protected override IConvData DoConvert(IConvData source, DateTime deadline)
        {
            string rtf = Encoding.Default.GetString(source.GetBytes());
            string outPath = GetString("ImagesOutPath");
            string pattern = (GetString("ImagesFileNamePattern") ?? string.Empty).Replace('\\', '/');
            var extracted = new List<string>();
            var settings = new RtfPipe.RtfHtmlSettings();
            if (!string.IsNullOrEmpty(outPath))
            {
                settings.ImageUriGetter = picture =>
                {
                    string ext = (picture.MimeType() ?? "image/png").Split('/').Last();
                    string relative = pattern + "image" + (extracted.Count + 1) + "." + ext;
                    string full = Path.Combine(outPath, relative.Replace('/', Path.DirectorySeparatorChar));
                    Directory.CreateDirectory(Path.GetDirectoryName(full));
                    File.WriteAllBytes(full, picture.Bytes);
                    extracted.Add(full);
                    return relative;
                };
            }
            string html = RtfPipe.Rtf.ToHtml(rtf, settings);
            if (!string.IsNullOrEmpty(outPath))
                Properties.SetPropertyValue("ExtractedImages", Property.ArrayToValueString(extracted));
            return ConvData.Result("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"></head><body>" + html + "</body></html>");
        }
    }

    /// <summary>pdf to txt: the words of each page in reading order, a page a paragraph.</summary>
    public class Pdf2Txt : ConverterBase
    {
        protected override IConvData DoConvert(IConvData source, DateTime deadline)
        {
            var sb = new StringBuilder();
            using (PdfDocument doc = PdfDocument.Open(source.GetBytes()))
            {
                foreach (var page in doc.GetPages())
                {
                    if (DateTime.Now > deadline)
                        return ConvData.TimedOut();
                    sb.AppendLine(string.Join(" ", page.GetWords().Select(w => w.Text)));
                    sb.AppendLine();
                }
            }
            return ConvData.Result(sb.ToString());
        }
    }

    /// <summary>Word, Excel and PowerPoint Open XML files to txt.</summary>
    public class OpenXml2Txt : ConverterBase
    {
        public static readonly string[] Formats = { "docx", "docm", "dotx", "dotm", "xlsx", "xlsm", "xltx", "xltm", "pptx", "pptm", "ppsx", "ppsm", "potx", "potm" };

        protected override IConvData DoConvert(IConvData source, DateTime deadline)
        {
            var sb = new StringBuilder();
            using (var ms = new MemoryStream(source.GetBytes()))
            {
                string kind = DetectKind(ms);
                ms.Position = 0;
                if (kind == "word")
                {
                    using (var doc = WordprocessingDocument.Open(ms, false))
                        foreach (var p in doc.MainDocumentPart.Document.Body.Descendants<DocumentFormat.OpenXml.Wordprocessing.Paragraph>())
                            sb.AppendLine(p.InnerText);
                }
                else if (kind == "xl")
                {
                    using (var doc = SpreadsheetDocument.Open(ms, false))
                    {
                        var shared = doc.WorkbookPart.SharedStringTablePart?.SharedStringTable.Elements<DocumentFormat.OpenXml.Spreadsheet.SharedStringItem>().Select(i => i.InnerText).ToArray() ?? new string[0];
                        foreach (var ws in doc.WorkbookPart.WorksheetParts)
                            foreach (var row in ws.Worksheet.Descendants<DocumentFormat.OpenXml.Spreadsheet.Row>())
                                sb.AppendLine(string.Join("\t", row.Elements<DocumentFormat.OpenXml.Spreadsheet.Cell>().Select(c =>
                                {
                                    string v = c.CellValue?.Text ?? c.InnerText;
                                    int i;
                                    return c.DataType != null && c.DataType.Value == DocumentFormat.OpenXml.Spreadsheet.CellValues.SharedString && int.TryParse(v, out i) && i < shared.Length ? shared[i] : v;
                                })));
                    }
                }
                else if (kind == "ppt")
                {
                    using (var doc = PresentationDocument.Open(ms, false))
                        foreach (var slide in doc.PresentationPart.SlideParts)
                            foreach (var p in slide.Slide.Descendants<DocumentFormat.OpenXml.Drawing.Paragraph>())
                                sb.AppendLine(p.InnerText);
                }
                else
                    throw new InvalidDataException("Not an Office Open XML document");
            }
            return ConvData.Result(sb.ToString());
        }

        /// <summary>"word", "xl" or "ppt": the folder of the main part in the package.</summary>
        private static string DetectKind(Stream s)
        {
            using (var zip = new System.IO.Compression.ZipArchive(s, System.IO.Compression.ZipArchiveMode.Read, true))
            {
                foreach (string kind in new[] { "word", "xl", "ppt" })
                    if (zip.Entries.Any(e => e.FullName.StartsWith(kind + "/", StringComparison.OrdinalIgnoreCase)))
                        return kind;
            }
            return null;
        }
    }

    /// <summary>The old binary Word, Excel and PowerPoint files to txt, through the catdoc tools.</summary>
    public class OldOffice2Txt : ConverterBase
    {
        public static readonly string[] Formats = { "doc", "dot", "xls", "xlt", "ppt", "pps", "pot" };

        private readonly string _kind;

        public OldOffice2Txt(string ext)
        {
            ext = ExtAlias.GetExt(ext);
            _kind = ext.StartsWith("xl") ? "xls" : ext.StartsWith("p") ? "ppt" : "doc";
        }

        protected override IConvData DoConvert(IConvData source, DateTime deadline)
        {
            string file = ToTempFile(source, _kind);
            try
            {
                string text;
                if (_kind == "xls")
                    text = RunTool("xls2csv", "-d utf-8 -q 1 \"" + file + "\"", deadline);
                else if (_kind == "ppt")
                    text = RunTool("catppt", "-d utf-8 \"" + file + "\"", deadline);
                else
                    text = RunTool("catdoc", "-d utf-8 -w \"" + file + "\"", deadline);
                return text == null ? ConvData.TimedOut() : ConvData.Result(text);
            }
            finally
            {
                try { File.Delete(file); } catch { }
            }
        }
    }
}

namespace Zaltenor.SmartFormats.Converters.MSOffice
{
    public static class HelperPowerPoint
    {
        /// <summary>The presentation formats that the factory converts to text.</summary>
        public static IEnumerable<string> GetInFormats()
        {
            return new[] { "ppt", "pps", "pot", "pptm", "ppsx", "ppsm", "potx", "potm" };
        }
    }
}
