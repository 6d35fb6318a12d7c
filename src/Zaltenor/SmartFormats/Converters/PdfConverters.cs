/*
 * The PDF side: html to pdf over HtmlRenderer.PdfSharp (page size and orientation from the
 * properties, document info from Author, Subject, Title and Producer, images resolved beside the
 * page or fetched through the PdfProxy settings), pictures to pdf, and html to a picture: the page
 * is laid out on one PDF page as tall as its content and rasterised by poppler's pdftoppm, then
 * saved in the wanted format by System.Drawing. PdfFonts hands PDFsharp the TrueType files of
 * this machine where it can't read them through GDI (Mono).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using TheArtOfDev.HtmlRenderer.Core.Entities;
using TheArtOfDev.HtmlRenderer.PdfSharp;

namespace Zaltenor.SmartFormats.Converters
{
    /// <summary>html to pdf.</summary>
    public class Html2Pdf : ConverterBase
    {
        /// <summary>HtmlRenderer's font and image caches are shared and not thread-safe: one page at a time.</summary>
        internal static readonly object RenderLock = new object();

        protected override IConvData DoConvert(IConvData source, DateTime deadline)
        {
            lock (RenderLock)
                return Render(source, deadline);
        }

        private IConvData Render(IConvData source, DateTime deadline)
        {
            PdfFonts.Init();
            string html = SourceText(source);
            var config = new PdfGenerateConfig();
            config.PageSize = PageSizeFrom(GetString("PageSize") ?? GetString("Pagesize"));
            config.PageOrientation = string.Equals(GetString("Orientation"), "Landscape", StringComparison.OrdinalIgnoreCase) ? PageOrientation.Landscape : PageOrientation.Portrait;
            config.SetMargins(30);
            var images = new HtmlImages(source?.FileName, deadline);
            PdfDocument doc = PdfGenerator.GeneratePdf(html, config, null, null, images.OnImageLoad);
            if (doc.PageCount == 0)
                doc.AddPage();
            doc.Info.Author = GetString("Author", string.Empty);
            doc.Info.Subject = GetString("Subject", string.Empty);
            doc.Info.Title = GetString("Title", string.Empty);
            doc.Info.Creator = GetString("Producer", string.Empty);
            return ConvData.Result(PdfBytes(doc));
        }

        internal static PageSize PageSizeFrom(string value)
        {
            PageSize size;
            return !string.IsNullOrEmpty(value) && Enum.TryParse(value.Trim(), true, out size) && size != PageSize.Undefined ? size : PageSize.A4;
        }

        internal static byte[] PdfBytes(PdfDocument doc)
        {
            using (var ms = new MemoryStream())
            {
                doc.Save(ms, false);
                return ms.ToArray();
            }
        }
    }

    /// <summary>A picture (jpg, png, bmp, gif, tiff) to pdf: one A4 page, the picture fitted.</summary>
    public class Image2Pdf : ConverterBase
    {
        protected override IConvData DoConvert(IConvData source, DateTime deadline)
        {
            using (var ms = new MemoryStream(source.GetBytes()))
            using (XImage img = XImage.FromStream(ms))
            {
                var doc = new PdfDocument();
                PdfPage page = doc.AddPage();
                page.Size = PageSize.A4;
                double margin = 30, w = page.Width.Point - 2 * margin, h = page.Height.Point - 2 * margin;
                double scale = Math.Min(1, Math.Min(w / img.PointWidth, h / img.PointHeight));
                using (XGraphics g = XGraphics.FromPdfPage(page))
                    g.DrawImage(img, margin, margin, img.PointWidth * scale, img.PointHeight * scale);
                return ConvData.Result(Html2Pdf.PdfBytes(doc));
            }
        }
    }

    /// <summary>html to jpg, png, bmp, gif or tiff; Width (pixels, 800) and Quality (jpg, 90).</summary>
    public class Html2Image : ConverterBase
    {
        public static readonly string[] Formats = { "jpg", "png", "bmp", "gif", "tiff" };
        private readonly string _format;

        public Html2Image(string format)
        {
            _format = format;
        }

        protected override IConvData DoConvert(IConvData source, DateTime deadline)
        {
            PdfFonts.Init();
            int width = Math.Max(100, GetInt("Width", 800));
            double pageWidth = width * 72.0 / 96.0, margin = 8;
            var images = new HtmlImages(source?.FileName, deadline);
            var doc = new PdfDocument();
            lock (Html2Pdf.RenderLock)
            using (var container = new HtmlContainer())
            {
                container.ImageLoad += images.OnImageLoad;
                container.Location = new XPoint(margin, margin);
                container.MaxSize = new XSize(pageWidth - 2 * margin, 0);
                container.SetHtml(SourceText(source));
                using (XGraphics measure = XGraphics.CreateMeasureContext(new XSize(pageWidth, 1000), XGraphicsUnit.Point, XPageDirection.Downwards))
                    container.PerformLayout(measure);
                PdfPage page = doc.AddPage();
                page.Width = XUnit.FromPoint(pageWidth);
                page.Height = XUnit.FromPoint(Math.Min(14000, Math.Ceiling(container.ActualSize.Height) + 2 * margin));
                // Without a page size the container paints nothing.
                container.PageSize = new XSize(pageWidth, page.Height.Point);
                using (XGraphics g = XGraphics.FromPdfPage(page))
                    container.PerformPaint(g);
            }
            string pdf = Path.Combine(TempDir(), Guid.NewGuid().ToString("N"));
            File.WriteAllBytes(pdf + ".pdf", Html2Pdf.PdfBytes(doc));
            try
            {
                if (RunTool("pdftoppm", "-r 96 -png -singlefile \"" + pdf + ".pdf\" \"" + pdf + "\"", deadline) == null)
                    return ConvData.TimedOut();
                if (_format == "png")
                    return ConvData.Result(File.ReadAllBytes(pdf + ".png"));
                using (var bmp = new Bitmap(pdf + ".png"))
                using (var ms = new MemoryStream())
                {
                    if (_format == "jpg")
                    {
                        var codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                        var prms = new EncoderParameters(1);
                        prms.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Math.Max(1, Math.Min(100, GetInt("Quality", 90))));
                        bmp.Save(ms, codec, prms);
                    }
                    else
                        bmp.Save(ms, _format == "bmp" ? ImageFormat.Bmp : _format == "gif" ? ImageFormat.Gif : ImageFormat.Tiff);
                    return ConvData.Result(ms.ToArray());
                }
            }
            finally
            {
                foreach (string f in new[] { pdf + ".pdf", pdf + ".png" })
                    try { File.Delete(f); } catch { }
            }
        }
    }

    /// <summary>
    /// Finds the images of a page for HtmlRenderer: relative paths beside the page, local files,
    /// and http(s) addresses fetched through the PdfProxy settings. Inline data is left to the
    /// renderer; what can't be had is drawn as nothing.
    /// </summary>
    internal class HtmlImages
    {
        private readonly string _baseDir;
        private readonly DateTime _deadline;

        public HtmlImages(string pageFile, DateTime deadline)
        {
            _baseDir = string.IsNullOrEmpty(pageFile) ? null : Path.GetDirectoryName(Path.GetFullPath(pageFile));
            _deadline = deadline;
        }

        public void OnImageLoad(object sender, HtmlImageLoadEventArgs e)
        {
            string src = (e.Src ?? string.Empty).Trim();
            if (src.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
                return;
            e.Handled = true;
            try
            {
                if (src.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || src.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    var req = (HttpWebRequest)WebRequest.Create(src);
                    req.Proxy = Factory.GetPdfProxy() ?? req.Proxy;
                    req.Timeout = (int)Math.Max(1000, Math.Min(15000, (_deadline - DateTime.Now).TotalMilliseconds));
                    using (var resp = req.GetResponse())
                    using (var rs = resp.GetResponseStream())
                    {
                        var ms = new MemoryStream();
                        rs.CopyTo(ms);
                        ms.Position = 0;
                        e.Callback(XImage.FromStream(ms));
                    }
                    return;
                }
                string path = src;
                Uri uri;
                if (Uri.TryCreate(src, UriKind.Absolute, out uri) && uri.IsFile)
                    path = uri.LocalPath;
                else
                    path = Uri.UnescapeDataString(src).Replace('\\', Path.DirectorySeparatorChar);
                if (!Path.IsPathRooted(path) && _baseDir != null)
                    path = Path.Combine(_baseDir, path);
                if (File.Exists(path))
                    e.Callback(path);
                else
                    e.Callback();
            }
            catch
            {
                e.Callback();
            }
        }
    }

    /// <summary>
    /// Gives PDFsharp the TrueType fonts of this machine by family and style, for the systems
    /// where it can't read them through GDI. A family it doesn't have falls to a sans, serif or
    /// monospaced face by its name.
    /// </summary>
    internal class PdfFonts : IFontResolver
    {
        private static readonly object sync = new object();
        private static bool initialized;
        private readonly Dictionary<string, string> _files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static void Init()
        {
            lock (sync)
            {
                if (initialized)
                    return;
                initialized = true;
                if (Environment.OSVersion.Platform == PlatformID.Win32NT || GlobalFontSettings.FontResolver != null)
                    return;
                GlobalFontSettings.FontResolver = new PdfFonts();
            }
        }

        private PdfFonts()
        {
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            foreach (string dir in new[] { "/usr/share/fonts", "/usr/local/share/fonts", Path.Combine(home, ".fonts"), Path.Combine(home, ".local/share/fonts") })
            {
                if (!Directory.Exists(dir))
                    continue;
                foreach (string f in Directory.GetFiles(dir, "*.ttf", SearchOption.AllDirectories))
                    _files[Path.GetFileNameWithoutExtension(f)] = f;
            }
        }

        // Faces tried for each kind, in order: file names without extension, for regular, bold,
        // italic and bold italic.
        private static readonly string[][] sans = { new[] { "LiberationSans-Regular", "LiberationSans-Bold", "LiberationSans-Italic", "LiberationSans-BoldItalic" }, new[] { "DejaVuSans", "DejaVuSans-Bold", "DejaVuSans-Oblique", "DejaVuSans-BoldOblique" } };
        private static readonly string[][] serif = { new[] { "LiberationSerif-Regular", "LiberationSerif-Bold", "LiberationSerif-Italic", "LiberationSerif-BoldItalic" }, new[] { "DejaVuSerif", "DejaVuSerif-Bold", "DejaVuSerif-Italic", "DejaVuSerif-BoldItalic" } };
        private static readonly string[][] mono = { new[] { "LiberationMono-Regular", "LiberationMono-Bold", "LiberationMono-Italic", "LiberationMono-BoldItalic" }, new[] { "DejaVuSansMono", "DejaVuSansMono-Bold", "DejaVuSansMono-Oblique", "DejaVuSansMono-BoldOblique" } };

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            string name = (familyName ?? string.Empty).ToLowerInvariant();
            string[][] kind = name.Contains("mono") || name.Contains("courier") || name.Contains("consol") || name.Contains("lucida console") ? mono
                : name.Contains("serif") && !name.Contains("sans") || name.Contains("times") || name.Contains("georgia") || name.Contains("garamond") || name.Contains("cambria") || name.Contains("roman") ? serif
                : sans;
            int style = (isBold ? 1 : 0) + (isItalic ? 2 : 0);
            foreach (string[][] k in new[] { kind, sans })
                foreach (string[] faces in k)
                {
                    if (_files.ContainsKey(faces[style]))
                        return new FontResolverInfo(faces[style]);
                    if (_files.ContainsKey(faces[0]))
                        return new FontResolverInfo(faces[0], isBold, isItalic);
                }
            string any = _files.Keys.OrderBy(k => k).FirstOrDefault();
            if (any == null)
                throw new InvalidOperationException("No TrueType font found for PDF output (install fonts-dejavu-core)");
            return new FontResolverInfo(any, isBold, isItalic);
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(_files[faceName]);
        }
    }
}
