/*
 * Zaltenor.Mail HTML: the header block of a mail as HTML (MailHTMLHeader, after the embedded
 * template Resources/HTMLTemplates/MailHeader.html), which header fields it shows
 * (MailHTMLConfiguration), the body with its inline (cid:) images written beside it (HTMLHelper)
 * and the HTML-to-text converter.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using Zaltenor.Toys;

namespace Zaltenor.Mail
{
    public class MailHTMLConfiguration
    {
        public bool ShowFrom { get; set; } = true;
        public bool ShowTo { get; set; } = true;
        public bool ShowCC { get; set; } = true;
        public bool ShowBCC { get; set; } = true;
        public bool ShowSubject { get; set; } = true;
        public bool ShowSentTime { get; set; } = true;
        public bool ShowReceivedTime { get; set; } = false;
        public bool IncludeAttachments { get; set; } = true;
        /// <summary>Attachment links carry an icon mark (class "att-icon").</summary>
        public bool AttachmentIcons { get; set; } = true;

        /// <summary>The configuration of the viewer pane (a fresh copy each time).</summary>
        public static MailHTMLConfiguration Visible
        {
            get { return new MailHTMLConfiguration(); }
        }

        /// <summary>The configuration of printing and export (a fresh copy each time).</summary>
        public static MailHTMLConfiguration Printable
        {
            get { return new MailHTMLConfiguration { ShowReceivedTime = true }; }
        }
    }

    public static class MailHTMLHeader
    {
        internal const string TemplatePrefix = "Zaltenor.Mail.Resources.HTMLTemplates.";

        /// <summary>
        /// Adds the header values (HTML-encoded) under the keys from, to, cc, bcc, subject, sent
        /// and received, and "&lt;key&gt;_style" = "display:none" for a field that is hidden or empty.
        /// </summary>
        public static void PrepareValuesForHeader(MailHeader header, MailHTMLConfiguration cfg, NameValueCollection values, string dateFormat)
        {
            string format = string.IsNullOrEmpty(dateFormat) ? Context.DateFormat : dateFormat;
            Put(values, "from", cfg.ShowFrom, header.From == null ? null : header.From.ToString());
            Put(values, "to", cfg.ShowTo, header.To == null ? null : header.To.ToString());
            Put(values, "cc", cfg.ShowCC, header.CC == null ? null : header.CC.ToString());
            Put(values, "bcc", cfg.ShowBCC, header.BCC == null ? null : header.BCC.ToString());
            Put(values, "subject", cfg.ShowSubject, header.Subject);
            Put(values, "sent", cfg.ShowSentTime, header.HasSubmitTime ? header.SubmitTime.ToString(format) : null);
            Put(values, "received", cfg.ShowReceivedTime, header.HasDeliveryTime ? header.DeliveryTime.ToString(format) : null);
        }

        private static void Put(NameValueCollection values, string key, bool show, string text)
        {
            bool visible = show && !string.IsNullOrEmpty(text);
            values.Set(key, visible ? HttpUtility.HtmlEncode(text) : string.Empty);
            values.Set(key + "_style", visible ? string.Empty : "display:none");
        }

        /// <summary>Adds the field labels, and the attachment row's style (an empty list when attachments are off).</summary>
        public static void PrepareValuesForElements(MailHTMLConfiguration cfg, NameValueCollection values)
        {
            values.Set("from_label", HttpUtility.HtmlEncode(Localizer.MailHeader_From));
            values.Set("to_label", HttpUtility.HtmlEncode(Localizer.MailHeader_To));
            values.Set("cc_label", HttpUtility.HtmlEncode(Localizer.MailHeader_Cc));
            values.Set("bcc_label", HttpUtility.HtmlEncode(Localizer.MailHeader_Bcc));
            values.Set("subject_label", HttpUtility.HtmlEncode(Localizer.MailHeader_Subject));
            values.Set("sent_label", HttpUtility.HtmlEncode(Localizer.MailHeader_SentTime));
            values.Set("received_label", HttpUtility.HtmlEncode(Localizer.MailHeader_ReceivedTime));
            values.Set("att_label", HttpUtility.HtmlEncode(Localizer.MailHeader_Attachments));
            values.Set("att_style", cfg.IncludeAttachments ? string.Empty : "display:none");
            if (!cfg.IncludeAttachments)
                values.Set("att", string.Empty);
        }

        /// <summary>
        /// The attachment list: one link per attachment, href "http://locahost/attachment/&lt;index&gt;" (the address WebViewActionsHandler reads), its text the
        /// attachment's name; an empty string without attachments.
        /// </summary>
        public static string GenerateAttachments(IMailItem item, MailHTMLConfiguration cfg)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < item.AttachmentCount; i++)
            {
                string name = item.GetAttachmentFileName(i);
                if (string.IsNullOrEmpty(name))
                    name = item.GetAttachmentName(i);
                if (sb.Length > 0)
                    sb.Append("; ");
                sb.Append("<a class=\"att").Append(cfg.AttachmentIcons ? " att-icon" : string.Empty)
                  .Append("\" href=\"http://locahost/attachment/").Append(i).Append("\">")
                  .Append(HttpUtility.HtmlEncode(name)).Append("</a>");
            }
            return sb.ToString();
        }

        /// <summary>The header block of the item as a whole HTML document.</summary>
        public static string Generate(IMailItem item, MailHTMLConfiguration cfg, string dateFormat, DateTime deadline)
        {
            var values = new NameValueCollection();
            PrepareValuesForHeader(item.Header, cfg, values, dateFormat);
            PrepareValuesForElements(cfg, values);
            if (cfg.IncludeAttachments)
                values.Set("att", GenerateAttachments(item, cfg));
            string block = ReadTemplate("MailHeader.html");
            foreach (string key in values)
                block = block.Replace("{" + key + "}", values[key]).Replace("@@@" + key + "@@@", values[key]);
            block = block.Replace("@@@header_font_family@@@", "Arial");
            return "<html><head><meta charset=\"utf-8\"><title>" + values["subject"] + "</title></head><body>"
                + block + "</body></html>";
        }

        /// <summary>Writes the header document to header.html in folder and returns its path.</summary>
        public static string Save(IMailItem item, MailHTMLConfiguration cfg, string folder)
        {
            string path = Path.Combine(folder, "header.html");
            File.WriteAllText(path, Generate(item, cfg, null, DateTime.MaxValue), Encoding.UTF8);
            return path;
        }

        internal static string ReadTemplate(string name)
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(TemplatePrefix + name))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }
    }

    public static class HTMLHelper
    {
        /// <summary>
        /// Writes the inline attachments that html names by "cid:" into a folder beside path
        /// (attachmentFolder, or "&lt;name&gt;_files") and points the references at those files.
        /// </summary>
        public static string GetBodyFromattedHTML(IMailItem item, string html, string path, string attachmentFolder = null)
        {
            if (string.IsNullOrEmpty(html) || item == null || html.IndexOf("cid:", StringComparison.OrdinalIgnoreCase) < 0)
                return html;
            string baseDir = Path.GetDirectoryName(Path.GetFullPath(path));
            string dir = attachmentFolder ?? Path.Combine(baseDir, Path.GetFileNameWithoutExtension(path) + "_files");
            for (int i = 0; i < item.AttachmentCount; i++)
            {
                string cid = (item.GetAttachmentCID(i) ?? string.Empty).Trim().Trim('<', '>');
                if (cid.Length == 0)
                    continue;
                string reference = "cid:" + cid;
                if (html.IndexOf(reference, StringComparison.OrdinalIgnoreCase) < 0)
                    continue;
                string name = item.GetAttachmentFileName(i);
                if (string.IsNullOrEmpty(name))
                    name = "image" + i;
                foreach (char c in Path.GetInvalidFileNameChars())
                    name = name.Replace(c, '_');
                Directory.CreateDirectory(dir);
                string file = Path.Combine(dir, i + "_" + name);
                item.SaveAttachment(i, file);
                string full = Path.GetFullPath(file);
                string link = full.StartsWith(baseDir + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase)
                    ? full.Substring(baseDir.Length + 1).Replace('\\', '/')
                    : new Uri(full).AbsoluteUri;
                html = ReplaceIgnoreCase(html, reference, Uri.EscapeUriString(link));
            }
            return html;
        }

        private static string ReplaceIgnoreCase(string text, string oldValue, string newValue)
        {
            var sb = new StringBuilder();
            int start = 0, at;
            while ((at = text.IndexOf(oldValue, start, StringComparison.OrdinalIgnoreCase)) >= 0)
            {
                sb.Append(text, start, at - start).Append(newValue);
                start = at + oldValue.Length;
            }
            return sb.Append(text, start, text.Length - start).ToString();
        }
    }

    /// <summary>The text of an HTML document (the converter of Zaltenor.SmartFormats does the work).</summary>
    public class HtmlToTxtConverter : Zaltenor.SmartFormats.Converters.Html2Txt
    {
    }
}
