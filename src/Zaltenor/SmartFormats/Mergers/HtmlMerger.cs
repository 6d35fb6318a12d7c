/*
 * Joins two HTML documents into one: the body of the first (the mail header) goes before the body
 * of the second (the mail body), and the style and meta elements of both heads are kept. A merge
 * started while MergeStatus.stopped is set, or after its deadline, gives a timed-out result.
 */
using System;
using System.Linq;
using HtmlAgilityPack;
using Zaltenor.SmartFormats.Converters;

namespace Zaltenor.SmartFormats.Mergers
{
    /// <summary>Set while an export is being stopped: merges give up.</summary>
    public static class MergeStatus
    {
        /// <summary>
        /// Volatile so that a merge on another thread sees a stop set by the thread stopping the
        /// export; Merge reads it only on entry, so a merge already past that check runs to its
        /// end.
        /// </summary>
        public static volatile bool stopped;
    }

    public class HtmlMerger : IMerger
    {
        /// <summary>
        /// Changes and returns the document loaded from second: its head gets copies of the first
        /// head's style and link elements, and the first body's content goes at the front of its
        /// body.
        /// </summary>
        public IConvData Merge(IConvData first, IConvData second, DateTime deadline)
        {
            if (MergeStatus.stopped || DateTime.Now > deadline)
                return ConvData.TimedOut();
            HtmlDocument head = Load(first), body = Load(second);
            // Load gives null for a missing input or one whose Status is None; with only one input
            // present, its markup is returned as loaded, without the charset meta added below.
            if (head == null && body == null)
                return ConvData.Empty();
            if (head == null)
                return ConvData.Result(body.DocumentNode.OuterHtml);
            if (body == null)
                return ConvData.Result(head.DocumentNode.OuterHtml);

            // Ensure makes html and body when they are missing and moves the existing top-level
            // content inside them, so the insertions below always have a parent.
            HtmlNode target = Ensure(body, "body");
            HtmlNode targetHead = Ensure(body, "head");
            HtmlNode srcHead = head.DocumentNode.SelectSingleNode("//head");
            if (srcHead != null)
                foreach (HtmlNode n in srcHead.ChildNodes.Where(n => n.Name == "style" || n.Name == "link").ToList())
                    targetHead.AppendChild(n.Clone());
            // When the first document has no body, its top-level nodes are used instead, skipping
            // html, head and document nodes.
            HtmlNode srcBody = head.DocumentNode.SelectSingleNode("//body") ?? head.DocumentNode;
            // The anchor is fixed before the loop, so header nodes A and B put in front of a body
            // that starts with X come out as A, B, X, in their own order.
            HtmlNode anchor = target.FirstChild;
            foreach (HtmlNode n in srcBody.ChildNodes.Where(n => n.Name != "head" && n.Name != "html" && n.Name != "#document").ToList())
            {
                if (anchor == null)
                    target.AppendChild(n.Clone());
                else
                    target.InsertBefore(n.Clone(), anchor);
            }
            // Only the merged head is checked, because no meta is copied from the first head; a
            // charset meta, or an http-equiv Content-Type meta in any case, stops the UTF-8 one
            // from being added at the head's top.
            if (!targetHead.Descendants("meta").Any(m => m.GetAttributeValue("charset", null) != null || (m.GetAttributeValue("http-equiv", "") ?? "").Equals("Content-Type", StringComparison.OrdinalIgnoreCase)))
                targetHead.PrependChild(HtmlNode.CreateNode("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">"));
            return ConvData.Result(body.DocumentNode.OuterHtml);
        }

        private static HtmlDocument Load(IConvData data)
        {
            if (data == null || data.Status == ConvDataState.None)
                return null;
            var doc = new HtmlDocument();
            doc.LoadHtml(ConvData.ReadText(data.GetBytes()));
            return doc;
        }

        /// <summary>The document's element of that name, made when missing.</summary>
        private static HtmlNode Ensure(HtmlDocument doc, string name)
        {
            HtmlNode node = doc.DocumentNode.SelectSingleNode("//" + name);
            if (node != null)
                return node;
            HtmlNode html = doc.DocumentNode.SelectSingleNode("//html");
            if (html == null)
            {
                html = doc.CreateElement("html");
                foreach (HtmlNode n in doc.DocumentNode.ChildNodes.ToList())
                {
                    n.Remove();
                    html.AppendChild(n);
                }
                doc.DocumentNode.AppendChild(html);
            }
            node = doc.CreateElement(name);
            if (name == "head")
                html.PrependChild(node);
            else
            {
                foreach (HtmlNode n in html.ChildNodes.Where(n => n.Name != "head").ToList())
                {
                    n.Remove();
                    node.AppendChild(n);
                }
                html.AppendChild(node);
            }
            return node;
        }

        public void Dispose() { }
    }
}
