// Stand-in for DevExpress.XtraPrinting (and .Preview, .Control) and DevExpress.XtraReports.UI: a report holds
// bands of controls; rich text controls keep their content as RTF (plain text and HTML are converted), and
// the report prints its detail rows, one block of text per bound control and record, through a Windows Forms
// PrintDocument, PrintDialog and PrintPreviewDialog.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Control;
using DevExpress.XtraPrinting.Preview;

namespace DevExpress.XtraPrinting
{
    public enum TextAlignment { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight, TopJustify, MiddleJustify, BottomJustify }
    public enum CommandVisibility { None = 0, Toolbar = 1, Menu = 2, All = 3 }
    public enum PrintingSystemCommand { None, Print, PrintDirect, PageSetup, Save, Open, Parameters, ExportRtf, ExportPdf, ExportHtm, ExportTxt, ExportXls, ExportMht, ExportGraphic, ViewWholePage, Zoom, ZoomIn, ZoomOut, ClosePreview, Find }

    /// <summary>Something that prints itself into a printing system.</summary>
    public interface IPrintable { }

    public struct PaddingInfo
    {
        public PaddingInfo(int left, int right, int top, int bottom, float dpi) { Left = left; Right = right; Top = top; Bottom = bottom; Dpi = dpi; }
        public PaddingInfo(int left, int right, int top, int bottom) : this(left, right, top, bottom, 100f) { }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
        public float Dpi { get; set; }
    }

    public class MarginsChangeEventArgs : EventArgs
    {
        public MarginsChangeEventArgs(float value) { Value = value; }
        public float Value { get; }
    }
    public delegate void MarginsChangeEventHandler(object sender, MarginsChangeEventArgs e);

    public class Document
    {
        public string Name { get; set; }
        public int PageCount { get; internal set; }
    }

    public class XtraPageSettings
    {
        readonly PrintingSystemBase owner;
        internal XtraPageSettings(PrintingSystemBase owner) { this.owner = owner; }
        public PaperKind PaperKind { get; set; } = PaperKind.Letter;
        public string PaperName { get; set; }
        public bool Landscape { get; set; }
        public Margins Margins { get { return owner.PageMargins; } }
    }

    /// <summary>The document of a report: its name, page settings and which commands show.</summary>
    public class PrintingSystemBase : Component
    {
        public PrintingSystemBase() { PageSettings = new XtraPageSettings(this); }
        public Document Document { get; } = new Document();
        public Margins PageMargins { get; set; } = new Margins(100, 100, 100, 100);
        public XtraPageSettings PageSettings { get; }
        readonly Dictionary<PrintingSystemCommand, CommandVisibility> visibility = new Dictionary<PrintingSystemCommand, CommandVisibility>();
        public event MarginsChangeEventHandler AfterMarginsChange;
        public event EventHandler PageSettingsChanged;
        public void SetCommandVisibility(PrintingSystemCommand command, CommandVisibility v) { visibility[command] = v; }
        public void SetCommandVisibility(PrintingSystemCommand[] commands, CommandVisibility v) { foreach (var c in commands) visibility[c] = v; }
        public CommandVisibility GetCommandVisibility(PrintingSystemCommand command) { CommandVisibility v; return visibility.TryGetValue(command, out v) ? v : CommandVisibility.All; }
        public void ExecCommand(PrintingSystemCommand command) { ExecCommand(command, null); }
        /// <summary>
        /// Commands are ignored in this stub, so exporting, zooming or printing through a command
        /// does nothing, unlike the library, where the printing system carries the command out.
        /// </summary>
        public virtual void ExecCommand(PrintingSystemCommand command, object[] args) { }
        internal void RaiseMarginsChanged() { AfterMarginsChange?.Invoke(this, new MarginsChangeEventArgs(PageMargins.Left)); PageSettingsChanged?.Invoke(this, EventArgs.Empty); }
    }

}

namespace DevExpress.XtraPrinting.Control
{
    public class PrintControl : UserControl
    {
        public PrintingSystemBase PrintingSystem { get; set; }
        /// <summary>
        /// Both ExecCommand overloads ignore their command in this stub, while the library's print
        /// control runs it against the document it shows.
        /// </summary>
        public void ExecCommand(PrintingSystemCommand command) { }
        public void ExecCommand(PrintingSystemCommand command, object[] args) { }
    }
}

namespace DevExpress.XtraPrinting.Preview
{
    /// <summary>The preview window: a PrintPreviewDialog with the printing system it shows.</summary>
    public class PrintPreviewFormEx : PrintPreviewDialog
    {
        public PrintingSystemBase PrintingSystem { get; set; }
        /// <summary>
        /// In this stub the print control is a fresh control whose PrintingSystem is never set, so
        /// it is not tied to the previewed document as the library's preview form control is.
        /// </summary>
        public PrintControl PrintControl { get; } = new PrintControl();
    }

    /// <summary>Shows the print dialog for a printing system.</summary>
    public class PrintDialogRunner
    {
        public static PrintDialogRunner Instance { get; set; } = new SystemPrintDialogRunner();
        public virtual DialogResult Run(PrintDocument document, IWin32Window owner)
        {
            using (var dlg = new PrintDialog { Document = document, UseEXDialog = true })
                return dlg.ShowDialog(owner);
        }
    }
    public class SystemPrintDialogRunner : PrintDialogRunner { }
}

namespace DevExpress.XtraReports.UI
{
    public enum PageBreak { None, BeforeBand, AfterBand, BeforeBandExceptFirstEntry, AfterBandExceptLastEntry }
    public enum XRRichTextStreamType { RtfText, PlainText, HtmlText, XmlText }

    public class XRBinding
    {
        public XRBinding(string propertyName, object dataSource, string dataMember) { PropertyName = propertyName; DataSource = dataSource; DataMember = dataMember; }
        public string PropertyName { get; }
        public object DataSource { get; }
        public string DataMember { get; }
    }
    public class XRBindingCollection : CollectionBase
    {
        public XRBinding this[int index] { get { return (XRBinding)List[index]; } }
        public XRBinding Add(string propertyName, object dataSource, string dataMember) { var b = new XRBinding(propertyName, dataSource, dataMember); List.Add(b); return b; }
        public int Add(XRBinding binding) { return List.Add(binding); }
    }

    /// <summary>A control of a report band.</summary>
    public class XRControl : Component
    {
        Font font;
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public virtual string Text { get; set; }
        public Font Font { get { return font ?? new Font(FontFamily.GenericSansSerif, 9.75f); } set { font = value; } }
        public Color ForeColor { get; set; } = Color.Black;
        public Color BackColor { get; set; } = Color.Transparent;
        public PointFloat LocationFloat { get; set; }
        public PointF LocationF { get { return new PointF(LocationFloat.X, LocationFloat.Y); } set { LocationFloat = new PointFloat(value.X, value.Y); } }
        public SizeF SizeF { get; set; }
        public float HeightF { get { return SizeF.Height; } set { SizeF = new SizeF(SizeF.Width, value); } }
        public float WidthF { get { return SizeF.Width; } set { SizeF = new SizeF(value, SizeF.Height); } }
        public TextAlignment TextAlignment { get; set; }
        public PaddingInfo Padding { get; set; }
        public bool CanGrow { get; set; } = true;
        public bool CanShrink { get; set; }
        public string StyleName { get; set; }
        public object Tag { get; set; }
        public XRBindingCollection DataBindings { get; } = new XRBindingCollection();
        public XRControlCollection Controls { get; } = new XRControlCollection();
        public event PrintEventHandler BeforePrint;
        public event EventHandler AfterPrint;
        internal void RaiseBeforePrint(PrintEventArgs e) { BeforePrint?.Invoke(this, e); }
        internal void RaiseAfterPrint() { AfterPrint?.Invoke(this, EventArgs.Empty); }
        /// <summary>The text the control prints for a record.</summary>
        internal virtual string GetPrintText(object record)
        {
            object bound = BoundValue(record);
            return bound != null ? bound.ToString() : Text;
        }
        /// <summary>
        /// A binding here is resolved by looking up its DataMember, then its PropertyName, as a
        /// property or field of the record, and its DataSource is ignored. The first non-null value
        /// becomes the printed text whatever property it names, unlike the library, which binds the
        /// named property to a data member path.
        /// </summary>
        internal object BoundValue(object record)
        {
            if (record == null) return null;
            foreach (XRBinding b in DataBindings)
            {
                object v = ReadMember(record, b.DataMember);
                if (v == null) v = ReadMember(record, b.PropertyName);
                if (v != null) return v;
            }
            return null;
        }
        static object ReadMember(object record, string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var p = TypeDescriptor.GetProperties(record).Find(name, true);
            if (p != null) return p.GetValue(record);
            var f = record.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.IgnoreCase);
            return f?.GetValue(record);
        }
    }

    public class XRControlCollection : CollectionBase
    {
        public XRControl this[int index] { get { return (XRControl)List[index]; } }
        public int Add(XRControl c) { return List.Add(c); }
        public void AddRange(XRControl[] cs) { foreach (var c in cs) List.Add(c); }
        public void Remove(XRControl c) { List.Remove(c); }
        public bool Contains(XRControl c) { return List.Contains(c); }
    }

    public class XRPageBreak : XRControl { }

    /// <summary>Rich text: the content is RTF; plain text and HTML files are turned into RTF.</summary>
    public class XRRichText : XRControl
    {
        string rtf = RtfText.FromPlain(string.Empty);
        public string Rtf { get { return rtf; } set { rtf = value ?? RtfText.FromPlain(string.Empty); } }
        public override string Text { get { return RtfText.ToPlain(rtf); } set { rtf = RtfText.FromPlain(value ?? string.Empty); } }
        /// <summary>
        /// Setting HTML here keeps only its plain text, so all formatting is lost and there is no
        /// getter, whereas the library converts the HTML into formatted rich text.
        /// </summary>
        public string Html { set { rtf = RtfText.FromPlain(RtfText.HtmlToPlain(value)); } }
        public void LoadFile(string path) { LoadFile(path, path.EndsWith(".rtf", StringComparison.OrdinalIgnoreCase) ? XRRichTextStreamType.RtfText : XRRichTextStreamType.PlainText); }
        public void LoadFile(string path, XRRichTextStreamType type)
        {
            string content = File.ReadAllText(path);
            switch (type)
            {
                case XRRichTextStreamType.RtfText: rtf = content; break;
                case XRRichTextStreamType.HtmlText: rtf = RtfText.FromPlain(RtfText.HtmlToPlain(content)); break;
                default: rtf = RtfText.FromPlain(content); break;
            }
        }
        public void LoadFile(Stream stream, XRRichTextStreamType type)
        {
            using (var r = new StreamReader(stream))
            {
                string content = r.ReadToEnd();
                rtf = type == XRRichTextStreamType.RtfText ? content : RtfText.FromPlain(type == XRRichTextStreamType.HtmlText ? RtfText.HtmlToPlain(content) : content);
            }
        }
        internal override string GetPrintText(object record)
        {
            object bound = BoundValue(record);
            if (bound == null) return Text;
            string s = bound.ToString();
            return s.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal) ? RtfText.ToPlain(s) : s;
        }
    }

    public class XRControlStyle : Component
    {
        public string Name { get; set; }
        public PaddingInfo Padding { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
    }
    public class XRControlStyleSheet : CollectionBase
    {
        public XRControlStyle this[int index] { get { return (XRControlStyle)List[index]; } }
        public XRControlStyle this[string name] { get { foreach (XRControlStyle s in List) if (s.Name == name) return s; return null; } }
        public int Add(XRControlStyle s) { return List.Add(s); }
        public void AddRange(XRControlStyle[] styles) { foreach (var s in styles) List.Add(s); }
    }

    public class Band : XRControl
    {
        public PageBreak PageBreak { get; set; }
    }
    public class DetailBand : Band { }
    public class TopMarginBand : Band { }
    public class BottomMarginBand : Band { }
    public class GroupField
    {
        public GroupField() { }
        public GroupField(string fieldName) { FieldName = fieldName; }
        public string FieldName { get; set; }
    }
    public class GroupFieldCollection : CollectionBase
    {
        public GroupField this[int index] { get { return (GroupField)List[index]; } }
        public int Add(GroupField f) { return List.Add(f); }
        public void AddRange(GroupField[] fs) { foreach (var f in fs) List.Add(f); }
    }
    public class GroupHeaderBand : Band { public GroupFieldCollection GroupFields { get; } = new GroupFieldCollection(); }
    public class GroupFooterBand : Band { }

    public class BandCollection : CollectionBase
    {
        public Band this[int index] { get { return (Band)List[index]; } }
        public int Add(Band b) { return List.Add(b); }
        public void AddRange(Band[] bands) { foreach (var b in bands) List.Add(b); }
        public T Get<T>() where T : Band { foreach (Band b in List) if (b is T) return (T)b; return null; }
    }

    /// <summary>A report: its detail band printed once per record of DataSource (or once without one).</summary>
    public class XtraReport : Band, ISupportInitialize, IPrintable
    {
        /// <summary>The printer that Print() uses (the default one when empty).</summary>
        public string PrinterName { get; set; }
        readonly List<List<string>> pages = new List<List<string>>();
        public XtraReport() { PrintingSystem = new PrintingSystemBase(); }
        public BandCollection Bands { get; } = new BandCollection();
        public Margins Margins { get { return PrintingSystem.PageMargins; } set { PrintingSystem.PageMargins = value; } }
        public PaperKind PaperKind { get { return PrintingSystem.PageSettings.PaperKind; } set { PrintingSystem.PageSettings.PaperKind = value; } }
        public string PaperName { get { return PrintingSystem.PageSettings.PaperName; } set { PrintingSystem.PageSettings.PaperName = value; } }
        public bool Landscape { get { return PrintingSystem.PageSettings.Landscape; } set { PrintingSystem.PageSettings.Landscape = value; } }
        public XRControlStyleSheet StyleSheet { get; } = new XRControlStyleSheet();
        public string Version { get; set; }
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public string DisplayName { get; set; }
        public PrintingSystemBase PrintingSystem { get; }
        /// <summary>The page size in hundredths of an inch (Letter unless set otherwise).</summary>
        public Size PageSize
        {
            get
            {
                var ps = new PaperSize("Letter", 850, 1100);
                try
                {
                    foreach (PaperSize s in new PrinterSettings().PaperSizes) if (s.Kind == PaperKind) { ps = s; break; }
                }
                catch (Exception) { }
                return Landscape ? new Size(ps.Height, ps.Width) : new Size(ps.Width, ps.Height);
            }
        }
        public int PageWidth { get { return PageSize.Width; } }
        public int PageHeight { get { return PageSize.Height; } }
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// DataMember is ignored in this stub, so a DataSet or other list source yields only what
        /// its GetList returns, while the library uses DataMember to pick the table or list to
        /// print.
        /// </summary>
        IList Records()
        {
            object ds = DataSource;
            var src = ds as IListSource;
            if (src != null) ds = src.GetList();
            return ds as IList;
        }

        /// <summary>Lays the report out: per record the detail controls' texts, with page breaks.</summary>
        public void CreateDocument()
        {
            // Only the detail band's controls produce output in this stub, one text block per
            // control and record. Group header and footer bands print nothing and only add page
            // breaks when the first group field changes, unlike the library, which lays out and
            // prints every band.
            pages.Clear();
            var page = new List<string>();
            var detail = Bands.Get<DetailBand>();
            var groupHeader = Bands.Get<GroupHeaderBand>();
            var groupFooter = Bands.Get<GroupFooterBand>();
            IList records = Records();
            var list = new List<object>();
            if (records != null) foreach (var r in records) list.Add(r); else list.Add(null);
            object lastKey = null;
            for (int i = 0; i < list.Count; i++)
            {
                object record = list[i];
                if (i > 0 && groupHeader != null && groupHeader.GroupFields.Count > 0 && groupFooter != null
                    && (groupFooter.PageBreak == PageBreak.BeforeBandExceptFirstEntry || groupFooter.PageBreak == PageBreak.AfterBand))
                {
                    var key = groupHeader.BoundValueOf(record, groupHeader.GroupFields[0].FieldName);
                    if (!Equals(key, lastKey) || key == null) { pages.Add(page); page = new List<string>(); }
                }
                if (groupHeader != null && groupHeader.GroupFields.Count > 0) lastKey = groupHeader.BoundValueOf(record, groupHeader.GroupFields[0].FieldName);
                if (detail == null) continue;
                foreach (XRControl c in detail.Controls)
                {
                    // A handler that sets Cancel on these event args has no effect in this stub,
                    // since only Visible is checked, whereas in the library a cancelled
                    // BeforePrint stops the control from printing.
                    c.RaiseBeforePrint(new PrintEventArgs());
                    if (!c.Visible) continue;
                    if (c is XRPageBreak) { pages.Add(page); page = new List<string>(); continue; }
                    page.Add(c.GetPrintText(record) ?? string.Empty);
                    c.RaiseAfterPrint();
                }
            }
            pages.Add(page);
            PrintingSystem.Document.PageCount = pages.Count;
        }

        /// <summary>The printed lines, and the line indexes where a new page must begin.</summary>
        void Lines(out List<string> lines, out HashSet<int> breaks)
        {
            if (pages.Count == 0) CreateDocument();
            lines = new List<string>();
            breaks = new HashSet<int>();
            foreach (var p in pages)
            {
                if (lines.Count > 0) breaks.Add(lines.Count);
                foreach (var block in p) lines.AddRange(block.Replace("\r\n", "\n").Split('\n'));
            }
        }

        /// <summary>
        /// Every line prints in this one fixed monospace font in black, top to bottom within the
        /// margins. Each control's font, colours, location, size and alignment are ignored, all of
        /// which the library honours.
        /// </summary>
        static readonly Font PrintFont = new Font(FontFamily.GenericMonospace, 9f);

        /// <summary>Draws one page from line next on; returns whether more pages follow.</summary>
        static bool DrawPage(Graphics g, RectangleF area, List<string> lines, HashSet<int> breaks, ref int next)
        {
            float y = area.Top;
            float lineHeight = PrintFont.GetHeight(g);
            var fmt = new StringFormat(StringFormat.GenericTypographic) { Trimming = StringTrimming.Word };
            bool first = true;
            while (next < lines.Count)
            {
                if (!first && breaks.Contains(next)) break;
                string line = lines[next].Length == 0 ? " " : lines[next];
                SizeF sz = g.MeasureString(line, PrintFont, (int)area.Width, fmt);
                float h = Math.Max(lineHeight, sz.Height);
                if (!first && y + h > area.Bottom) break;
                g.DrawString(line, PrintFont, Brushes.Black, new RectangleF(area.Left, y, area.Width, h), fmt);
                y += h; next++; first = false;
            }
            return next < lines.Count;
        }

        PrintDocument MakeDocument()
        {
            List<string> lines; HashSet<int> breaks;
            Lines(out lines, out breaks);
            var doc = new PrintDocument { DocumentName = PrintingSystem.Document.Name ?? DisplayName ?? Name ?? "Document" };
            doc.DefaultPageSettings.Margins = Margins;
            doc.DefaultPageSettings.Landscape = Landscape;
            int next = 0;
            doc.BeginPrint += (s, e) => next = 0;
            doc.PrintPage += (s, e) => e.HasMorePages = DrawPage(e.Graphics, e.MarginBounds, lines, breaks, ref next);
            return doc;
        }

        /// <summary>The pages as images (a hundredth of an inch a pixel), for a preview without a printer.</summary>
        internal List<Bitmap> RenderPages()
        {
            List<string> lines; HashSet<int> breaks;
            Lines(out lines, out breaks);
            var result = new List<Bitmap>();
            Size size = PageSize;
            var area = new RectangleF(Margins.Left, Margins.Top, size.Width - Margins.Left - Margins.Right, size.Height - Margins.Top - Margins.Bottom);
            int next = 0;
            bool more = true;
            while (more)
            {
                var bmp = new Bitmap(size.Width, size.Height);
                using (Graphics g = Graphics.FromImage(bmp)) { g.Clear(Color.White); more = DrawPage(g, area, lines, breaks, ref next); }
                result.Add(bmp);
            }
            return result;
        }

        /// <summary>Prints to the named printer (the report's PrinterName, then the default one, when empty).</summary>
        public void Print(string printerName)
        {
            using (var doc = MakeDocument())
            {
                if (string.IsNullOrEmpty(printerName)) printerName = PrinterName;
                if (!string.IsNullOrEmpty(printerName)) doc.PrinterSettings.PrinterName = printerName;
                doc.Print();
            }
        }
        public void Print() { Print(PrinterName ?? string.Empty); }
        public DialogResult PrintDialog()
        {
            using (var doc = MakeDocument())
            {
                var result = PrintDialogRunner.Instance.Run(doc, null);
                if (result == DialogResult.OK) doc.Print();
                return result;
            }
        }
        /// <summary>
        /// Here the preview opens modally, unlike the library's ShowPreview, which opens it without
        /// blocking.
        /// </summary>
        public void ShowPreview() { ShowPreviewDialog(); }
        /// <summary>The print preview dialog; without an installed printer, a window of the rendered pages.</summary>
        public void ShowPreviewDialog()
        {
            // This stub uses the Windows Forms preview only when a printer is installed and
            // otherwise shows bitmaps of the pages in a plain window, while the library's own
            // preview form needs no printer.
            if (PrinterSettings.InstalledPrinters.Count > 0)
            {
                using (var doc = MakeDocument())
                using (var dlg = new PrintPreviewFormEx { Document = doc, PrintingSystem = PrintingSystem, Text = doc.DocumentName })
                    dlg.ShowDialog();
                return;
            }
            using (var form = new Form { Text = PrintingSystem.Document.Name ?? DisplayName ?? "Preview", Size = new Size(900, 700), StartPosition = FormStartPosition.CenterScreen })
            {
                var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, BackColor = SystemColors.AppWorkspace };
                foreach (var page in RenderPages()) flow.Controls.Add(new PictureBox { Image = page, SizeMode = PictureBoxSizeMode.AutoSize, Margin = new Padding(10) });
                form.Controls.Add(flow);
                form.ShowDialog();
            }
        }
        /// <summary>
        /// These show the standard preview dialog, not the ribbon preview form the library opens.
        /// </summary>
        public void ShowRibbonPreviewDialog() { ShowPreviewDialog(); }
        public void ShowRibbonPreview() { ShowPreviewDialog(); }
    }

    /// <summary>Prints or previews a report.</summary>
    public class ReportPrintTool : IDisposable
    {
        readonly XtraReport report;
        public ReportPrintTool(XtraReport report) : this(report, true) { }
        public ReportPrintTool(XtraReport report, bool createDocument) { this.report = report; if (createDocument) report.CreateDocument(); }
        public PrintingSystemBase PrintingSystem { get { return report.PrintingSystem; } }
        public void ShowPreviewDialog() { report.ShowPreviewDialog(); }
        /// <summary>
        /// This shows the same standard dialog as ShowPreviewDialog, not a ribbon form.
        /// </summary>
        public void ShowRibbonPreviewDialog() { report.ShowPreviewDialog(); }
        public void Print() { report.Print(); }
        public void Print(string printerName) { report.Print(printerName); }
        public DialogResult PrintDialog() { return report.PrintDialog(); }
        /// <summary>
        /// Disposing releases nothing in this stub, while the library's tool disposes of the
        /// preview resources it created.
        /// </summary>
        public void Dispose() { }
    }

    internal static class BandExtensions
    {
        internal static object BoundValueOf(this Band band, object record, string field)
        {
            if (record == null) return null;
            var p = TypeDescriptor.GetProperties(record).Find(field, true);
            return p?.GetValue(record);
        }
    }

    /// <summary>Plain text, RTF and HTML conversions for the rich text control.</summary>
    internal static class RtfText
    {
        public static string FromPlain(string text)
        {
            var sb = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0\\fmodern Courier New;}}\\f0\\fs20 ");
            foreach (char ch in text.Replace("\r\n", "\n"))
            {
                if (ch == '\\' || ch == '{' || ch == '}') sb.Append('\\').Append(ch);
                else if (ch == '\n') sb.Append("\\par\r\n");
                else if (ch == '\t') sb.Append("\\tab ");
                else if (ch > 127) sb.Append("\\u").Append((int)(short)ch).Append('?');
                else sb.Append(ch);
            }
            return sb.Append('}').ToString();
        }

        static readonly HashSet<string> SkipDestinations = new HashSet<string> { "fonttbl", "colortbl", "stylesheet", "info", "pict", "header", "footer", "listtable", "listoverridetable", "themedata", "colorschememapping", "latentstyles", "datastore", "xmlnstbl", "rsidtbl", "generator", "object", "fldinst" };

        /// <summary>The text of an RTF document: groups such as font tables are skipped, \par and \line become new lines.</summary>
        public static string ToPlain(string rtf)
        {
            if (string.IsNullOrEmpty(rtf)) return string.Empty;
            var sb = new StringBuilder();
            var skipStack = new Stack<bool>();
            bool skip = false;
            int ucSkip = 1, pendingSkip = 0;
            int i = 0;
            while (i < rtf.Length)
            {
                char c = rtf[i];
                if (c == '{') { skipStack.Push(skip); i++; continue; }
                if (c == '}') { skip = skipStack.Count > 0 ? skipStack.Pop() : false; i++; continue; }
                if (c == '\r' || c == '\n') { i++; continue; }
                if (c != '\\')
                {
                    if (pendingSkip > 0) pendingSkip--; else if (!skip) sb.Append(c);
                    i++; continue;
                }
                i++;
                if (i >= rtf.Length) break;
                char n = rtf[i];
                if (n == '\\' || n == '{' || n == '}') { if (!skip) sb.Append(n); i++; continue; }
                if (n == '*') { skip = true; i++; continue; }
                if (n == '\'')
                {
                    if (i + 2 < rtf.Length + 0 && i + 2 <= rtf.Length - 1 + 1)
                    {
                        string hex = rtf.Substring(i + 1, Math.Min(2, rtf.Length - i - 1));
                        int code;
                        if (int.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out code) && !skip)
                        {
                            if (pendingSkip > 0) pendingSkip--; else sb.Append(Encoding.GetEncoding(1252).GetString(new[] { (byte)code }));
                        }
                    }
                    i += 3; continue;
                }
                if (!char.IsLetter(n)) { if (n == '~' && !skip) sb.Append(' '); i++; continue; }
                int start = i;
                while (i < rtf.Length && char.IsLetter(rtf[i])) i++;
                string word = rtf.Substring(start, i - start);
                int numStart = i;
                if (i < rtf.Length && (rtf[i] == '-' || char.IsDigit(rtf[i]))) { i++; while (i < rtf.Length && char.IsDigit(rtf[i])) i++; }
                string num = rtf.Substring(numStart, i - numStart);
                if (i < rtf.Length && rtf[i] == ' ') i++;
                if (SkipDestinations.Contains(word)) { skip = true; continue; }
                if (skip) continue;
                switch (word)
                {
                    case "par": case "line": case "row": sb.Append('\n'); break;
                    case "tab": case "cell": sb.Append('\t'); break;
                    case "uc": int.TryParse(num, out ucSkip); break;
                    case "u":
                        int code;
                        if (int.TryParse(num, out code)) { sb.Append((char)(code < 0 ? code + 65536 : code)); pendingSkip = ucSkip; }
                        break;
                    case "emdash": sb.Append('\u2014'); break;
                    case "endash": sb.Append('\u2013'); break;
                    case "bullet": sb.Append('\u2022'); break;
                    case "lquote": sb.Append('\u2018'); break;
                    case "rquote": sb.Append('\u2019'); break;
                    case "ldblquote": sb.Append('\u201C'); break;
                    case "rdblquote": sb.Append('\u201D'); break;
                }
            }
            return sb.ToString().TrimEnd('\n');
        }

        /// <summary>The visible text of an HTML page: scripts, styles and the head dropped, block tags as new lines.</summary>
        public static string HtmlToPlain(string html)
        {
            if (string.IsNullOrEmpty(html)) return string.Empty;
            string s = Regex.Replace(html, @"<(script|style|head|title)\b.*?</\1\s*>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            s = Regex.Replace(s, @"<!--.*?-->", string.Empty, RegexOptions.Singleline);
            s = Regex.Replace(s, @"\s+", " ");
            s = Regex.Replace(s, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"</(p|div|tr|h[1-6]|li|table|blockquote|pre)\s*>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"</(td|th)\s*>", "\t", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<[^>]+>", string.Empty);
            s = WebUtility.HtmlDecode(s);
            s = Regex.Replace(s, @"[ \t]*\n[ \t]*", "\n");
            s = Regex.Replace(s, @"\n{3,}", "\n\n");
            return s.Trim();
        }
    }
}
