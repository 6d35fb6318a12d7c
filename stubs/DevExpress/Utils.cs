// Stand-in for DevExpress.Utils, .LookAndFeel, .Skins, .UserSkins, .Data and .Data.Filtering: appearance,
// image collections and skins keep the names and values the program sets and reads; they style nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
        public Trimming Trimming { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseTextOptions { get; set; }
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseImage { get; set; }
    }

    /// <summary>Colours, font, image and text options; an owner control takes the values it can show.</summary>
    public class AppearanceObject
    {
        static Font defaultFont = Control.DefaultFont;
        public static Font DefaultFont { get { return defaultFont; } set { defaultFont = value ?? Control.DefaultFont; } }
        internal Action Changed;
        Color foreColor = Color.Empty, backColor = Color.Empty;
        Font font;
        Image image;
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        public Color ForeColor { get { return foreColor; } set { foreColor = value; Options.UseForeColor = true; Changed?.Invoke(); } }
        public Color BackColor { get { return backColor; } set { backColor = value; Options.UseBackColor = true; Changed?.Invoke(); } }
        public Font Font { get { return font ?? DefaultFont; } set { font = value; Options.UseFont = true; Changed?.Invoke(); } }
        public Image Image { get { return image; } set { image = value; Options.UseImage = true; Changed?.Invoke(); } }
        internal void ApplyTo(Control c)
        {
            if (!foreColor.IsEmpty) c.ForeColor = foreColor;
            if (!backColor.IsEmpty) c.BackColor = backColor;
            if (font != null) c.Font = font;
        }
    }

    public class SerializableAppearanceObject : AppearanceObject { }

    /// <summary>Appearances keyed by state, as a gallery item's caption has them.</summary>
    public class StateAppearances
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
        public AppearanceObject Hovered { get; } = new AppearanceObject();
        public AppearanceObject Pressed { get; } = new AppearanceObject();
        public AppearanceObject Disabled { get; } = new AppearanceObject();
    }

    public struct PointFloat
    {
        public PointFloat(float x, float y) { X = x; Y = y; }
        public float X { get; set; }
        public float Y { get; set; }
    }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }

    /// <summary>A tool tip of title and text items; shown as the plain tool tip text.</summary>
    public class SuperToolTip
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();
        public override string ToString()
        {
            var parts = new List<string>();
            foreach (BaseToolTipItem i in Items) { var t = i as ToolTipItem; if (t != null && !string.IsNullOrEmpty(t.Text)) parts.Add(t.Text); }
            return string.Join(Environment.NewLine, parts);
        }
    }
    public class BaseToolTipItem { }
    public class ToolTipItem : BaseToolTipItem
    {
        public string Text { get; set; }
    }
    public class ToolTipTitleItem : ToolTipItem { }
    public class ToolTipItemCollection : List<BaseToolTipItem> { }

    /// <summary>Serialized image list data of a designer resource.</summary>
    [Serializable]
    public class ImageCollectionStreamer
    {
        public ImageListStreamer Stream;
    }

    /// <summary>A list of images held in a Windows Forms ImageList, which controls show.</summary>
    public class ImageCollection : Component, ISupportInitialize
    {
        readonly ImageList list = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
        public ImageCollection() { Images = new ImageCollectionImages(this); }
        public ImageCollection(IContainer container) : this() { container?.Add(this); }
        public ImageList ImageList { get { return list; } }
        public ImageCollectionImages Images { get; }
        public Size ImageSize { get { return list.ImageSize; } set { list.ImageSize = value; } }
        public Color TransparentColor { get { return list.TransparentColor; } set { list.TransparentColor = value; } }
        public ImageCollectionStreamer ImageStream
        {
            // In this stub the getter always gives null, so images can only be loaded through the
            // setter; a DevExpress ImageCollection returns a streamer that holds its current
            // images.
            get { return null; }
            set { if (value != null && value.Stream != null) list.ImageStream = value.Stream; }
        }
        public void AddImage(Image image) { list.Images.Add(image); }
        public void AddImage(Image image, string name) { list.Images.Add(name, image); }
        public void BeginInit() { }
        public void EndInit() { }
        public static implicit operator ImageList(ImageCollection c) { return c?.list; }
        public static ImageList ToImageList(object images)
        {
            return images as ImageList ?? (images as ImageCollection)?.list;
        }
    }

    public class ImageCollectionImages : IEnumerable
    {
        readonly ImageCollection owner;
        internal ImageCollectionImages(ImageCollection owner) { this.owner = owner; }
        public int Count { get { return owner.ImageList.Images.Count; } }
        public Image this[int index] { get { return owner.ImageList.Images[index]; } }
        public Image this[string key] { get { return owner.ImageList.Images[key]; } }
        public void Add(Image image) { owner.ImageList.Images.Add(image); }
        public void Add(Image image, string name) { owner.ImageList.Images.Add(name, image); }
        public void SetKeyName(int index, string name) { if (index < Count) owner.ImageList.Images.SetKeyName(index, name); }
        public void Clear() { owner.ImageList.Images.Clear(); }
        public IEnumerator GetEnumerator() { return owner.ImageList.Images.GetEnumerator(); }
    }

}

namespace DevExpress.Utils.Drawing { internal class Ns { } }

namespace DevExpress.Utils.Design
{
    public static class DesignTimeTools
    {
        public static bool IsDesignMode { get { return System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime; } }
    }
}
namespace DevExpress.Utils.Text
{
    using DevExpress.Utils.Text.Internal;

    /// <summary>Text with &lt;href&gt; or &lt;a href&gt; tags laid out in blocks: each block's text, kind and bounds.</summary>
    public class StringInfo
    {
        public List<StringBlock> Blocks { get; } = new List<StringBlock>();
        public List<Rectangle> BlocksBounds { get; } = new List<Rectangle>();
        public bool HasHyperlink { get { return Blocks.Exists(b => b.Type == StringBlockType.Link); } }

        static readonly System.Text.RegularExpressions.Regex Tag = new System.Text.RegularExpressions.Regex(
            @"<(?:href|a\s+href)(?:=[^>]*)?>(.*?)</(?:href|a)>|<[^>]+>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);

        /// <summary>Splits text into plain and link blocks and measures them in one line from the bounds' origin.</summary>
        public static StringInfo Calc(Graphics g, Font font, string text, Rectangle bounds)
        {
            var info = new StringInfo();
            text = text ?? string.Empty;
            int pos = 0;
            foreach (System.Text.RegularExpressions.Match m in Tag.Matches(text))
            {
                if (m.Index > pos) info.Blocks.Add(new StringBlock(text.Substring(pos, m.Index - pos), StringBlockType.Text));
                if (m.Groups[1].Success) info.Blocks.Add(new StringBlock(m.Groups[1].Value, StringBlockType.Link));
                pos = m.Index + m.Length;
            }
            if (pos < text.Length) info.Blocks.Add(new StringBlock(text.Substring(pos), StringBlockType.Text));
            int x = bounds.X;
            foreach (var b in info.Blocks)
            {
                Size sz = TextRenderer.MeasureText(g, b.Text, font, Size.Empty, TextFormatFlags.NoPadding | TextFormatFlags.SingleLine);
                info.BlocksBounds.Add(new Rectangle(x, bounds.Y, sz.Width, Math.Max(sz.Height, bounds.Height)));
                x += sz.Width;
            }
            return info;
        }

        /// <summary>Draws the blocks, links in the link colour and underlined.</summary>
        public void Draw(Graphics g, Font font, Color foreColor)
        {
            using (var linkFont = new Font(font, FontStyle.Underline))
                for (int i = 0; i < Blocks.Count; i++)
                {
                    bool link = Blocks[i].Type == StringBlockType.Link;
                    TextRenderer.DrawText(g, Blocks[i].Text, link ? linkFont : font, BlocksBounds[i], link ? Color.Blue : foreColor,
                        TextFormatFlags.NoPadding | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
                }
        }
    }

    public class StringBlock
    {
        public StringBlock(string text, StringBlockType type) { Text = text; Type = type; }
        public string Text { get; }
        public StringBlockType Type { get; }
    }
}

namespace DevExpress.Utils.Text.Internal
{
    public enum StringBlockType { Text, Link, Image }
}

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

    /// <summary>The chosen skin name and style; nothing is painted from it.</summary>
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel(null);
        readonly UserLookAndFeel parent;
        string skinName = "DevExpress Style";
        LookAndFeelStyle style = LookAndFeelStyle.Skin;
        public UserLookAndFeel(object owner) { parent = owner == null ? null : Default; }
        /// <summary>
        /// In this stub this is fixed to true and cannot be set, so any look-and-feel made with a
        /// non-null owner reports the skin name of Default. In DevExpress, UseDefaultLookAndFeel is
        /// a public property that can be set to false so that a control keeps its own skin.
        /// </summary>
        bool UseDefaultLookAndFeel { get { return true; } }
        public UserLookAndFeel ActiveLookAndFeel { get { return UseDefaultLookAndFeel && parent != null ? parent : this; } }
        public string SkinName { get { return skinName; } set { if (skinName != value) { skinName = value; OnStyleChanged(); } } }
        public string ActiveSkinName { get { return ActiveLookAndFeel.SkinName; } }
        public LookAndFeelStyle Style { get { return style; } set { if (style != value) { style = value; OnStyleChanged(); } } }
        public event EventHandler StyleChanged;
        public void SetSkinStyle(string name) { style = LookAndFeelStyle.Skin; SkinName = name; }
        void OnStyleChanged() { StyleChanged?.Invoke(this, EventArgs.Empty); }
    }
}

namespace DevExpress.Skins
{
    using DevExpress.LookAndFeel;

    public static class SkinManager
    {
        /// <summary>
        /// Both calls do nothing in this stub. DevExpress uses them to paint form and MDI child
        /// form borders with the active skin.
        /// </summary>
        public static void EnableFormSkins() { }
        public static void EnableMdiFormSkins() { }
    }

    public static class CommonColors
    {
        public const string Window = "Window";
        public const string WindowText = "WindowText";
        public const string Control = "Control";
        public const string ControlText = "ControlText";
        public const string DisabledText = "DisabledText";
        public const string HighlightText = "HighlightText";
        public const string Highlight = "Highlight";
        public const string BackLight = "ControlLightLight";
        public const string BackDark = "ControlDark";
    }

    public class SkinColors
    {
        /// <summary>
        /// The name is looked up as a known system colour, with SystemColors.Control as the
        /// fallback, so every skin gives the same colours here. DevExpress skins take their colours
        /// from each skin's own palette.
        /// </summary>
        public Color GetColor(string name)
        {
            Color c = Color.FromName(name);
            return c.IsKnownColor ? c : SystemColors.Control;
        }
    }

    public class Skin
    {
        public Skin(string name) { Name = name; }
        public string Name { get; }
        public SkinColors Colors { get; } = new SkinColors();
    }

    /// <summary>The registered skin names; a skin's colours are the system colours.</summary>
    public static class CommonSkins
    {
        internal static readonly List<string> Names = new List<string> { "DevExpress Style", "Office 2013" };
        public static List<string> GetSkins() { return new List<string>(Names); }
        public static Skin GetSkin(UserLookAndFeel lookAndFeel) { return new Skin(lookAndFeel?.ActiveSkinName); }
        internal static void Add(params string[] names) { foreach (var n in names) if (!Names.Contains(n)) Names.Add(n); }
    }

}

namespace DevExpress.UserSkins
{
    public static class OfficeSkins
    {
        /// <summary>
        /// Both Register methods only add names to the list that CommonSkins.GetSkins returns; no
        /// skin is loaded. In DevExpress, Register makes the skins of the library available to the
        /// look-and-feel.
        /// </summary>
        public static void Register() { DevExpress.Skins.CommonSkins.Add("Office 2007 Blue", "Office 2007 Black", "Office 2007 Silver", "Office 2010 Blue"); }
    }
    public static class BonusSkins
    {
        public static void Register() { DevExpress.Skins.CommonSkins.Add("Caramel", "Money Twins", "Lilian", "Coffee", "Glass Oceans", "Stardust", "Seven"); }
    }
}

namespace DevExpress.Data { internal class Ns { } }

namespace DevExpress.Data.Filtering { internal class Ns { } }

namespace DevExpress.Utils
{
    /// <summary>Mouse event data that a handler may mark handled.</summary>
    public class DXMouseEventArgs : MouseEventArgs
    {
        /// <summary>
        /// This stub adds no Handled property to MouseEventArgs, unlike the DevExpress class, which
        /// has one for a handler to set.
        /// </summary>
        public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta) : base(buttons, clicks, x, y, delta) { }
    }
}
