/*
 * HTML to plain text, over HtmlAgilityPack: scripts, styles and the head are dropped, block
 * elements and line breaks start new lines, table cells are separated by tabs, list items get a
 * dash, entities are decoded and runs of blanks are folded. Html2TxtConverter is the same as a
 * factory converter (html to txt).
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace Zaltenor.SmartFormats.Converters
{
    public class Html2Txt : IDisposable
    {
        private static readonly string[] blocks = { "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "tr", "table", "ul", "ol", "li", "pre", "blockquote", "hr", "address", "dl", "dt", "dd", "section", "article", "header", "footer", "form", "title" };
        private static readonly string[] skipped = { "script", "style", "head", "noscript", "template", "object", "#comment" };

        public string Convert(string html)
        {
            if (string.IsNullOrEmpty(html))
                return string.Empty;
            var doc = new HtmlDocument();
            doc.LoadHtml(html);
            return ToText(doc.DocumentNode);
        }

        /// <summary>
        /// The text of a loaded document: an HtmlAgilityPack document or node, HTML text, or a
        /// browser DOM object, read through its documentElement.outerHTML or body.innerText.
        /// </summary>
        public string ExtractTextFromObject(object document)
        {
            if (document == null)
                return string.Empty;
            if (document is HtmlDocument hd)
                return ToText(hd.DocumentNode);
            if (document is HtmlNode hn)
                return ToText(hn);
            if (document is string s)
                return Convert(s);
            object root = GetMember(document, "documentElement");
            string outer = root == null ? null : GetMember(root, "outerHTML") as string;
            if (outer != null)
                return Convert(outer);
            object body = GetMember(document, "body");
            return (body == null ? null : GetMember(body, "innerText") as string) ?? string.Empty;
        }

        private static object GetMember(object o, string name)
        {
            try
            {
                return o.GetType().InvokeMember(name, BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase, null, o, null);
            }
            catch
            {
                return null;
            }
        }

        private static string ToText(HtmlNode root)
        {
            var sb = new StringBuilder();
            Walk(root, sb, false);
            string text = Regex.Replace(sb.ToString(), "[ \t\u00a0]*\n[ \t\u00a0]*", "\n");
            text = Regex.Replace(text, "\n{3,}", "\n\n");
            return text.Trim().Replace("\n", Environment.NewLine);
        }

        private static void Walk(HtmlNode node, StringBuilder sb, bool pre)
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
                        t = Regex.Replace(t, @"[ \t\r\n]+", " ");
                    else
                        t = t.Replace("\r\n", "\n");
                    if (!pre && t == " " && (sb.Length == 0 || char.IsWhiteSpace(sb[sb.Length - 1])))
                        continue;
                    sb.Append(t);
                    continue;
                }
                bool block = blocks.Contains(name);
                if (block)
                    NewLine(sb);
                if (name == "br")
                    sb.Append('\n');
                else if (name == "li")
                    sb.Append("- ");
                else if (name == "img" && child.GetAttributeValue("alt", null) is string alt && alt.Length > 0)
                    sb.Append(alt);
                Walk(child, sb, pre || name == "pre");
                if (name == "td" || name == "th")
                    sb.Append('\t');
                if (block)
                    NewLine(sb);
            }
        }

        private static void NewLine(StringBuilder sb)
        {
            if (sb.Length > 0 && sb[sb.Length - 1] != '\n')
                sb.Append('\n');
        }

        public void Dispose() { }
    }

    /// <summary>html to txt.</summary>
    public class Html2TxtConverter : ConverterBase
    {
        protected override IConvData DoConvert(IConvData source, DateTime deadline)
        {
            using (var h = new Html2Txt())
                return ConvData.Result(h.Convert(SourceText(source)));
        }
    }
}
