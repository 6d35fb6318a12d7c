/*
 * html to the word processor formats. HtmlBlocks reads the page into paragraphs (headings, list
 * items, preformatted text) of runs (bold, italic, underlined, line breaks) and tables of cell
 * text; Html2Docx writes them as a WordprocessingML document (DocumentFormat.OpenXml) and Html2Odt
 * as an OpenDocument text package (content.xml in a zip, mimetype first and stored, by DotNetZip).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using HtmlAgilityPack;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Zaltenor.SmartFormats.Converters
{
    internal class HtmlRun
    {
        public string Text;
        public bool Bold, Italic, Underline, Break;
    }

    internal class HtmlBlock
    {
        /// <summary>p, h1..h6, li or pre; table when Rows is set.</summary>
        public string Kind = "p";
        public List<HtmlRun> Runs = new List<HtmlRun>();
        public List<List<string>> Rows;
    }

    internal class HtmlBlocks
    {
        private static readonly string[] blockTags = { "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "li", "pre", "blockquote", "ul", "ol", "dl", "dt", "dd", "hr", "address", "section", "article", "header", "footer", "center", "form", "body", "html" };
        private static readonly string[] skipped = { "script", "style", "head", "noscript", "template", "object", "#comment", "title" };
        public readonly List<HtmlBlock> Blocks = new List<HtmlBlock>();
        private HtmlBlock _current;

        public HtmlBlocks(string html)
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(html ?? string.Empty);
            Walk(doc.DocumentNode, false, false, false, false);
            Blocks.RemoveAll(b => b.Rows == null && b.Runs.All(r => !r.Break && string.IsNullOrWhiteSpace(r.Text)));
        }

        private void Start(string kind)
        {
            _current = new HtmlBlock { Kind = kind };
            Blocks.Add(_current);
        }

        private void Walk(HtmlNode node, bool bold, bool italic, bool underline, bool pre)
        {
            foreach (HtmlNode child in node.ChildNodes)
            {
                string name = child.Name.ToLowerInvariant();
                if (skipped.Contains(name))
                    continue;
                if (child.NodeType == HtmlNodeType.Text)
                {
                    string t = HtmlEntity.DeEntitize(((HtmlTextNode)child).Text);
                    if (!pre)
                        t = Regex.Replace(t, @"\s+", " ");
                    if (t.Length == 0 || (_current == null && t.Trim().Length == 0))
                        continue;
                    if (_current == null)
                        Start("p");
                    if (pre)
                    {
                        string[] lines = t.Replace("\r\n", "\n").Split('\n');
                        for (int i = 0; i < lines.Length; i++)
                        {
                            if (i > 0)
                                _current.Runs.Add(new HtmlRun { Break = true });
                            _current.Runs.Add(new HtmlRun { Text = lines[i], Bold = bold, Italic = italic, Underline = underline });
                        }
                    }
                    else
                        _current.Runs.Add(new HtmlRun { Text = t, Bold = bold, Italic = italic, Underline = underline });
                    continue;
                }
                if (name == "br")
                {
                    if (_current == null)
                        Start("p");
                    _current.Runs.Add(new HtmlRun { Break = true });
                    continue;
                }
                if (name == "table")
                {
                    var rows = new List<List<string>>();
                    using (var h2t = new Html2Txt())
                        foreach (HtmlNode tr in child.Descendants("tr").Where(tr => tr.Ancestors("table").FirstOrDefault() == child))
                            rows.Add(tr.Elements("td").Concat(tr.Elements("th")).Select(td => h2t.Convert(td.InnerHtml)).ToList());
                    if (rows.Count > 0 && rows.Any(r => r.Count > 0))
                        Blocks.Add(new HtmlBlock { Kind = "table", Rows = rows });
                    _current = null;
                    continue;
                }
                bool block = blockTags.Contains(name);
                if (block)
                    Start(name.Length == 2 && name[0] == 'h' && char.IsDigit(name[1]) || name == "li" || name == "pre" ? name : "p");
                Walk(child, bold || name == "b" || name == "strong" || name == "th" || (name.Length == 2 && name[0] == 'h' && char.IsDigit(name[1])),
                    italic || name == "i" || name == "em", underline || name == "u" || name == "a", pre || name == "pre");
                if (block)
                    _current = null;
            }
        }
    }

    /// <summary>html to docx.</summary>
    public class Html2Docx : ConverterBase
    {
        protected override IConvData DoConvert(IConvData source, DateTime deadline)
        {
            var blocks = new HtmlBlocks(SourceText(source)).Blocks;
            using (var ms = new MemoryStream())
            {
                using (var doc = WordprocessingDocument.Create(ms, WordprocessingDocumentType.Document))
                {
                    MainDocumentPart main = doc.AddMainDocumentPart();
                    var body = new W.Body();
                    foreach (HtmlBlock b in blocks)
                        body.Append(ToWord(b));
                    body.Append(new W.SectionProperties());
                    main.Document = new W.Document(body);
                    main.Document.Save();
                }
                return ConvData.Result(ms.ToArray());
            }
        }

        private static OpenXmlElement ToWord(HtmlBlock b)
        {
            if (b.Rows != null)
            {
                var table = new W.Table(new W.TableProperties(new W.TableBorders(
                    new W.TopBorder { Val = W.BorderValues.Single, Size = 4 }, new W.LeftBorder { Val = W.BorderValues.Single, Size = 4 },
                    new W.BottomBorder { Val = W.BorderValues.Single, Size = 4 }, new W.RightBorder { Val = W.BorderValues.Single, Size = 4 },
                    new W.InsideHorizontalBorder { Val = W.BorderValues.Single, Size = 4 }, new W.InsideVerticalBorder { Val = W.BorderValues.Single, Size = 4 })));
                int cols = b.Rows.Max(r => r.Count);
                table.Append(new W.TableGrid(Enumerable.Range(0, cols).Select(i => new W.GridColumn { Width = (9000 / Math.Max(1, cols)).ToString() })));
                foreach (List<string> row in b.Rows)
                {
                    var tr = new W.TableRow();
                    for (int i = 0; i < cols; i++)
                        tr.Append(new W.TableCell(Paragraph(i < row.Count ? row[i] : string.Empty)));
                    table.Append(tr);
                }
                return table;
            }
            var p = new W.Paragraph();
            int size = b.Kind.Length == 2 && b.Kind[0] == 'h' ? new[] { 0, 32, 28, 26, 24, 22, 22 }[b.Kind[1] - '0'] : 0;
            if (b.Kind == "li")
                p.Append(new W.Run(new W.Text("\u2022 ") { Space = SpaceProcessingModeValues.Preserve }));
            foreach (HtmlRun r in b.Runs)
            {
                var run = new W.Run();
                var rp = new W.RunProperties();
                if (r.Bold) rp.Append(new W.Bold());
                if (r.Italic) rp.Append(new W.Italic());
                if (r.Underline) rp.Append(new W.Underline { Val = W.UnderlineValues.Single });
                if (b.Kind == "pre") rp.Append(new W.RunFonts { Ascii = "Courier New", HighAnsi = "Courier New" });
                if (size > 0) rp.Append(new W.FontSize { Val = size.ToString() });
                if (rp.HasChildren) run.Append(rp);
                if (r.Break)
                    run.Append(new W.Break());
                else
                    run.Append(new W.Text(r.Text) { Space = SpaceProcessingModeValues.Preserve });
                p.Append(run);
            }
            return p;
        }

        private static W.Paragraph Paragraph(string text)
        {
            var p = new W.Paragraph();
            string[] lines = (text ?? string.Empty).Replace("\r\n", "\n").Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                var run = new W.Run();
                if (i > 0) run.Append(new W.Break());
                run.Append(new W.Text(lines[i]) { Space = SpaceProcessingModeValues.Preserve });
                p.Append(run);
            }
            return p;
        }
    }

    /// <summary>html to odt.</summary>
    public class Html2Odt : ConverterBase
    {
        private static readonly XNamespace office = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
        private static readonly XNamespace text = "urn:oasis:names:tc:opendocument:xmlns:text:1.0";
        private static readonly XNamespace table = "urn:oasis:names:tc:opendocument:xmlns:table:1.0";
        private static readonly XNamespace style = "urn:oasis:names:tc:opendocument:xmlns:style:1.0";
        private static readonly XNamespace fo = "urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0";
        private static readonly XNamespace manifest = "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0";

        protected override IConvData DoConvert(IConvData source, DateTime deadline)
        {
            var blocks = new HtmlBlocks(SourceText(source)).Blocks;
            var officeText = new XElement(office + "text");
            int tables = 0;
            foreach (HtmlBlock b in blocks)
            {
                if (b.Rows != null)
                {
                    int cols = b.Rows.Max(r => r.Count);
                    var t = new XElement(table + "table", new XAttribute(table + "name", "Table" + (++tables)),
                        new XElement(table + "table-column", new XAttribute(table + "number-columns-repeated", Math.Max(1, cols))));
                    foreach (List<string> row in b.Rows)
                        t.Add(new XElement(table + "table-row", Enumerable.Range(0, cols).Select(i =>
                            new XElement(table + "table-cell", new XAttribute(office + "value-type", "string"),
                                new XElement(text + "p", i < row.Count ? row[i] : string.Empty)))));
                    officeText.Add(t);
                    continue;
                }
                XElement p = b.Kind.Length == 2 && b.Kind[0] == 'h'
                    ? new XElement(text + "h", new XAttribute(text + "outline-level", b.Kind[1] - '0'))
                    : new XElement(text + "p");
                if (b.Kind == "li")
                    p.Add("\u2022 ");
                foreach (HtmlRun r in b.Runs)
                {
                    if (r.Break)
                        p.Add(new XElement(text + "line-break"));
                    else if (r.Bold || r.Italic || r.Underline)
                        p.Add(new XElement(text + "span", new XAttribute(text + "style-name", "T" + ((r.Bold ? 1 : 0) + (r.Italic ? 2 : 0) + (r.Underline ? 4 : 0))), r.Text));
                    else
                        p.Add(r.Text);
                }
                officeText.Add(p);
            }
            var styles = new XElement(office + "automatic-styles", Enumerable.Range(1, 7).Select(i =>
                new XElement(style + "style", new XAttribute(style + "name", "T" + i), new XAttribute(style + "family", "text"),
                    new XElement(style + "text-properties",
                        (i & 1) != 0 ? new XAttribute(fo + "font-weight", "bold") : null,
                        (i & 2) != 0 ? new XAttribute(fo + "font-style", "italic") : null,
                        (i & 4) != 0 ? new XAttribute(style + "text-underline-style", "solid") : null))));
            var content = new XDocument(new XElement(office + "document-content",
                new XAttribute(XNamespace.Xmlns + "office", office), new XAttribute(XNamespace.Xmlns + "text", text),
                new XAttribute(XNamespace.Xmlns + "table", table), new XAttribute(XNamespace.Xmlns + "style", style),
                new XAttribute(XNamespace.Xmlns + "fo", fo), new XAttribute(office + "version", "1.2"),
                styles, new XElement(office + "body", officeText)));
            var man = new XDocument(new XElement(manifest + "manifest", new XAttribute(XNamespace.Xmlns + "manifest", manifest), new XAttribute(manifest + "version", "1.2"),
                new XElement(manifest + "file-entry", new XAttribute(manifest + "full-path", "/"), new XAttribute(manifest + "media-type", "application/vnd.oasis.opendocument.text")),
                new XElement(manifest + "file-entry", new XAttribute(manifest + "full-path", "content.xml"), new XAttribute(manifest + "media-type", "text/xml"))));
            using (var ms = new MemoryStream())
            {
                using (var zip = new Ionic.Zip.ZipFile(new UTF8Encoding(false)))
                {
                    zip.EmitTimesInWindowsFormatWhenSaving = false;
                    // The mimetype entry comes first and is stored uncompressed, as ODF readers expect.
                    zip.AddEntry("mimetype", "application/vnd.oasis.opendocument.text", Encoding.ASCII).CompressionMethod = Ionic.Zip.CompressionMethod.None;
                    zip.AddEntry("META-INF/manifest.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + man.ToString(SaveOptions.DisableFormatting), new UTF8Encoding(false));
                    zip.AddEntry("content.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + content.ToString(SaveOptions.DisableFormatting), new UTF8Encoding(false));
                    zip.Save(ms);
                }
                return ConvData.Result(ms.ToArray());
            }
        }
    }
}
