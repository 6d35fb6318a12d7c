/*
 * Stands in for the Internet Explorer engine (System.Windows.Forms.WebBrowser with its MSHTML
 * document) that HtmlExporterHelper uses to open an MHT file and read or save it as HTML; Mono has
 * no such engine. It lives in the caller's namespace so that the caller's WebBrowser resolves to it.
 * Navigate reads the MHT with MimeKit, takes its HTML part with the related parts (cid: and
 * Content-Location references) inlined as data: URIs, and raises DocumentCompleted at once. The
 * DOM document offers documentElement.outerHTML, and IPersistFile.Save writes the HTML to a file.
 */
using System;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Windows.Forms;
using MimeKit;

namespace Zaltenor.Export.Exporters
{
    internal class WebBrowser : IDisposable
    {
        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;

        public bool ScriptErrorsSuppressed { get; set; }

        public HtmlDocumentStandIn Document { get; private set; }

        public void Navigate(string file)
        {
            Document = new HtmlDocumentStandIn(ReadHtml(file));
            DocumentCompleted?.Invoke(this, new WebBrowserDocumentCompletedEventArgs(new Uri(Path.GetFullPath(file))));
        }

        private static string ReadHtml(string file)
        {
            MimeMessage message = MimeMessage.Load(file);
            string html = message.HtmlBody;
            if (html == null)
            {
                string text = message.TextBody ?? string.Empty;
                return "<html><body><pre>" + System.Net.WebUtility.HtmlEncode(text) + "</pre></body></html>";
            }
            foreach (MimeEntity entity in message.BodyParts)
            {
                MimePart part = entity as MimePart;
                if (part == null || part.Content == null || part.ContentType.IsMimeType("text", "html"))
                    continue;
                string dataUri = null;
                Func<string> makeUri = () =>
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        part.Content.DecodeTo(ms);
                        return "data:" + part.ContentType.MimeType + ";base64," + Convert.ToBase64String(ms.ToArray());
                    }
                };
                if (!string.IsNullOrEmpty(part.ContentId) && html.Contains("cid:" + part.ContentId))
                    html = html.Replace("cid:" + part.ContentId, dataUri = dataUri ?? makeUri());
                if (part.ContentLocation != null && html.Contains(part.ContentLocation.OriginalString))
                    html = html.Replace(part.ContentLocation.OriginalString, dataUri = dataUri ?? makeUri());
            }
            return html;
        }

        public void Dispose()
        {
        }

        /// <summary>The loaded page, as WebBrowser.Document offers it.</summary>
        internal class HtmlDocumentStandIn
        {
            public HtmlDocumentStandIn(string html)
            {
                DomDocument = new DomDocumentStandIn(html);
            }

            public object DomDocument { get; }
        }

        /// <summary>The MSHTML document: its root element and IPersistFile.</summary>
        public class DomDocumentStandIn : IPersistFile
        {
            private readonly string html;

            public DomDocumentStandIn(string html)
            {
                this.html = html;
            }

            public DomElementStandIn documentElement => new DomElementStandIn(html);

            public void Save(string pszFileName, bool fRemember)
            {
                File.WriteAllText(pszFileName, html, Encoding.UTF8);
            }

            public void GetClassID(out Guid pClassID) { pClassID = Guid.Empty; }
            public void GetCurFile(out string ppszFileName) { ppszFileName = null; }
            public int IsDirty() { return 1; }
            public void Load(string pszFileName, int dwMode) { throw new NotSupportedException(); }
            public void SaveCompleted(string pszFileName) { }
        }

        public class DomElementStandIn
        {
            public DomElementStandIn(string html)
            {
                outerHTML = html;
            }

            public string outerHTML { get; }
        }
    }
}
