/*
 * Renders a mail item's From, To, CC, optional Sent and Subject headers as one string in plain
 * text, RTF or HTML. A Formatting value holds opening and closing strings for each nesting level
 * plus an optional value escaper. The three GetFormat methods fill a default Formatting with
 * format-specific strings. FormatHeader then writes the outer wrapper and calls appendHeaderLine
 * once per header.
 */
using System;
using Zaltenor.Mail;
using System.Text;
using App.Localization;

namespace Zaltenor.MV.Helpers
{
    public class MessageHeaderFormatter
    {
        /// <summary>
        /// Each array holds an opening string at index 0 and a closing string at index 1. A null
        /// entry writes nothing, because StringBuilder.Append(string) ignores null.
        /// </summary>
        public struct Formatting
        {
            public string[] outerTags;
            public string[] lineTags;
            public string[] elementTags;
            public string[] elementNameTags;
            public string[] elementValueTags;
            public Func<string, string> escapeValue;
        }

        /// <summary>
        /// Allocates every array with two null slots and leaves escapeValue null. Any slot a
        /// factory does not set therefore adds nothing, and values are written unescaped.
        /// </summary>
        private static Formatting getDefaultFormatting()
        {
            Formatting fmt = new Formatting();

            fmt.outerTags = new string[2];
            fmt.lineTags = new string[2];
            fmt.elementTags = new string[2];
            fmt.elementNameTags = new string[2];
            fmt.elementValueTags = new string[2];

            return fmt;
        }

        /// <summary>
        /// The ampersand is replaced first so that the entities added afterwards are not escaped
        /// again. "a&lt;b" becomes "a&amp;lt;b"; replacing &amp; last would produce
        /// "a&amp;amp;lt;b".
        /// </summary>
        private static string escapeHtml(string s)
        {
            if (s == null) return null;
            return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&#39;");
        }

        /// <summary>
        /// The backslash is replaced first for the same reason. "a{b" becomes "a\{b", whereas
        /// escaping backslashes afterwards would produce "a\\{b".
        /// </summary>
        private static string escapeRtf(string s)
        {
            if (s == null) return null;
            return s.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}");
        }

        /// <summary>
        /// Sets no escapeValue, so header values are copied verbatim.
        /// </summary>
        public static Formatting GetFormatTXT()
        {
            Formatting fmt = getDefaultFormatting();

            fmt.outerTags[0] = StringTable.LB();
            fmt.outerTags[1] = StringTable.Lb();

            fmt.lineTags[1] = StringTable.GetText69();

            fmt.elementNameTags[1] = StringTable.GetText103();

            return fmt;
        }

        public static Formatting GetFormatRTF()
        {
            Formatting fmt = getDefaultFormatting();

            fmt.outerTags[0] = StringTable.LC();
            fmt.outerTags[1] = StringTable.Lc();

            fmt.lineTags[1] = StringTable.LD();

            fmt.elementNameTags[0] = StringTable.Ld();
            fmt.elementNameTags[1] = StringTable.LE();

            fmt.escapeValue = escapeRtf;

            return fmt;
        }

        public static Formatting GetFormatHTML()
        {
            Formatting fmt = getDefaultFormatting();

            fmt.outerTags[0] = StringTable.Le();
            fmt.outerTags[1] = StringTable.LF();

            fmt.lineTags[1] = StringTable.CachedString638();

            fmt.elementNameTags[0] = StringTable.Lf();
            fmt.elementNameTags[1] = StringTable.LG();

            fmt.escapeValue = escapeHtml;

            return fmt;
        }

        /// <summary>
        /// Writes the tags nested line, element, name, then value, closing them in reverse order.
        /// Only the value goes through escapeValue; the localized header name is written as is.
        /// </summary>
        private static void appendHeaderLine(StringBuilder sb, string name, string value, Formatting fmt)
        {
            sb.Append(fmt.lineTags[0]);
            sb.Append(fmt.elementTags[0]);
            sb.Append(fmt.elementNameTags[0]);
            sb.Append(name);
            sb.Append(fmt.elementNameTags[1]);

            sb.Append(fmt.elementValueTags[0]);
            sb.Append(fmt.escapeValue != null ? fmt.escapeValue(value) : value);
            sb.Append(fmt.elementValueTags[1]);

            sb.Append(fmt.elementTags[1]);
            sb.Append(fmt.lineTags[1]);
        }

        /// <summary>
        /// Emits From, To and CC lines even when they are empty. The Sent line prefers SubmitTime
        /// and uses DeliveryTime only when no submit time exists; with neither, that line is
        /// omitted and four lines remain.
        /// </summary>
        public static string FormatHeader(IMailItem mailItem, Formatting fmt)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(fmt.outerTags[0]);

            // A null address field becomes an empty string, so its header line still appears with
            // an empty value.
            string from = mailItem.Header.From != null ? mailItem.Header.From.ToString() : String.Empty;
            string to = mailItem.Header.To != null ? mailItem.Header.To.ToString() : String.Empty;
            string cc = mailItem.Header.CC != null ? mailItem.Header.CC.ToString() : String.Empty;

            appendHeaderLine(sb, Localizer.Reply_Header_From, from, fmt);
            appendHeaderLine(sb, Localizer.Reply_Header_To, to, fmt);
            appendHeaderLine(sb, Localizer.Reply_Header_CC, cc, fmt);

            if (mailItem.Header.HasSubmitTime)
                appendHeaderLine(sb, Localizer.Reply_Header_Sent, mailItem.Header.SubmitTime.ToString(AppContext.Settings.DateFormat), fmt);
            else if (mailItem.Header.HasDeliveryTime)
                appendHeaderLine(sb, Localizer.Reply_Header_Sent, mailItem.Header.DeliveryTime.ToString(AppContext.Settings.DateFormat), fmt);

            // Subject is passed without a null check. Both escapers return null for null input,
            // and a null value appends nothing.
            appendHeaderLine(sb, Localizer.Reply_Header_Subject, mailItem.Header.Subject, fmt);

            sb.Append(fmt.outerTags[1]);

            return sb.ToString();
        }
    }
}
