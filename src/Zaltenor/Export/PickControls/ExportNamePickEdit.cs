/*
 * The naming-schema editor: a row of tag chips (From, To, Subject, Sent, Received, Exported,
 * Increment, Internal, Source) above a PickEditBox. Double-clicking a chip puts a copy into the
 * box at the caret; text typed around the chips is kept. PickString reads the box back as a
 * schema string ("<From:Email>_<Subject>") and writes one into it. GetResourceString gives the
 * modifiers a tag offers, separated by commas.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Zaltenor.Export.Interop;

namespace Zaltenor.Export.PickControls
{
    /// <summary>A control that can receive chips.</summary>
    public interface IPickImageDestination
    {
        void InsertElement(PickElement element);
    }

    /// <summary>The parent of palette chips: where a double-clicked chip goes.</summary>
    public interface IPickImageSource
    {
        IPickImageDestination Destination { get; }
    }

    public class ExportNamePickEdit : UserControl, IPickImageDestination
    {
        private static readonly Dictionary<string, string> modifiers = new Dictionary<string, string>
        {
            { "From", "Name,Email,Name[Email]" },
            { "To", "Name,Email,Name[Email],CC,BCC" },
            { "Sent", "Date,Time,YYYY,YY,MM,DD,hh,mm,ss" },
            { "Received", "Date,Time,YYYY,YY,MM,DD,hh,mm,ss" },
            { "Exported", "Date,Time,YYYY,YY,MM,DD,hh,mm,ss" },
            { "Internal", "AsFolder,AsFile" },
            { "Source", "Filename,Format" },
        };

        private static readonly string[] palette =
        {
            "<From:Email>", "<To:Email>", "<Subject:>", "<Sent:Date>", "<Received:Date>", "<Exported:Date>",
            "<Increment:0001>", "<Internal:AsFile>", "<Source:Filename>"
        };

        private readonly Palette paletteArea;
        private readonly PickEditBox editBox;

        /// <summary>The modifiers of the tag, comma separated, or null when it has none.</summary>
        public static string GetResourceString(string tagName)
        {
            string res;
            return tagName != null && modifiers.TryGetValue(tagName, out res) ? res : null;
        }

        private class Palette : FlowLayoutPanel, IPickImageSource
        {
            public IPickImageDestination Destination { get; set; }
        }

        public ExportNamePickEdit()
        {
            Size = new Size(520, 150);
            Label hint = new Label { Text = Localizer.ExportNamePickControl_TypeText, Dock = DockStyle.Top, Height = 20 };
            paletteArea = new Palette { Dock = DockStyle.Top, Height = 60, Destination = this };
            editBox = new PickEditBox { Dock = DockStyle.Fill, Multiline = false };
            foreach (string tag in palette)
            {
                PickElement elem = new PickElement();
                elem.Tag = tag;
                elem.OnTagChanged(tag);
                paletteArea.Controls.Add(elem);
            }
            Controls.Add(editBox);
            Controls.Add(paletteArea);
            Controls.Add(hint);
        }

        public void InsertElement(PickElement element)
        {
            editBox.InsertElement(element);
        }

        /// <summary>The schema: the box's text with each chip replaced by its tag.</summary>
        public string PickString
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                int index = 0;
                foreach (char c in editBox.Text)
                {
                    if (c == RichEditOle.ObjectChar)
                        sb.Append(editBox.GetObjectTag(index++));
                    else
                        sb.Append(c);
                }
                return sb.ToString();
            }
            set
            {
                editBox.Clear();
                string text = value ?? string.Empty;
                int pos = 0;
                while (pos < text.Length)
                {
                    int begin = text.IndexOf('<', pos);
                    int end = begin < 0 ? -1 : text.IndexOf('>', begin);
                    if (begin < 0 || end < 0)
                    {
                        editBox.SelectedText = text.Substring(pos);
                        break;
                    }
                    editBox.SelectedText = text.Substring(pos, begin - pos);
                    PickElement elem = new PickElement();
                    elem.Tag = text.Substring(begin, end - begin + 1);
                    elem.OnTagChanged(elem.Tag.ToString());
                    editBox.InsertElement(elem);
                    pos = end + 1;
                }
            }
        }
    }
}
