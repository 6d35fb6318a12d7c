/*
 * Entry point of the converter library. GetConverter(from, to) hands out a converter for a pair of
 * formats, or null when the pair is not supported; formats are extensions without the dot, any
 * case, with aliases (htm, jpeg, tif, ...) mapped by ExtAlias. A pair with no converter of its own
 * that ends in pdf is built as a chain over html or text where those exist. GetMerger joins two
 * documents, GetAccumulator collects files into one document, ConvertString converts text in
 * memory. Activate checks the library's activation key; the PdfProxy settings are used when the
 * html to pdf and image converters fetch remote images.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Zaltenor.SmartFormats.Converters;
using Zaltenor.SmartFormats.Mergers;

namespace Zaltenor.SmartFormats
{
    public interface IFactory
    {
        IConverter GetConverter(string from, string to);
    }

    public interface IConverter : IDisposable
    {
        PropertyStorage Properties { get; set; }
        IConvData Convert(IConvData source, DateTime deadline);
    }

    public interface IMerger : IDisposable
    {
        IConvData Merge(IConvData first, IConvData second, DateTime deadline);
    }

    public class Factory : IFactory
    {
        private static readonly Dictionary<string, Func<IConverter>> converters = new Dictionary<string, Func<IConverter>>();

        public static string PdfProxyHost = string.Empty;
        public static int PdfProxyPort = 8080;
        public static string PdfProxyUser = string.Empty;
        public static string PdfProxyPassword = string.Empty;

        static Factory()
        {
            Register("txt", "html", () => new Txt2Html());
            Register("rtf", "html", () => new Rtf2Html());
            Register("html", "html", () => new Html2Html());
            Register("html", "txt", () => new Html2TxtConverter());
            Register("html", "mht", () => new Html2Mht());
            Register("html", "pdf", () => new Html2Pdf());
            Register("html", "docx", () => new Html2Docx());
            Register("html", "odt", () => new Html2Odt());
            foreach (string img in Html2Image.Formats)
            {
                string f = img;
                Register("html", f, () => new Html2Image(f));
                Register(f, "pdf", () => new Image2Pdf());
            }
            Register("txt", "pdf", () => new ChainConverter(new Txt2Html(), new Html2Pdf()));
            Register("pdf", "pdf", () => new Html2Html());
            Register("*", "zip", () => new ZipConverter());

            Register("rtf", "txt", () => new ChainConverter(new Rtf2Html(), new Html2TxtConverter()));
            Register("pdf", "txt", () => new Pdf2Txt());
            foreach (string ext in OpenXml2Txt.Formats)
                Register(ext, "txt", () => new OpenXml2Txt());
            foreach (string ext in OldOffice2Txt.Formats)
            {
                string e = ext;
                Register(e, "txt", () => new OldOffice2Txt(e));
            }
        }

        private static void Register(string from, string to, Func<IConverter> create)
        {
            converters[from + ">" + to] = create;
        }

        private static string Key(string ext)
        {
            return ExtAlias.GetExt((ext ?? string.Empty).Trim().TrimStart('.'));
        }

        /// <summary>A converter for the pair, or null when the pair is not supported.</summary>
        public IConverter GetConverter(string from, string to)
        {
            return Create(Key(from), Key(to));
        }

        internal static IConverter Create(string from, string to)
        {
            Func<IConverter> create;
            if (converters.TryGetValue(from + ">" + to, out create))
                return create();
            if (to == "pdf" || to == "html")
            {
                // Through html (rtf) or through text (office files, ...).
                if (to == "pdf" && converters.TryGetValue(from + ">html", out create))
                    return new ChainConverter(create(), new Html2Pdf());
                if (from != "html" && converters.TryGetValue(from + ">txt", out create))
                    return to == "pdf" ? new ChainConverter(create(), new Txt2Html(), new Html2Pdf()) : new ChainConverter(create(), new Txt2Html());
            }
            return null;
        }

        public IMerger GetMerger(string format)
        {
            return Key(format) == "html" ? new HtmlMerger() : null;
        }

        /// <summary>Converts text in memory; null when the pair is not supported.</summary>
        public string ConvertString(string source, string from, string to)
        {
            using (IConverter cnv = GetConverter(from, to))
            {
                if (cnv == null)
                    return null;
                using (IConvData src = ConvData.CreateFromBytes(new UTF8Encoding(false).GetBytes(source ?? string.Empty)))
                using (IConvData res = cnv.Convert(src, DateTime.MaxValue))
                {
                    return res == null ? null : ConvData.ReadText(res.GetBytes());
                }
            }
        }

        /// <summary>
        /// An accumulator that joins files of the format into one document: the files of
        /// filesInfo (in list order) and then those given to AppendFile. Null for other formats.
        /// </summary>
        public static IAccumulator GetAccumulator(string format, AccumulatorFilesInfo filesInfo)
        {
            switch (Key(format))
            {
                case "pdf": return new PdfAccumulator(filesInfo);
                case "docx": return new DocxAccumulator(filesInfo);
                default: return null;
            }
        }

        /// <summary>
        /// Activates the library with its licence key. A key is accepted only when the vendor's
        /// activation data confirms it; this build carries none, so every key is refused.
        /// </summary>
        public static bool Activate(string key)
        {
            return !string.IsNullOrWhiteSpace(key) && ActivationData.Confirms(key);
        }

        private static class ActivationData
        {
            /// <summary>No activation records are shipped, so nothing confirms a key.</summary>
            public static bool Confirms(string key) => false;
        }

        /// <summary>The proxy set by the PdfProxy settings, or null for none.</summary>
        internal static IWebProxy GetPdfProxy()
        {
            if (string.IsNullOrEmpty(PdfProxyHost))
                return null;
            var proxy = new WebProxy(PdfProxyHost, PdfProxyPort);
            if (!string.IsNullOrEmpty(PdfProxyUser))
                proxy.Credentials = new NetworkCredential(PdfProxyUser, PdfProxyPassword);
            return proxy;
        }
    }

    /// <summary>Maps the other names of a format to the one the factory uses.</summary>
    public static class ExtAlias
    {
        private static readonly Dictionary<string, string> aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "htm", "html" }, { "xhtml", "html" }, { "jpeg", "jpg" }, { "jpe", "jpg" }, { "tif", "tiff" },
            { "text", "txt" }, { "dib", "bmp" },
        };

        public static string GetExt(string ext)
        {
            if (string.IsNullOrEmpty(ext))
                return ext;
            string res;
            return aliases.TryGetValue(ext, out res) ? res : ext.ToLowerInvariant();
        }
    }
}
