// Stand-in for DevExpress.XtraEditors (and .Controls, .Repository, .ViewInfo, .Drawing, .DXErrorProvider):
// forms, labels, buttons and editors over the matching Windows Forms controls; repository items hold an
// editor's settings and make the editor control that grids, trees and bars place in a cell or a bar.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Text;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    public class XtraForm : Form
    {
        /// <summary>XtraForm's stores of the background image: the form's background image and its layout.</summary>
        public Image BackgroundImageStore { get { return BackgroundImage; } set { BackgroundImage = value; } }
        public ImageLayout BackgroundImageLayoutStore { get { return BackgroundImageLayout; } set { BackgroundImageLayout = value; } }
        public XtraForm()
        {
            LookAndFeel = new UserLookAndFeel(this);
            Appearance = new AppearanceObject();
            Appearance.Changed = () => Appearance.ApplyTo(this);
            IconOptions = new FormIconOptions(this);
        }
        [Browsable(false)] public UserLookAndFeel LookAndFeel { get; }
        [Browsable(false)] public AppearanceObject Appearance { get; }
        public bool AllowFormSkin { get; set; } = true;
        public FormIconOptions IconOptions { get; }
        /// <summary>A caption with tags; the window title shows its text without them.</summary>
        public string HtmlText
        {
            get { return htmlText; }
            set { htmlText = value; Text = System.Text.RegularExpressions.Regex.Replace(value ?? string.Empty, "<[^>]*>", string.Empty); }
        }
        string htmlText;
        /// <summary>Command keys reach the shortcuts of the bar items shown on this form first.</summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return DevExpress.XtraBars.BarShortcuts.Process(this, keyData) || base.ProcessCmdKey(ref msg, keyData);
        }
    }

    /// <summary>The form's icon settings, applied to the form.</summary>
    public class FormIconOptions
    {
        readonly Form form;
        internal FormIconOptions(Form form) { this.form = form; }
        public bool ShowIcon { get { return form.ShowIcon; } set { form.ShowIcon = value; } }
        public Icon Icon { get { return form.Icon; } set { form.Icon = value; } }
        public Image Image { get; set; }
    }

    public class XtraUserControl : UserControl
    {
        public XtraUserControl()
        {
            LookAndFeel = new UserLookAndFeel(this);
            Appearance = new AppearanceObject();
            Appearance.Changed = () => Appearance.ApplyTo(this);
        }
        [Browsable(false)] public UserLookAndFeel LookAndFeel { get; }
        [Browsable(false)] public AppearanceObject Appearance { get; }
    }

    /// <summary>Message boxes: a Windows Forms MessageBox.</summary>
    public static class XtraMessageBox
    {
        /// <summary>
        /// Every Show overload opens a plain Windows Forms MessageBox, and AllowHtmlText is only
        /// stored. DevExpress shows its own skinned dialog and, with AllowHtmlText set, renders
        /// tags in the message instead of showing them as typed.
        /// </summary>
        public static bool AllowHtmlText { get; set; }
        public static DialogResult Show(string text) { return MessageBox.Show(text); }
        public static DialogResult Show(string text, string caption) { return MessageBox.Show(text, caption); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) { return MessageBox.Show(text, caption, buttons); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(text, caption, buttons, icon); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) { return MessageBox.Show(text, caption, buttons, icon, defaultButton); }
        public static DialogResult Show(IWin32Window owner, string text) { return MessageBox.Show(owner, text); }
        public static DialogResult Show(IWin32Window owner, string text, string caption) { return MessageBox.Show(owner, text, caption); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) { return MessageBox.Show(owner, text, caption, buttons); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(owner, text, caption, buttons, icon); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) { return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton); }
    }

    public class LabelControl : Label
    {
        LabelAutoSizeMode autoSizeMode = LabelAutoSizeMode.Default;
        public LabelControl()
        {
            AutoSize = true;
            Appearance = new AppearanceObject();
            Appearance.Changed = () => { Appearance.ApplyTo(this); if (Appearance.Image != null) { Image = Appearance.Image; ImageAlign = ContentAlignment.MiddleLeft; } };
        }
        [Browsable(false)] public AppearanceObject Appearance { get; }
        /// <summary>
        /// Vertical turns AutoSize off here, so the label's height does not follow its text. In
        /// DevExpress, Vertical keeps the width fixed and grows the height to fit wrapped text.
        /// </summary>
        public LabelAutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set { autoSizeMode = value; AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; }
        }
        /// <summary>
        /// Only stored: tags in Text are shown as typed. DevExpress renders them as formatting when
        /// this is true.
        /// </summary>
        public bool AllowHtmlString { get; set; }
        public new BorderStyles BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Simple; }
            set { base.BorderStyle = value == BorderStyles.NoBorder || value == BorderStyles.Default ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
    }

    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            LookAndFeel = new UserLookAndFeel(this);
            Appearance = new AppearanceObject();
            Appearance.Changed = () => Appearance.ApplyTo(this);
        }
        [Browsable(false)] public AppearanceObject Appearance { get; }
        [Browsable(false)] public UserLookAndFeel LookAndFeel { get; }
        /// <summary>
        /// ImageLocation, AllowHtmlDraw and ButtonStyle are only stored and change nothing on
        /// screen. DevExpress uses them to place the image, render tags in the caption and draw the
        /// border.
        /// </summary>
        public ImageLocation ImageLocation { get; set; }
        public bool AllowFocus { get { return TabStop; } set { TabStop = value; } }
        public bool AllowHtmlDraw { get; set; }
        public BorderStyles ButtonStyle { get; set; }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public PanelControl()
        {
            LookAndFeel = new UserLookAndFeel(this);
            Appearance = new AppearanceObject();
            Appearance.Changed = () => Appearance.ApplyTo(this);
        }
        [Browsable(false)] public AppearanceObject Appearance { get; }
        [Browsable(false)] public UserLookAndFeel LookAndFeel { get; }
        public new BorderStyles BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Simple; }
            set { base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
        public Image ContentImage { get { return BackgroundImage; } set { BackgroundImage = value; } }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public GroupControl()
        {
            Appearance = new AppearanceObject();
            AppearanceCaption = new AppearanceObject();
            LookAndFeel = new UserLookAndFeel(this);
        }
        [Browsable(false)] public AppearanceObject Appearance { get; }
        [Browsable(false)] public AppearanceObject AppearanceCaption { get; }
        [Browsable(false)] public UserLookAndFeel LookAndFeel { get; }
        public ContentAlignment ContentImageAlignment { get; set; }
        public Image ContentImage { get { return BackgroundImage; } set { BackgroundImage = value; } }
        /// <summary>
        /// Only stored: the GroupBox caption stays visible when this is false. DevExpress hides the
        /// caption.
        /// </summary>
        public bool ShowCaption { get; set; } = true;
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>One side of a split container: a panel with a caption.</summary>
    public class SplitGroupPanel : Panel { }

    /// <summary>Two panels side by side (Horizontal) or one above the other, with a splitter between.</summary>
    public class SplitContainerControl : Panel, ISupportInitialize
    {
        readonly Splitter splitter = new Splitter();
        bool horizontal = true;
        int splitterPosition = 100;
        public SplitContainerControl()
        {
            Panel1 = new SplitGroupPanel();
            Panel2 = new SplitGroupPanel { Dock = DockStyle.Fill };
            Controls.Add(Panel2);
            Controls.Add(splitter);
            Controls.Add(Panel1);
            splitter.SplitterMoved += (s, e) => splitterPosition = horizontal ? Panel1.Width : Panel1.Height;
            Relayout();
        }
        public SplitGroupPanel Panel1 { get; }
        public SplitGroupPanel Panel2 { get; }
        public bool Horizontal { get { return horizontal; } set { horizontal = value; Relayout(); } }
        public int SplitterPosition { get { return splitterPosition; } set { splitterPosition = value; Relayout(); } }
        void Relayout()
        {
            Panel1.Dock = horizontal ? DockStyle.Left : DockStyle.Top;
            splitter.Dock = Panel1.Dock;
            if (horizontal) Panel1.Width = splitterPosition; else Panel1.Height = splitterPosition;
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Text editor: a TextBox whose Properties hold its settings.</summary>
    public class TextEdit : TextBox
    {
        RepositoryItemTextEdit properties;
        public TextEdit() { properties = CreateProperties(); properties.Attach(this); }
        protected virtual RepositoryItemTextEdit CreateProperties() { return new RepositoryItemTextEdit(); }
        public RepositoryItemTextEdit Properties { get { return properties; } }
        /// <summary>
        /// The getter always gives the Text string. Setting null reads back as an empty string, and
        /// setting 5 reads back as "5". DevExpress keeps the object that was set and returns it as
        /// it is.
        /// </summary>
        public object EditValue { get { return Text; } set { Text = value == null ? string.Empty : value.ToString(); } }
        public event EventHandler EditValueChanged;
        public string ErrorText { get; set; }
        public string ToolTip { get; set; }
        /// <summary>
        /// Only stored, and the TextBox border does not change. DevExpress draws the editor's
        /// border in this style.
        /// </summary>
        public new BorderStyles BorderStyle { get; set; }
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); EditValueChanged?.Invoke(this, EventArgs.Empty); }
        internal virtual void ApplyProperties()
        {
            ReadOnly = properties.ReadOnly;
            if (properties.MaxLength > 0) MaxLength = properties.MaxLength;
            if (properties.PasswordChar != '\0') PasswordChar = properties.PasswordChar;
        }
    }

    public class ButtonEdit : TextEdit
    {
        readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false, Padding = Padding.Empty, Margin = Padding.Empty };
        public ButtonEdit() { Controls.Add(buttonPanel); }
        protected override RepositoryItemTextEdit CreateProperties() { return new RepositoryItemButtonEdit(); }
        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }
        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;
        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            buttonPanel.Controls.Clear();
            foreach (EditorButton b in Properties.Buttons)
            {
                if (!b.Visible) continue;
                var eb = b;
                var btn = new Button { Text = b.Kind == ButtonPredefines.Glyph ? b.Caption : ButtonText(b.Kind), Width = b.Width > 0 ? b.Width : 22, Height = Height, Enabled = b.Enabled, Margin = Padding.Empty, Image = b.Image };
                // Both events fire together on Click, ButtonPressed first. In DevExpress,
                // ButtonPressed fires when the mouse goes down on the button and ButtonClick fires
                // after the click completes.
                btn.Click += (s, e) => { var a = new ButtonPressedEventArgs(eb); ButtonPressed?.Invoke(this, a); ButtonClick?.Invoke(this, a); Properties.RaiseButtonClick(this, a); };
                buttonPanel.Controls.Add(btn);
            }
            // Any style other than Standard only makes the text read-only here. With
            // HideTextEditor, DevExpress hides the text area and shows just the buttons.
            ReadOnly = ReadOnly || Properties.TextEditStyle != TextEditStyles.Standard;
        }
        internal static string ButtonText(ButtonPredefines kind)
        {
            switch (kind)
            {
                case ButtonPredefines.Combo: case ButtonPredefines.DropDown: case ButtonPredefines.Down: return "\u25BE";
                case ButtonPredefines.Close: case ButtonPredefines.Delete: case ButtonPredefines.Clear: return "\u00D7";
                case ButtonPredefines.Plus: return "+";
                case ButtonPredefines.Minus: return "-";
                case ButtonPredefines.Search: return "\u2315";
                case ButtonPredefines.OK: return "OK";
                default: return "...";
            }
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() { Multiline = true; ScrollBars = System.Windows.Forms.ScrollBars.Vertical; AcceptsReturn = true; }
        protected override RepositoryItemTextEdit CreateProperties() { return new RepositoryItemMemoEdit(); }
        public new RepositoryItemMemoEdit Properties { get { return (RepositoryItemMemoEdit)base.Properties; } }
        internal override void ApplyProperties()
        {
            base.ApplyProperties();
            ScrollBars = Properties.ScrollBars;
            WordWrap = Properties.WordWrap;
        }
    }

    /// <summary>Drop-down list editor: a ComboBox whose Properties.Items are its items.</summary>
    public class ComboBoxEdit : ComboBox
    {
        readonly RepositoryItemComboBox properties;
        public ComboBoxEdit() { properties = CreateProperties(); properties.Attach(this); }
        protected virtual RepositoryItemComboBox CreateProperties() { return new RepositoryItemComboBox(); }
        public RepositoryItemComboBox Properties { get { return properties; } }
        public object EditValue
        {
            get { return SelectedItem ?? (DropDownStyle == ComboBoxStyle.DropDownList ? null : Text); }
            set
            {
                int i = value == null ? -1 : Items.IndexOf(value);
                if (i >= 0 || DropDownStyle == ComboBoxStyle.DropDownList) SelectedIndex = i; else Text = value.ToString();
            }
        }
        public event EventHandler EditValueChanged;
        public string ToolTip { get; set; }
        protected override void OnSelectedIndexChanged(EventArgs e) { base.OnSelectedIndexChanged(e); EditValueChanged?.Invoke(this, EventArgs.Empty); }
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); if (SelectedIndex < 0) EditValueChanged?.Invoke(this, EventArgs.Empty); }
        internal void ApplyProperties()
        {
            object sel = SelectedItem;
            BeginUpdate();
            Items.Clear();
            foreach (object o in properties.Items) Items.Add(o);
            EndUpdate();
            if (sel != null && Items.Contains(sel)) SelectedItem = sel;
            DropDownStyle = properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            // ReadOnly disables the whole ComboBox here, so it greys out and cannot take focus. A
            // read-only DevExpress editor stays enabled and focusable and only refuses edits.
            Enabled = Enabled && !properties.ReadOnly;
            if (properties.DropDownRows > 0) MaxDropDownItems = properties.DropDownRows;
        }
    }

    public class FontEdit : ComboBoxEdit
    {
        public FontEdit()
        {
            foreach (FontFamily f in FontFamily.Families) Properties.Items.Add(f.Name);
        }
    }

    public class CheckEdit : CheckBox
    {
        readonly RepositoryItemCheckEdit properties = new RepositoryItemCheckEdit();
        public CheckEdit() { properties.Attach(this); AutoSize = true; }
        public RepositoryItemCheckEdit Properties { get { return properties; } }
        /// <summary>
        /// EditValue is the bool Checked here, and only a boxed true checks the box.
        /// Properties.ValueChecked and ValueUnchecked are ignored. DevExpress returns and compares
        /// those values, so with ValueChecked = "Y", setting "Y" checks its box but leaves this one
        /// unchecked.
        /// </summary>
        public object EditValue { get { return Checked; } set { Checked = value is bool && (bool)value; } }
        public event EventHandler EditValueChanged;
        public string ToolTip { get; set; }
        protected override void OnCheckedChanged(EventArgs e) { base.OnCheckedChanged(e); EditValueChanged?.Invoke(this, EventArgs.Empty); }
        internal void ApplyProperties() { if (properties.Caption != null) Text = properties.Caption; AutoCheck = !properties.ReadOnly; }
    }

    public class TrackBarControl : TrackBar
    {
        readonly RepositoryItemTrackBar properties = new RepositoryItemTrackBar();
        public TrackBarControl() { properties.Attach(this); }
        public RepositoryItemTrackBar Properties { get { return properties; } }
        public object EditValue { get { return Value; } set { Value = Convert.ToInt32(value); } }
        /// <summary>A value out of Minimum..Maximum is brought into the range (it doesn't throw).</summary>
        public new int Value { get { return base.Value; } set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); } }
        public event EventHandler EditValueChanged;
        protected override void OnValueChanged(EventArgs e) { base.OnValueChanged(e); EditValueChanged?.Invoke(this, EventArgs.Empty); }
        internal void ApplyProperties()
        {
            Minimum = properties.Minimum; Maximum = Math.Max(properties.Minimum, properties.Maximum);
            TickStyle = properties.TickStyle;
            if (properties.SmallChange > 0) SmallChange = properties.SmallChange;
            if (properties.LargeChange > 0) LargeChange = properties.LargeChange;
        }
    }

    /// <summary>Progress bar whose EditValue is a position between Properties.Minimum and Maximum (0..100).</summary>
    public class ProgressBarControl : ProgressBar
    {
        readonly RepositoryItemProgressBar properties;
        public ProgressBarControl() { properties = CreateProperties(); properties.Attach(this); }
        protected virtual RepositoryItemProgressBar CreateProperties() { return new RepositoryItemProgressBar(); }
        public RepositoryItemProgressBar Properties { get { return properties; } }
        public object EditValue
        {
            get { return Value; }
            set { if (value != null) Value = Math.Max(Minimum, Math.Min(Maximum, (int)Convert.ToDouble(value))); }
        }
        public int Position { get { return Value; } set { EditValue = value; } }
        public void PerformStep() { base.PerformStep(); }
        internal void ApplyProperties() { Minimum = properties.Minimum; Maximum = Math.Max(properties.Minimum, properties.Maximum); if (properties.Step > 0) Step = properties.Step; }
    }

    public class MarqueeProgressBarControl : ProgressBarControl
    {
        public MarqueeProgressBarControl() { Style = ProgressBarStyle.Marquee; MarqueeAnimationSpeed = 50; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, OK, Ellipsis, Undo, Redo, Delete, Plus, Minus, Combo, SpinUp, SpinDown, SpinRight, SpinLeft, DropDown, Search, Clear, Separator }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum StringId { CaptionError, OK, Cancel, Yes, No, Abort, Retry, Ignore }

    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        /// <summary>
        /// The appearance and enableImageTransparency arguments are ignored, and Appearance stays a
        /// fresh object. DevExpress applies the passed appearance to the button.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            ImageLocation imageLocation, Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip,
            object tag, SuperToolTip superTip, bool enableImageTransparency)
        {
            Kind = kind; Caption = caption; Width = width; Enabled = enabled; Visible = visible; IsLeft = isLeft;
            ImageLocation = imageLocation; Image = image; Shortcut = shortcut; ToolTip = toolTip; Tag = tag; SuperTip = superTip;
        }
        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool IsLeft { get; set; }
        public ImageLocation ImageLocation { get; set; }
        public Image Image { get; set; }
        public KeyShortcut Shortcut { get; set; }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public int Index { get; internal set; }
    }

    public class EditorButtonCollection : CollectionBase
    {
        internal Action Changed;
        public EditorButton this[int index] { get { return (EditorButton)List[index]; } }
        public int Add(EditorButton b) { b.Index = Count; int i = List.Add(b); Changed?.Invoke(); return i; }
        public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) { b.Index = Count; List.Add(b); } Changed?.Invoke(); }
        public void Remove(EditorButton b) { List.Remove(b); Changed?.Invoke(); }
        public bool Contains(EditorButton b) { return List.Contains(b); }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    /// <summary>The editors' own strings in English.</summary>
    public class Localizer
    {
        public static Localizer Active { get; set; } = new Localizer();
        public virtual string GetLocalizedString(StringId id) { return id == StringId.CaptionError ? "Error" : id.ToString(); }
    }

    /// <summary>The item list of a combo box editor.</summary>
    public class ComboBoxItemCollection : CollectionBase
    {
        internal Action Changed;
        int updates;
        public object this[int index] { get { return List[index]; } set { List[index] = value; OnChanged(); } }
        public int Add(object item) { int i = List.Add(item); OnChanged(); return i; }
        public void AddRange(object[] items) { foreach (var o in items) List.Add(o); OnChanged(); }
        public void AddRange(ICollection items) { foreach (var o in items) List.Add(o); OnChanged(); }
        public void Insert(int index, object item) { List.Insert(index, item); OnChanged(); }
        public void Remove(object item) { List.Remove(item); OnChanged(); }
        public int IndexOf(object item) { return List.IndexOf(item); }
        public bool Contains(object item) { return List.Contains(item); }
        public new void Clear() { List.Clear(); OnChanged(); }
        public void BeginUpdate() { updates++; }
        public void EndUpdate() { if (--updates <= 0) { updates = 0; OnChanged(); } }
        void OnChanged() { if (updates == 0) Changed?.Invoke(); }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public enum ScrollThumbStyle { Rectangle, ArrowDownRight }

    /// <summary>An editor's settings; it makes the editor control used in cells and bar items.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        bool readOnly;
        internal Action Changed;
        public RepositoryItem() { Appearance = new AppearanceObject(); }
        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;
        public bool ReadOnly { get { return readOnly; } set { readOnly = value; OnChanged(); } }
        public bool AllowFocused { get; set; } = true;
        public DefaultBoolean AllowHtmlDraw { get; set; }
        public DefaultBoolean AllowNullInput { get; set; }
        public string NullText { get; set; }
        public AppearanceObject Appearance { get; }
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public BorderStyles BorderStyle { get; set; }
        public object Tag { get; set; }
        public event EventHandler EditValueChanged;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event KeyPressEventHandler KeyPress;
        /// <summary>Passes an editor control's keys to the item's key events.</summary>
        internal void HookKeys(Control editor)
        {
            editor.KeyDown += (s, e) => KeyDown?.Invoke(s, e);
            editor.KeyUp += (s, e) => KeyUp?.Invoke(s, e);
            editor.KeyPress += (s, e) => KeyPress?.Invoke(s, e);
        }
        internal void RaiseEditValueChanged(object editor) { EditValueChanged?.Invoke(editor, EventArgs.Empty); }
        protected virtual bool GetAllowHtmlDraw() { return AllowHtmlDraw == DefaultBoolean.True; }
        internal bool HtmlDraw { get { return GetAllowHtmlDraw(); } }
        public virtual BaseEditViewInfo CreateViewInfo() { return new BaseEditViewInfo(this); }
        public virtual string GetDisplayText(object value) { return value == null ? NullText ?? string.Empty : value.ToString(); }
        protected void OnChanged() { Changed?.Invoke(); }
        public virtual void BeginInit() { }
        public virtual void EndInit() { OnChanged(); }

        /// <summary>The control that edits a value of this kind in a cell or a bar.</summary>
        internal virtual Control CreateEditor() { return new TextBox { BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle, ReadOnly = ReadOnly }; }
        internal virtual object GetEditorValue(Control editor) { return editor.Text; }
        internal virtual void SetEditorValue(Control editor, object value) { editor.Text = GetDisplayText(value); }
        /// <summary>Wires the editor so that a change of its value calls back (used by bar items).</summary>
        internal virtual void HookValueChanged(Control editor, EventHandler handler) { editor.TextChanged += handler; }
        internal virtual void Attach(Control owner) { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        int maxLength; char passwordChar;
        public int MaxLength { get { return maxLength; } set { maxLength = value; OnChanged(); } }
        public char PasswordChar { get { return passwordChar; } set { passwordChar = value; OnChanged(); } }
        internal override void Attach(Control owner)
        {
            var t = owner as TextEdit;
            if (t != null) Changed = t.ApplyProperties;
        }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        ScrollBars scrollBars = ScrollBars.Vertical; bool wordWrap = true;
        public ScrollBars ScrollBars { get { return scrollBars; } set { scrollBars = value; OnChanged(); } }
        public bool WordWrap { get { return wordWrap; } set { wordWrap = value; OnChanged(); } }
        internal override Control CreateEditor() { return new TextBox { Multiline = true, ScrollBars = scrollBars, WordWrap = wordWrap, ReadOnly = ReadOnly }; }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        TextEditStyles textEditStyle;
        public RepositoryItemButtonEdit()
        {
            Buttons = new EditorButtonCollection();
            CreateDefaultButton();
            Buttons.Changed = OnChanged;
        }
        public EditorButtonCollection Buttons { get; }
        public TextEditStyles TextEditStyle { get { return textEditStyle; } set { textEditStyle = value; OnChanged(); } }
        public event ButtonPressedEventHandler ButtonClick;
        public event ButtonPressedEventHandler ButtonPressed;
        internal void RaiseButtonClick(object editor, ButtonPressedEventArgs e) { ButtonPressed?.Invoke(editor, e); ButtonClick?.Invoke(editor, e); }
        public virtual void CreateDefaultButton() { Buttons.Add(new EditorButton()); }
        public override BaseEditViewInfo CreateViewInfo() { return new ButtonEditViewInfo(this); }
        internal override Control CreateEditor()
        {
            var edit = new ButtonEdit();
            foreach (EditorButton b in Buttons) edit.Properties.Buttons.Add(b);
            edit.Properties.TextEditStyle = TextEditStyle;
            edit.Properties.ReadOnly = ReadOnly;
            edit.ButtonClick += (s, e) => RaiseButtonClick(s, e);
            return edit;
        }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        int dropDownRows = 7;
        public RepositoryItemComboBox() { Items = new ComboBoxItemCollection(); Items.Changed = OnChanged; }
        public override void CreateDefaultButton() { Buttons.Add(new EditorButton(ButtonPredefines.Combo)); }
        public ComboBoxItemCollection Items { get; }
        /// <summary>The item itself (callers read the settings through it).</summary>
        public RepositoryItemComboBox Properties { get { return this; } }
        public int DropDownRows { get { return dropDownRows; } set { dropDownRows = value; OnChanged(); } }
        public bool AutoComplete { get; set; } = true;
        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;
        public event EventHandler CloseUp;
        internal override void Attach(Control owner)
        {
            var c = owner as ComboBoxEdit;
            if (c != null) Changed = c.ApplyProperties;
        }
        internal override Control CreateEditor()
        {
            var combo = new ComboBox { DropDownStyle = TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList, Enabled = !ReadOnly };
            foreach (object o in Items) combo.Items.Add(o);
            combo.SelectedIndexChanged += (s, e) => { SelectedIndexChanged?.Invoke(s, e); SelectedValueChanged?.Invoke(s, e); };
            combo.DropDownClosed += (s, e) => CloseUp?.Invoke(s, e);
            return combo;
        }
        internal override object GetEditorValue(Control editor)
        {
            var combo = (ComboBox)editor;
            return combo.SelectedItem ?? (combo.DropDownStyle == ComboBoxStyle.DropDownList ? null : combo.Text);
        }
        internal override void SetEditorValue(Control editor, object value)
        {
            var combo = (ComboBox)editor;
            int i = value == null ? -1 : combo.Items.IndexOf(value);
            if (i < 0 && value != null) for (int k = 0; k < combo.Items.Count; k++) if (Equals(combo.Items[k]?.ToString(), value.ToString())) i = k;
            if (i >= 0 || combo.DropDownStyle == ComboBoxStyle.DropDownList) combo.SelectedIndex = i; else combo.Text = value == null ? string.Empty : value.ToString();
        }
        internal override void HookValueChanged(Control editor, EventHandler handler)
        {
            var combo = (ComboBox)editor;
            combo.SelectedIndexChanged += handler;
            if (combo.DropDownStyle != ComboBoxStyle.DropDownList) combo.TextChanged += handler;
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption;
        public string Caption { get { return caption; } set { caption = value; OnChanged(); } }
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        internal override void Attach(Control owner)
        {
            var c = owner as CheckEdit;
            if (c != null) Changed = c.ApplyProperties;
        }
        internal override Control CreateEditor() { return new CheckBox { Text = caption, AutoCheck = !ReadOnly }; }
        internal override object GetEditorValue(Control editor) { return ((CheckBox)editor).Checked ? ValueChecked : ValueUnchecked; }
        internal override void SetEditorValue(Control editor, object value) { ((CheckBox)editor).Checked = Equals(value, ValueChecked); }
        internal override void HookValueChanged(Control editor, EventHandler handler) { ((CheckBox)editor).CheckedChanged += handler; }
    }

    public class RepositoryItemTrackBar : RepositoryItem
    {
        int minimum, maximum = 10; TickStyle tickStyle = TickStyle.BottomRight;
        public int Minimum { get { return minimum; } set { minimum = value; OnChanged(); } }
        public int Maximum { get { return maximum; } set { maximum = value; OnChanged(); } }
        public TickStyle TickStyle { get { return tickStyle; } set { tickStyle = value; OnChanged(); } }
        public int SmallChange { get; set; } = 1;
        public int LargeChange { get; set; } = 5;
        public bool ShowValueToolTip { get; set; }
        public Orientation Orientation { get; set; }
        public bool AutoSize { get; set; } = true;
        public VertAlignment Alignment { get; set; }
        internal override void Attach(Control owner)
        {
            var t = owner as TrackBarControl;
            if (t != null) Changed = t.ApplyProperties;
        }
        internal override Control CreateEditor()
        {
            return new TrackBar { Minimum = minimum, Maximum = Math.Max(minimum, maximum), TickStyle = TickStyle.None, SmallChange = SmallChange, LargeChange = LargeChange, AutoSize = false, Height = 22, Width = 120 };
        }
        internal override object GetEditorValue(Control editor) { return ((TrackBar)editor).Value; }
        internal override void SetEditorValue(Control editor, object value)
        {
            var t = (TrackBar)editor;
            if (value != null) t.Value = Math.Max(t.Minimum, Math.Min(t.Maximum, Convert.ToInt32(value)));
        }
        internal override void HookValueChanged(Control editor, EventHandler handler) { ((TrackBar)editor).ValueChanged += handler; }
    }

    /// <summary>A zoom slider; Middle is the value at the centre of the scale.</summary>
    public class RepositoryItemZoomTrackBar : RepositoryItemTrackBar
    {
        public int Middle { get; set; }
        public bool AllowUseMiddleValue { get; set; }
        public ScrollThumbStyle ScrollThumbStyle { get; set; }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        int minimum, maximum = 100, step = 10;
        public int Minimum { get { return minimum; } set { minimum = value; OnChanged(); } }
        public int Maximum { get { return maximum; } set { maximum = value; OnChanged(); } }
        public int Step { get { return step; } set { step = value; OnChanged(); } }
        /// <summary>
        /// ShowTitle and PercentView are only stored, so the bar never draws text. DevExpress draws
        /// the position, or its percentage, over the bar when ShowTitle is true.
        /// </summary>
        public bool ShowTitle { get; set; }
        public bool PercentView { get; set; } = true;
        internal override void Attach(Control owner)
        {
            var p = owner as ProgressBarControl;
            if (p != null) Changed = p.ApplyProperties;
        }
        internal override Control CreateEditor() { return new ProgressBar { Minimum = minimum, Maximum = Math.Max(minimum, maximum), Width = 150, Height = 18 }; }
        internal override object GetEditorValue(Control editor) { return ((ProgressBar)editor).Value; }
        internal override void SetEditorValue(Control editor, object value)
        {
            var p = (ProgressBar)editor;
            if (value != null) p.Value = Math.Max(p.Minimum, Math.Min(p.Maximum, (int)Convert.ToDouble(value)));
        }
        internal override void HookValueChanged(Control editor, EventHandler handler) { }
    }

    public class RepositoryItemCollection : CollectionBase
    {
        public RepositoryItem this[int index] { get { return (RepositoryItem)List[index]; } }
        public int Add(RepositoryItem item) { return List.Contains(item) ? List.IndexOf(item) : List.Add(item); }
        public void AddRange(RepositoryItem[] items) { foreach (var i in items) Add(i); }
        public bool Contains(RepositoryItem item) { return List.Contains(item); }
        public void Remove(RepositoryItem item) { List.Remove(item); }
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>What an editor shows for one value at some bounds: text, and for tagged text its blocks.</summary>
    public class BaseEditViewInfo
    {
        public BaseEditViewInfo(RepositoryItem item) { Item = item; }
        public RepositoryItem Item { get; }
        public object EditValue { get; set; }
        public string DisplayText { get; set; }
        public Rectangle Bounds { get; set; }
        public virtual Cursor GetMouseCursor(Point point) { return Cursors.Default; }
        /// <summary>Lays the display text out at the bounds (tags parsed when the item draws HTML).</summary>
        internal virtual void Calc(Graphics g, Font font, object value, Rectangle bounds)
        {
            EditValue = value; Bounds = bounds;
            DisplayText = Item.GetDisplayText(value);
        }
    }

    public class TextEditViewInfo : BaseEditViewInfo
    {
        public TextEditViewInfo(RepositoryItem item) : base(item) { }
    }

    public class ButtonEditViewInfo : TextEditViewInfo
    {
        public ButtonEditViewInfo(RepositoryItem item) : base(item) { }
        /// <summary>The laid-out text blocks when the item draws HTML; null otherwise.</summary>
        public StringInfo StringInfo { get; protected set; }
        internal override void Calc(Graphics g, Font font, object value, Rectangle bounds)
        {
            base.Calc(g, font, value, bounds);
            StringInfo = Item.HtmlDraw ? StringInfo.Calc(g, font, DisplayText, bounds) : null;
        }
    }
}

namespace DevExpress.XtraEditors.Drawing { internal class Ns { } }

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ConditionOperator { None, Equals, NotEquals, Between, NotBetween, Less, Greater, GreaterOrEqual, LessOrEqual, BeginsWith, EndsWith, Contains, NotContains, Like, NotLike, IsBlank, IsNotBlank, AnyOf, NotAnyOf }
    public enum ErrorType { None, Default, Information, Warning, Critical, User1, User2, User3, User4, User5, User6, User7, User8, User9 }

    public abstract class ValidationRuleBase
    {
        public string ErrorText { get; set; }
        public ErrorType ErrorType { get; set; } = ErrorType.Default;
        public bool CaseSensitive { get; set; }
        public abstract bool Validate(Control control, object value);
    }

    public class ValidationRule : ValidationRuleBase
    {
        public override bool Validate(Control control, object value) { return true; }
    }

    public class ConditionValidationRule : ValidationRule
    {
        public ConditionValidationRule() { }
        public ConditionValidationRule(string name, ConditionOperator op, object value1 = null, object value2 = null) { ConditionOperator = op; Value1 = value1; Value2 = value2; }
        public ConditionOperator ConditionOperator { get; set; }
        public object Value1 { get; set; }
        public object Value2 { get; set; }
        public override bool Validate(Control control, object value)
        {
            return ValidationHelper.Validate(value, ConditionOperator, Value1, Value2, null, CaseSensitive);
        }
    }

    /// <summary>Checks a value against a condition.</summary>
    public static class ValidationHelper
    {
        public static bool Validate(object value, ConditionOperator op, object value1, object value2, ICollection values, bool caseSensitive)
        {
            string s = value == null ? string.Empty : value.ToString();
            string s1 = value1 == null ? string.Empty : value1.ToString();
            var cmp = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            switch (op)
            {
                case ConditionOperator.IsBlank: return s.Trim().Length == 0;
                case ConditionOperator.IsNotBlank: return s.Trim().Length != 0;
                case ConditionOperator.Equals: return string.Equals(s, s1, cmp);
                case ConditionOperator.NotEquals: return !string.Equals(s, s1, cmp);
                case ConditionOperator.BeginsWith: return s.StartsWith(s1, cmp);
                case ConditionOperator.EndsWith: return s.EndsWith(s1, cmp);
                case ConditionOperator.Contains: return s.IndexOf(s1, cmp) >= 0;
                case ConditionOperator.NotContains: return s.IndexOf(s1, cmp) < 0;
                case ConditionOperator.AnyOf: if (values != null) foreach (var v in values) if (string.Equals(s, v?.ToString(), cmp)) return true; return false;
                case ConditionOperator.NotAnyOf: if (values != null) foreach (var v in values) if (string.Equals(s, v?.ToString(), cmp)) return false; return true;
                // Between, NotBetween, Less, Greater, GreaterOrEqual, LessOrEqual, Like, NotLike
                // and None all pass here whatever the value. DevExpress compares the value against
                // Value1 and Value2 for these operators and can fail the check.
                default: return true;
            }
        }
    }

}
