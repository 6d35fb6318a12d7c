/*
 * Renders a mail item into an HTML file named body.html inside a folder returned by
 * TempFolder.CreateFolder, and returns that file's path. For an HTML body, the item exports its
 * own HTML; the script and header templates are then spliced in after the opening head and body
 * tags. Plain-text and RTF bodies are instead wrapped in a full page built from four embedded
 * template resources. Both paths then run replaceHeaderContent, which fills the {key} and
 * @@@key@@@ placeholders from MailHTMLHeader values chosen by MailHTMLConfiguration.Visible.
 * Finally, writeHTMLDocToFile overwrites the target file with the result.
 */
using System;
using MailDex.Lib.Util;
using MailDex.Lib.Messaging;
using MailDex.Lib.PST.Messaging;
using System.IO;
using System.Collections.Specialized;
using System.Web;
using MailDex.Lib.PST.Util;
using HtmlAgilityPack;
using System.Reflection;
using System.Text.RegularExpressions;
using Zaltenor.Toys;
using Zaltenor.Mail;

namespace Zaltenor.MV.Mail
{
    public class MailHTMLFormatter
    {
        private static string _blankTmpFile;

        /// <summary>A blank page (the empty mail view), written once to a temporary folder.</summary>
        public static string BlankTmpFile
        {
            get
            {
                if (_blankTmpFile == null || !File.Exists(_blankTmpFile))
                {
                    _blankTmpFile = Path.Combine(TempFolder.CreateFolder(), "blank.html");
                    writeHTMLDocToFile(_blankTmpFile, "<html><head></head><body></body></html>");
                }
                return _blankTmpFile;
            }
        }

        public static string FormatMessage(IMailItem mail, bool usePlainTextBody, string dateFormat, string fontFamilyName)
        {
            string body = null;
            string filePathForHTMLBody = Path.Combine(TempFolder.CreateFolder(), "body.html");

            if (!usePlainTextBody && mail.BodyType == BodyType.HTML)
            {
                FormatHTMLEmail(mail, filePathForHTMLBody, dateFormat, fontFamilyName);
                return filePathForHTMLBody;
            }

            // Text bodies, and any body type other than HTML or RTF, are HTML-encoded inside a pre
            // block so markup characters appear literally. An RTF body is converted by RtfPipe,
            // and an empty RTF body gives an empty string.
            if (usePlainTextBody || mail.BodyType != BodyType.HTML && mail.BodyType != BodyType.RTF)
            {
                body = "<pre>" + HttpUtility.HtmlEncode(mail.BodyAsPlainText) + "</pre>";
            }
            else if (mail.BodyType == BodyType.RTF)
            {
                body = string.IsNullOrEmpty(mail.Body) ? string.Empty : RtfPipe.Rtf.ToHtml(mail.Body);
            }

            // When the underlying message is flagged with errors, this text replaces whatever body
            // was built above. The as-cast expects Header.Tag to hold a MailDex Message.
            if ((mail.Header.Tag as global::MailDex.Lib.Messaging.Message).HasErrors)
            {
                body = "Error parsing message body.";
            }

            string template = getTemplatePart("Zaltenor.Mail.Resources.HTMLTemplates.MailTemplate.html");
            string mailScript = getTemplatePart("Zaltenor.Mail.Resources.HTMLTemplates.MailScript.html");
            string mailHeader = getTemplatePart("Zaltenor.Mail.Resources.HTMLTemplates.MailHeader.html");
            string mailBody = getTemplatePart("Zaltenor.Mail.Resources.HTMLTemplates.MailBody.html");

            // The template parts go in first so that the {bodyContent}, header-value and {title}
            // placeholders they carry exist before they are replaced.
            string document = template.Replace("{mailScript}", mailScript).Replace("{header}", mailHeader)
                .Replace("{body}", mailBody).Replace("{bodyContent}", body);
            document = replaceHeaderContent(mail, document, fontFamilyName, dateFormat);
            document = document.Replace("{title}", HttpUtility.HtmlEncode(mail.Header.Subject));

            writeHTMLDocToFile(filePathForHTMLBody, document);
            return filePathForHTMLBody;
        }

        /// <summary>
        /// The item writes its own HTML body to the file, which is read back and rewritten in place
        /// with the header block injected. An empty export is replaced by a minimal skeleton so the
        /// head and body tags exist for the injection.
        /// </summary>
        private static void FormatHTMLEmail(IMailItem mail, string bodyFilePath, string dateFormat, string fontFamilyName)
        {
            mail.ExportBodyHTML(bodyFilePath);
            string document;

            using (Stream loadStream = new FileStream(bodyFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                StreamReader reader = new StreamReader(loadStream);
                document = reader.ReadToEnd();
                loadStream.Flush();
                reader.Close();
            }

            if (string.IsNullOrEmpty(document))
                document = "<html><head></head><body></body></html>";

            document = reformatHTMLDocument(document);
            
            document = replaceHeaderContent(mail, document, fontFamilyName, dateFormat);
            
            writeHTMLDocToFile(bodyFilePath, document);
        }

        private static void writeHTMLDocToFile(string filePath, string document)
        {
            using (Stream saveStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                StreamWriter writer = new StreamWriter(saveStream);
                writer.Write(document);
                writer.Flush();
                writer.Close();
            }
        }

        /// <summary>
        /// Any row or cell tags inside a value are stripped before substitution. A null value
        /// removes its placeholder, because String.Replace treats a null replacement as empty.
        /// </summary>
        private static string replaceHeaderContent(IMailItem mail, string document, string fontFamilyName, string dateFormat)
        {
            NameValueCollection replacebles = new NameValueCollection();
            MailHTMLHeader.PrepareValuesForHeader(mail.Header, MailHTMLConfiguration.Visible, replacebles, dateFormat);
            MailHTMLHeader.PrepareValuesForElements(MailHTMLConfiguration.Visible, replacebles);

            if (MailHTMLConfiguration.Visible.IncludeAttachments)
                replacebles.Add("att", MailHTMLHeader.GenerateAttachments(mail, MailHTMLConfiguration.Visible));

            foreach (string key in replacebles)
            {
                document = document.Replace("{" + key + "}", replacebles[key]?.Replace("<tr>", "").Replace("</tr>", "").Replace("<td>", "").Replace("</td>", ""));
                document = document.Replace("@@@" + key + "@@@", replacebles[key]?.Replace("<tr>", "").Replace("</tr>", "").Replace("<td>", "").Replace("</td>", ""));
            }

            // The font placeholder is filled after the loop and defaults to Arial when no family
            // name is given.
            document = document.Replace("@@@header_font_family@@@", string.IsNullOrEmpty(fontFamilyName) ? "Arial" : fontFamilyName);
           
            return document;
        }

        /// <summary>
        /// Reads an embedded resource of this assembly as text. The name must match exactly: an
        /// unknown name gives a null stream, and the StreamReader constructor throws on it.
        /// </summary>
        private static string getTemplatePart(string resName)
        {
            string document = null;
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resName))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    document = reader.ReadToEnd();
                    stream.Flush();
                    reader.Close();
                }
            }
            return document;
        }

        /// <summary>
        /// Only the first match of each tag is used, in any letter case (a header or bodyx tag is
        /// not taken for head or body). The closing body tag is searched after the earlier
        /// inserts, so its index already accounts for them. Without a closing body tag, the wrapper
        /// div opened after the body tag is left unclosed.
        /// </summary>
        private static string reformatHTMLDocument(string htmlDocument)
        {
            Regex bodyreg = new Regex("\\<body(\\s[^>]*)?>", RegexOptions.IgnoreCase);
            Regex headreg = new Regex("\\<head(\\s[^>]*)?>", RegexOptions.IgnoreCase);
            Regex bodyEndReg = new Regex("\\</body>", RegexOptions.IgnoreCase);

            string mailScript = getTemplatePart("Zaltenor.Mail.Resources.HTMLTemplates.MailScript.html");
            string mailHeader = getTemplatePart("Zaltenor.Mail.Resources.HTMLTemplates.MailHeader.html");

            Match headmatch = headreg.Match(htmlDocument);
            if (headmatch.Success)
            {
                int index = headmatch.Index + headmatch.Length;
                htmlDocument = htmlDocument.Insert(index, mailScript);
            }

            Match bodymatch = bodyreg.Match(htmlDocument);
            if (bodymatch.Success)
            {
                int index = bodymatch.Index + bodymatch.Length;
                htmlDocument = htmlDocument.Insert(index, mailHeader + "<div id='body_e85qw'>");
            }

            Match bodyEndmatch = bodyEndReg.Match(htmlDocument);
            if (bodyEndmatch.Success)
            {
                int index = bodyEndmatch.Index;
                htmlDocument = htmlDocument.Insert(index, "</div>");
            }

            return htmlDocument;
        }
    }
}
