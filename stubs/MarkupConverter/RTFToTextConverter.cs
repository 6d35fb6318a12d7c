/*
 * Stand-in for MarkupConverter.RTFToTextConverter (outside code, not served): the text of an RTF
 * document. Reads the groups and control words: \par, \line, \tab, \'hh (in the document's code
 * page), \uN (with its \ucN fallback skipped) give text; font, colour, style, info, picture and
 * other \* destinations are skipped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MarkupConverter
{
    public static class RTFToTextConverter
    {
        private static readonly HashSet<string> SkippedDestinations = new HashSet<string>
        {
            "fonttbl", "colortbl", "stylesheet", "info", "pict", "object", "header", "footer", "headerl", "headerr",
            "footerl", "footerr", "footnote", "themedata", "colorschememapping", "latentstyles", "datastore",
            "xmlnstbl", "listtable", "listoverridetable", "rsidtbl", "generator", "filetbl", "revtbl", "fldinst",
            "bkmkstart", "bkmkend", "mmathPr", "wgrffmtfilter", "pgdsctbl", "template", "fchars", "lchars"
        };

        public static string Convert(string rtf)
        {
            if (string.IsNullOrEmpty(rtf))
                return string.Empty;
            if (!rtf.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal))
                return rtf;

            var text = new StringBuilder();
            var bytes = new List<byte>();
            Encoding encoding = Encoding.GetEncoding(1252);
            var stack = new Stack<(bool skip, int uc)>();
            bool skip = false;
            int uc = 1, pendingSkip = 0;

            void FlushBytes()
            {
                if (bytes.Count > 0)
                {
                    text.Append(encoding.GetString(bytes.ToArray()));
                    bytes.Clear();
                }
            }

            void Emit(string s)
            {
                FlushBytes();
                if (!skip)
                    text.Append(s);
            }

            int i = 0;
            while (i < rtf.Length)
            {
                char c = rtf[i];
                if (c == '{')
                {
                    FlushBytes();
                    stack.Push((skip, uc));
                    i++;
                    if (i + 1 < rtf.Length && rtf[i] == '\\' && rtf[i + 1] == '*')
                    {
                        skip = true;
                        i += 2;
                    }
                    continue;
                }
                if (c == '}')
                {
                    FlushBytes();
                    if (stack.Count > 0)
                        (skip, uc) = stack.Pop();
                    i++;
                    continue;
                }
                if (c == '\r' || c == '\n')
                {
                    i++;
                    continue;
                }
                if (c != '\\')
                {
                    if (pendingSkip > 0) { pendingSkip--; i++; continue; }
                    Emit(c.ToString());
                    i++;
                    continue;
                }

                // a control symbol or word
                i++;
                if (i >= rtf.Length)
                    break;
                char n = rtf[i];
                if (n == '\\' || n == '{' || n == '}')
                {
                    if (pendingSkip > 0) pendingSkip--; else Emit(n.ToString());
                    i++;
                    continue;
                }
                if (n == '\'')
                {
                    byte b = byte.Parse(rtf.Substring(i + 1, 2), NumberStyles.HexNumber);
                    i += 3;
                    if (pendingSkip > 0) { pendingSkip--; continue; }
                    if (!skip)
                        bytes.Add(b);
                    continue;
                }
                if (!char.IsLetter(n))
                {
                    if (n == '~') Emit("\u00A0");
                    else if (n == '_') Emit("-");
                    else if (n == '\n' || n == '\r') Emit(Environment.NewLine);
                    i++;
                    continue;
                }
                int start = i;
                while (i < rtf.Length && char.IsLetter(rtf[i]))
                    i++;
                string word = rtf.Substring(start, i - start);
                int numStart = i;
                if (i < rtf.Length && rtf[i] == '-')
                    i++;
                while (i < rtf.Length && char.IsDigit(rtf[i]))
                    i++;
                int? param = i > numStart ? int.Parse(rtf.Substring(numStart, i - numStart), CultureInfo.InvariantCulture) : (int?)null;
                if (i < rtf.Length && rtf[i] == ' ')
                    i++;

                if (SkippedDestinations.Contains(word))
                {
                    FlushBytes();
                    skip = true;
                    continue;
                }
                switch (word)
                {
                    case "par":
                    case "line":
                    case "row":
                        Emit(Environment.NewLine);
                        break;
                    case "sect":
                    case "page":
                        Emit(Environment.NewLine + Environment.NewLine);
                        break;
                    case "tab":
                    case "cell":
                        Emit("\t");
                        break;
                    case "emdash": Emit("\u2014"); break;
                    case "endash": Emit("\u2013"); break;
                    case "bullet": Emit("\u2022"); break;
                    case "lquote": Emit("\u2018"); break;
                    case "rquote": Emit("\u2019"); break;
                    case "ldblquote": Emit("\u201C"); break;
                    case "rdblquote": Emit("\u201D"); break;
                    case "uc":
                        uc = param ?? 1;
                        break;
                    case "u":
                        if (param.HasValue)
                        {
                            int code = param.Value < 0 ? param.Value + 65536 : param.Value;
                            Emit(((char)code).ToString());
                            pendingSkip = uc;
                        }
                        break;
                    case "ansicpg":
                        try { encoding = Encoding.GetEncoding(param ?? 1252); }
                        catch (ArgumentException) { }
                        catch (NotSupportedException) { }
                        break;
                }
            }
            FlushBytes();
            return text.ToString().Trim('\r', '\n');
        }
    }
}
