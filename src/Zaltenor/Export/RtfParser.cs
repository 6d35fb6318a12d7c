/*
 * Turns a rich text string into plain text. ConvertToText builds a tree of RtfNode objects in one
 * forward pass. ParseSection reads the characters and hands control words to ReadTag, runs of text
 * to ReadText and hex escapes to StringToBytes, linking nodes through next and child. RtfAsText
 * then walks the top level of that tree, joining tag and text data and inserting ObjectSymbol
 * where a picture group sits. Each instance holds its parse root and any code page found in an
 * ansicpg control word, which later hex escapes use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Zaltenor.Export
{
    public class RtfParser
    {
        /// <summary>
        /// Inserted into the output once for each group whose first two control words are pict and
        /// wmetafile0, so callers can find where an embedded picture was.
        /// </summary>
        public const char ObjectSymbol = 'þ';

        private const char LeftCurlyBracket = '{';
        private const char RightCurlyBracket = '}';
        private const char ReverseSolidus = '\\';
        private const char Space = ' ';
        private const char Asterisk = '*';
        private const char Apostrophe = '\'';
        /// <summary>
        /// Set by ReadTag when an ansicpg control word parses, and null otherwise. Each
        /// ConvertToText call uses a new parser, so a code page never carries over from one call to
        /// the next.
        /// </summary>
        private Encoding encoding;


        private RtfNode root;

        /// <summary>
        /// rtf must not be null. Only text whose first character is an opening brace is parsed;
        /// anything else, including an empty string, returns empty. The first Read consumes that
        /// brace, so the root node stands for the outermost group. For example, {\rtf1 Hello} gives
        /// a root whose child is tag rtf1 with data "Hello", and the result is "Hello".
        /// </summary>
        public static string ConvertToText(string rtf)
        {
            var p = new RtfParser();
            if (rtf.Length > 0 && rtf[0] == LeftCurlyBracket)
            {
                p.root = new RtfNode();
                p.root.type = RtfNode.Type.Section;
                var rd = new StringReader(rtf);
                rd.Read();
                p.ParseSection(rd, p.root);
                return RtfAsText(p.root);
            }
            return string.Empty;
        }

        /// <summary>
        /// parent is the innermost open group, current is the node the next one links to, and
        /// enclosing saves the outer parent and current whenever a brace opens a group. A closed
        /// group is linked as the next sibling of the node that was current when it opened, not as
        /// a child, which keeps nested content off the top-level chain that RtfAsText reads.
        /// </summary>
        private void ParseSection(StringReader rd, RtfNode current)
        {
            var parent = current;
            current.opened = true;
            RtfNode child = null;
            var enclosing = new Stack<Tuple<RtfNode, RtfNode>>();

            int i;
            while ((i = rd.Read()) != -1)
            {
                var c = (char) i;

                if (c == ReverseSolidus)
                {
                    // tag
                    var c2 = (char) rd.Peek();

                    if (c2 == ReverseSolidus)
                    {
                        // escaped backslash
                        rd.Read();
                        // The run of text after the escaped backslash is read at once and kept
                        // together with the backslash.
                        var text = ReadText(rd);
                        AddText("\\" + text, ref current);
                    }
                    else if (c2 == LeftCurlyBracket || c2 == RightCurlyBracket)
                    {
                        // escaped brace
                        rd.Read();
                        AddText(c2 + ReadText(rd), ref current);
                    }
                    else if (c2 == Apostrophe)
                    {
                        // hex textValue
                        rd.Read();
                        char[] chars;
                        // [encoding] contains code page information,
                        // use text as chars
                        var bytes = StringToBytes(new string(new[] { (char) rd.Read(), (char) rd.Read() }));
                        if (encoding != null)
                        {
                            chars = encoding.GetChars(bytes);
                        }
                        else
                        {
                            chars = Encoding.Default.GetChars(bytes);
                        }
                        AddText(new string(chars), ref current);
                    }
                    else
                    {
                        // start new node
                        var node = new RtfNode();
                        node.type = RtfNode.Type.Tag;
                        // A backslash followed by anything other than a letter, digit or asterisk
                        // gives an empty tag name, and that symbol is then handled on the next
                        // pass of the loop.
                        node.tag = ReadTag(rd);

                        // Inside an open group, the tag joins the group's child chain and is
                        // appended at the end so earlier children stay; otherwise it follows the
                        // current node.
                        if (current.type == RtfNode.Type.Section && current.opened)
                        {
                            if (current.child != null)
                            {
                                // add as last child
                                child = current.child;
                                while (child.next != null)
                                {
                                    child = child.next;
                                }
                                child.next = node;
                            }
                            else
                            {
                                current.child = node;
                            }
                            // make this node current
                            current = node;
                        }
                        else
                        {
                            current.next = node;
                            current = node;
                        }
                    }
                }
                else if (c == LeftCurlyBracket)
                {
                    // section start
                    var section = new RtfNode();
                    section.type = RtfNode.Type.Section;
                    // The new group is not linked into the tree yet. It is attached when its
                    // closing brace arrives or at the end of input, so saving the outer parent and
                    // current first is what tells CloseSection where to attach it.
                    enclosing.Push(Tuple.Create(parent, current));
                    parent = section;
                    current = section;
                    current.opened = true;
                }
                else if (c == RightCurlyBracket)
                {
                    // section end
                    parent.opened = false;
                    // With no saved outer group, this brace closes the root, so parsing stops and
                    // any text after it is ignored.
                    if (enclosing.Count == 0)
                    {
                        return;
                    }
                    CloseSection(enclosing, ref parent, ref current);
                }
                else if (c == Space)
                {
                    // end of tag
                    if (current.type != RtfNode.Type.Section)
                    {
                        // A space ends a control word and is dropped. The following text becomes
                        // that tag's data, replacing rather than adding to it; for example, \b
                        // bold gives tag b with data "bold".
                        current.data = ReadText(rd);
                    }
                    else
                    {
                        // append text that might start with space
                        var text = c + ReadText(rd);
                        // Directly inside a group, the space is kept as part of the text.
                        AddText(text, ref current);
                    }
                }
                else if (c == '\n' || c == '\r')
                {
                    // cr or lf, ignore
                }
                else
                {
                    // text
                    var node = new RtfNode();
                    node.type = RtfNode.Type.Text;
                    // Any other character starts a text node that takes the whole run up to the
                    // next brace or backslash.
                    node.data = c + ReadText(rd);
                    if (current.type == RtfNode.Type.Section && current.opened)
                    {
                        current.child = node;
                    }
                    else
                    {
                        current.next = node;
                    }
                    current = node;
                }
            }

            // If the input ends before all braces close, this still links every pending group back
            // into the tree.
            while (enclosing.Count > 0)
            {
                CloseSection(enclosing, ref parent, ref current);
            }
        }

        /// <summary>
        /// Restores the saved outer parent and current, links the finished group after that current
        /// and makes the group current, so later content follows it.
        /// </summary>
        private static void CloseSection(Stack<Tuple<RtfNode, RtfNode>> enclosing, ref RtfNode parent, ref RtfNode current)
        {
            var section = parent;
            var outer = enclosing.Pop();
            parent = outer.Item1;
            current = outer.Item2;
            current.next = section;
            current = section;
        }

        /// <summary>
        /// For a group node, the text becomes the group's first child while the group is open and
        /// its next sibling once it is closed. For a tag or text node, the text is appended to that
        /// node's data, so escaped characters after a tag join the tag's text.
        /// </summary>
        private void AddText(string text, ref RtfNode current)
        {
            if (current.type == RtfNode.Type.Section)
            {
                // new node
                var node = new RtfNode();
                node.type = RtfNode.Type.Text;
                node.data = text;
                if (current.opened)
                {
                    current.child = node;
                }
                else
                {
                    current.next = node;
                }
                current = node;
            }
            else
            {
                current.data += text;
            }
        }

        /// <summary>
        /// Reads letters, digits and asterisks, so a numeric parameter stays part of the name, as
        /// in "ansicpg1252" or "wmetafile0". At the end of input Peek returns -1, whose char value
        /// is not a letter, so the loop ends.
        /// </summary>
        private string ReadTag(StringReader rd)
        {
            var tag = string.Empty;
            for (var c = (char)rd.Peek(); char.IsLetterOrDigit(c) || c == Asterisk || (c == '-' && tag.Length > 0 && char.IsLetter(tag[tag.Length - 1])); c = (char)rd.Peek())
            {
                tag += ((char) rd.Read()).ToString();
            }

            // codepage
            if (tag.StartsWith("ansicpg"))
            {
                try
                {
                    // Substring(7) skips "ansicpg", so "ansicpg1252" asks for code page 1252. A
                    // bad number or an unknown page leaves the previous encoding in place.
                    var cp = int.Parse(tag.Substring(7));
                    encoding = Encoding.GetEncoding(cp);
                }
                catch
                {
                    // invalid codepage
                }
            }
            return tag;
        }

        private string ReadText(StringReader rd)
        {
            var text = string.Empty;
            // The Peek check is needed because -1 cast to char is neither a brace nor a backslash
            // and would not otherwise stop the loop.
            for (var c = (char) rd.Peek(); rd.Peek() != -1 && c != LeftCurlyBracket && c != RightCurlyBracket && c != ReverseSolidus; c = (char) rd.Peek())
            {
                c = (char) rd.Read();
                if (c != '\n' && c != '\r')
                {
                    // ignore cr and lf
                    text += c.ToString();
                }
            }
            return text;
        }

        private static byte[] StringToBytes(string text)
        {
            // Two hex digits make one byte. An odd count gets a leading zero, so "abc" becomes
            // "0abc" and yields 0x0A and 0xBC.
            if (text.Length%2 != 0)
            {
                // uneven string length, prepend zero
                text = "0" + text;
            }
            var bytes = new byte[text.Length/2];
            for (var i = 0; i < text.Length; i += 2)
            {
                // hex string to byte
                var c1 = char.ToLowerInvariant(text[i + 1]);
                var c0 = char.ToLowerInvariant(text[i]);
                // Digits map to 0 to 9 and letters map from 'a' upward starting at 10. For
                // example, 'e' gives 14 and '9' gives 9, so "e9" becomes (14 << 4) | 9 = 233.
                var cl = (byte) (c1 >= '0' && c1 <= '9' ? c1 - '0' : c1 - 'a' + 10);
                var cu = (byte) (c0 >= '0' && c0 <= '9' ? c0 - '0' : c0 - 'a' + 10);
                bytes[i/2] =  (byte) ((cu << 4) | cl);
            }
            return bytes;
        }

        /// <summary>
        /// Writes the tree as indented text, one node per line. Groups appear as braces around
        /// their children, indented one step deeper; tags appear with any data in brackets;
        /// siblings share the same indent.
        /// </summary>
        private static void PrintRtfNode(RtfNode node, int indent, StreamWriter writer)
        {
            PrintIndent(indent, writer);
            if (node.type == RtfNode.Type.Section)
            {
                writer.Write("{");
            }
            else
            {
                writer.Write(node.tag);
                if (!string.IsNullOrEmpty(node.data))
                {
                    writer.Write(" [" + node.data + "]");
                }
            }
            writer.Write("\n");

            if (node.child != null)
            {
                PrintRtfNode(node.child, indent + 1, writer);
            }

            if (node.type == RtfNode.Type.Section)
            {
                PrintIndent(indent, writer);
                writer.Write("}\n");
            }

            if (node.next != null)
            {
                PrintRtfNode(node.next, indent, writer);
            }
        }

        private static void PrintIndent(int indent, StreamWriter writer)
        {
            for (var i = 0; i < indent; i++)
            {
                writer.Write(" ");
            }
        }

        /// <summary>
        /// Reads only the root's direct chain, joining tag and text data in order. Nested groups
        /// add nothing except ObjectSymbol for a picture group, so text inside groups such as a
        /// font table is left out.
        /// </summary>
        private static string RtfAsText(RtfNode node)
        {
            var text = string.Empty;
            for (var n = node.child; n != null; n = n.next)
            {
                if (n.type == RtfNode.Type.Tag || n.type == RtfNode.Type.Text)
                {
                    if (!string.IsNullOrEmpty(n.data))
                    {
                        text += n.data;
                    }
                }
                else if (n.type == RtfNode.Type.Section && n.child != null &&
                         n.child.tag == "pict" && n.child.next != null && n.child.next.tag == "wmetafile0")
                {
                    // object marker spotted
                    text += ObjectSymbol;
                }
            }
            return text;
        }

        /// <summary>
        /// Tree node: next links siblings in document order, and child is the first node inside a
        /// group.
        /// </summary>
        private class RtfNode
        {
            public enum Type
            {
                Invalid,
                Tag,
                Text,
                SpecialChar,
                Object,
                Section
            }

            public Type type = Type.Invalid;
            public RtfNode next;

            public RtfNode child;
            /// <summary>
            /// True between a group's braces; it decides whether new content goes inside the group
            /// or after it.
            /// </summary>
            public bool opened;

            public string tag = string.Empty;
            public string data = string.Empty;
        }
    }
}
