// Stand-in for DevExpress.XtraBars: bar items, links, bars, bar manager and popup menus over Windows Forms
// tool strips. A click on an item raises its ItemClick; a check item toggles, raises CheckedChanged, then
// ItemClick; an item's shortcut clicks it from its form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarButtonStyle { Default, Check, DropDown, CheckDropDown }
    public enum BarItemLinkAlignment { Default, Left, Right }
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
    [Flags] public enum BarCanDockStyle { None = 0, Floating = 1, Left = 2, Top = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }
    public enum CheckBoxVisibility { None, BeforeText, AfterText }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    [Serializable]
    public class BarManagerCategory
    {
        public BarManagerCategory() : this(string.Empty, Guid.NewGuid()) { }
        public BarManagerCategory(string name, Guid guid) { Name = name; Guid = guid; }
        public string Name { get; set; }
        public Guid Guid { get; set; }
        public string Caption { get { return Name; } }
    }

    public class BarShortcut
    {
        public static readonly BarShortcut Empty = new BarShortcut(Keys.None);
        public BarShortcut(Keys key) { Key = key; }
        public BarShortcut(Keys key1, Keys key2) { Key = key1; SecondKey = key2; }
        public Keys Key { get; }
        public Keys SecondKey { get; }
        public bool IsExist { get { return Key != Keys.None; } }
        public override string ToString() { return Key == Keys.None ? string.Empty : new KeysConverter().ConvertToString(Key); }
    }

    /// <summary>Shortcut keys of bar items: a form hands its command keys here.</summary>
    public static class BarShortcuts
    {
        static readonly List<WeakReference> items = new List<WeakReference>();
        internal static void Register(BarItem item) { items.Add(new WeakReference(item)); }
        /// <summary>
        /// Here a shortcut fires only when the form passes its keys to Process, and only
        /// BarShortcut.Key is compared. DevExpress's BarManager catches the shortcut keys of its
        /// form by itself.
        /// </summary>
        public static bool Process(Form form, Keys keyData)
        {
            items.RemoveAll(w => !w.IsAlive);
            foreach (var w in items.ToArray())
            {
                var item = w.Target as BarItem;
                if (item == null || item.ItemShortcut == null || item.ItemShortcut.Key != keyData) continue;
                if (!item.Enabled || item.Visibility == BarItemVisibility.Never) continue;
                Control host = item.HostControl;
                if (host == null || host.FindForm() != form) continue;
                item.PerformClick();
                return true;
            }
            return false;
        }
    }

    /// <summary>Something that holds item links (bar, popup menu, sub item, ribbon group) and shows them.</summary>
    public interface IBarLinksOwner
    {
        void LinksChanged();
        Control HostControl { get; }
    }

    /// <summary>A command: its views are tool strip items, kept in step with its caption, image and state.</summary>
    public class BarItem : Component
    {
        string caption;
        bool enabled = true;
        BarItemVisibility visibility = BarItemVisibility.Always;
        Image glyph, largeGlyph;
        int imageIndex = -1, largeImageIndex = -1;
        BarShortcut shortcut;
        internal readonly List<ToolStripItem> views = new List<ToolStripItem>();
        internal readonly List<IBarLinksOwner> owners = new List<IBarLinksOwner>();

        public BarItem() { ImageOptions = new BarItemImageOptions(this); }
        public BarItem(BarManager manager, string caption) : this() { this.caption = caption; manager?.Items.Add(this); }

        public string Caption { get { return caption; } set { caption = value; UpdateViews(); } }
        public string Name { get; set; }
        public int Id { get; set; }
        public object Tag { get; set; }
        public string Hint { get; set; }
        public string Description { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public bool Enabled { get { return enabled; } set { enabled = value; UpdateViews(); } }
        public BarItemVisibility Visibility { get { return visibility; } set { visibility = value; UpdateViews(); } }
        public Image Glyph { get { return glyph; } set { glyph = value; UpdateViews(); } }
        public Image LargeGlyph { get { return largeGlyph; } set { largeGlyph = value; UpdateViews(); } }
        public int ImageIndex { get { return imageIndex; } set { imageIndex = value; UpdateViews(); } }
        public int LargeImageIndex { get { return largeImageIndex; } set { largeImageIndex = value; UpdateViews(); } }
        public BarShortcut ItemShortcut
        {
            get { return shortcut; }
            set { if (shortcut == null && value != null) BarShortcuts.Register(this); shortcut = value; UpdateViews(); }
        }
        public BarItemLinkAlignment Alignment { get; set; }
        public Guid CategoryGuid { get; set; }
        public BarManagerCategory Category { get; set; }
        public bool CloseSubMenuOnClick { get; set; } = true;
        public int Width { get; set; }
        public BarManager Manager { get; set; }
        public RibbonControl Ribbon { get; internal set; }
        public List<BarItemLink> Links { get; } = new List<BarItemLink>();
        public BarItemImageOptions ImageOptions { get; }

        public event ItemClickEventHandler ItemClick;
        public event ItemClickEventHandler ItemPress;

        internal Control HostControl
        {
            get
            {
                if (Ribbon != null) return Ribbon;
                if (Manager != null && Manager.Form != null) return Manager.Form;
                foreach (var o in owners) if (o.HostControl != null) return o.HostControl;
                return null;
            }
        }

        /// <summary>Clicks the item as a user would.</summary>
        public void PerformClick() { PerformClick(Links.Count > 0 ? Links[0] : null); }
        public void PerformClick(BarItemLink link) { if (Enabled) OnClick(link); }

        /// <summary>A click: raises ItemPress and ItemClick, then the manager's and the ribbon's ItemClick.</summary>
        internal virtual void OnClick(BarItemLink link)
        {
            var e = new ItemClickEventArgs(this, link);
            ItemPress?.Invoke(this, e);
            RaiseItemClick(e);
        }
        internal void RaiseItemClick(ItemClickEventArgs e)
        {
            ItemClick?.Invoke(this, e);
            Manager?.RaiseItemClick(e);
            if (Ribbon != null && Ribbon.Manager != Manager) Ribbon.Manager.RaiseItemClick(e);
        }

        internal Image GetImage(bool large)
        {
            if (large && largeGlyph != null) return largeGlyph;
            if (glyph != null) return glyph;
            ImageList list = ImageCollection.ToImageList(large ? (Ribbon?.LargeImages ?? Manager?.LargeImages) : (Ribbon?.Images ?? Manager?.Images));
            int index = large && largeImageIndex >= 0 ? largeImageIndex : imageIndex;
            if (large && largeImageIndex < 0) list = ImageCollection.ToImageList(Ribbon?.Images ?? Manager?.Images);
            return list != null && index >= 0 && index < list.Images.Count ? list.Images[index] : null;
        }

        /// <summary>Makes this item's views for a link in a tool strip (or a menu when inMenu).</summary>
        internal virtual IEnumerable<ToolStripItem> CreateViews(BarItemLink link, bool inMenu, bool large)
        {
            ToolStripItem v = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            v.Click += (s, e) => PerformClick(link);
            Register(v, large);
            return new[] { v };
        }

        internal void Register(ToolStripItem v, bool large)
        {
            v.Tag = this;
            views.Add(v);
            v.Disposed += (s, e) => views.Remove(v);
            if (large) { v.TextImageRelation = TextImageRelation.ImageAboveText; v.ImageScaling = ToolStripItemImageScaling.None; }
            v.Owner?.ToString();
            UpdateView(v);
        }

        internal void UpdateViews() { foreach (var v in views.ToArray()) UpdateView(v); }

        internal virtual void UpdateView(ToolStripItem v)
        {
            v.Text = caption;
            v.Enabled = enabled;
            v.Visible = visibility != BarItemVisibility.Never && visibility != BarItemVisibility.OnlyInCustomizing;
            v.ToolTipText = SuperTip != null ? SuperTip.ToString() : (Hint ?? caption);
            v.Image = GetImage(v.TextImageRelation == TextImageRelation.ImageAboveText);
            var mi = v as ToolStripMenuItem;
            if (mi != null && shortcut != null && shortcut.IsExist) mi.ShortcutKeyDisplayString = shortcut.ToString();
            if (Alignment == BarItemLinkAlignment.Right) v.Alignment = ToolStripItemAlignment.Right;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) foreach (var v in views.ToArray()) v.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>An item's images: the same values as Glyph, LargeGlyph and the image indexes.</summary>
    public class BarItemImageOptions
    {
        readonly BarItem item;
        internal BarItemImageOptions(BarItem item) { this.item = item; }
        public Image Image { get { return item.Glyph; } set { item.Glyph = value; } }
        public Image LargeImage { get { return item.LargeGlyph; } set { item.LargeGlyph = value; } }
        public int ImageIndex { get { return item.ImageIndex; } set { item.ImageIndex = value; } }
        public int LargeImageIndex { get { return item.LargeImageIndex; } set { item.LargeImageIndex = value; } }
    }

    public class BarButtonItem : BarItem
    {
        bool down;
        PopupMenu dropDown;
        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) : base(manager, caption) { }
        public BarButtonItem(BarManager manager, string caption, int imageIndex) : base(manager, caption) { ImageIndex = imageIndex; }
        public BarButtonStyle ButtonStyle { get; set; }
        public bool AllowAllUp { get; set; } = true;
        public int GroupIndex { get; set; }
        public bool ActAsDropDown { get; set; }
        /// <summary>
        /// DropDownEnabled is stored but never read in this stub, so the split button's arrow
        /// always opens. In DevExpress, false disables the drop-down part.
        /// </summary>
        public bool DropDownEnabled { get; set; } = true;
        public PopupMenu DropDownControl { get { return dropDown; } set { dropDown = value; } }
        public bool Down
        {
            get { return down; }
            set
            {
                if (down == value) return;
                down = value;
                if (down && GroupIndex != 0 && Manager != null)
                    foreach (BarItem other in Manager.Items)
                    {
                        var b = other as BarButtonItem;
                        if (b != null && b != this && b.GroupIndex == GroupIndex) b.Down = false;
                    }
                UpdateViews();
                DownChanged?.Invoke(this, new ItemClickEventArgs(this, null));
            }
        }
        public event ItemClickEventHandler DownChanged;

        internal override void OnClick(BarItemLink link)
        {
            if (ButtonStyle == BarButtonStyle.Check || ButtonStyle == BarButtonStyle.CheckDropDown)
            {
                if (!down) Down = true; else if (AllowAllUp || GroupIndex == 0) Down = false;
            }
            if (ActAsDropDown && dropDown != null) { ShowDropDown(link); return; }
            base.OnClick(link);
        }
        void ShowDropDown(BarItemLink link)
        {
            foreach (var v in views)
            {
                if (v.Owner != null && v.Visible) { dropDown.ShowPopup(v.Owner.PointToScreen(new Point(v.Bounds.Left, v.Bounds.Bottom))); return; }
            }
            dropDown.ShowPopup(Cursor.Position);
        }
        internal override IEnumerable<ToolStripItem> CreateViews(BarItemLink link, bool inMenu, bool large)
        {
            if (ButtonStyle == BarButtonStyle.DropDown && dropDown != null && !inMenu)
            {
                var split = new ToolStripSplitButton();
                split.ButtonClick += (s, e) => PerformClick(link);
                split.DropDownOpening += (s, e) => dropDown.FillDropDown(split.DropDownItems);
                split.DropDownItems.Add(new ToolStripMenuItem(" "));
                Register(split, large);
                return new[] { split };
            }
            return base.CreateViews(link, inMenu, large);
        }
        internal override void UpdateView(ToolStripItem v)
        {
            base.UpdateView(v);
            var b = v as ToolStripButton; if (b != null) b.Checked = down;
            var m = v as ToolStripMenuItem; if (m != null) m.Checked = down;
        }
    }

    public class BarLargeButtonItem : BarButtonItem
    {
        public BarLargeButtonItem() { }
        public BarLargeButtonItem(BarManager manager, string caption) : base(manager, caption) { }
        internal override IEnumerable<ToolStripItem> CreateViews(BarItemLink link, bool inMenu, bool large) { return base.CreateViews(link, inMenu, !inMenu); }
    }

    public class BarCheckItem : BarItem
    {
        bool isChecked;
        public BarCheckItem() { }
        public BarCheckItem(BarManager manager, bool check) : base(manager, null) { isChecked = check; }
        public BarCheckItem(BarManager manager) : base(manager, null) { }
        /// <summary>
        /// CheckBoxVisibility is stored but not applied: the checked state shows only as a checked
        /// button or menu item. DevExpress draws a check box before or after the caption according
        /// to this value.
        /// </summary>
        public CheckBoxVisibility CheckBoxVisibility { get; set; }
        public BarButtonStyle ButtonStyle { get; set; } = BarButtonStyle.Check;
        public int GroupIndex { get; set; }
        public bool Checked
        {
            get { return isChecked; }
            set { if (isChecked != value) { isChecked = value; UpdateViews(); CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null)); } }
        }
        public bool BindableChecked { get { return Checked; } set { Checked = value; } }
        public event ItemClickEventHandler CheckedChanged;

        /// <summary>A click toggles Checked (raising CheckedChanged), then raises ItemClick.</summary>
        internal override void OnClick(BarItemLink link)
        {
            if (GroupIndex == 0 || !isChecked) Checked = !isChecked;
            if (Checked && GroupIndex != 0 && Manager != null)
                foreach (BarItem other in Manager.Items)
                {
                    var c = other as BarCheckItem;
                    if (c != null && c != this && c.GroupIndex == GroupIndex) c.Checked = false;
                }
            base.OnClick(link);
        }
        internal override void UpdateView(ToolStripItem v)
        {
            base.UpdateView(v);
            var b = v as ToolStripButton; if (b != null) b.Checked = isChecked;
            var m = v as ToolStripMenuItem; if (m != null) m.Checked = isChecked;
        }
    }

    public class BarStaticItem : BarItem
    {
        /// <summary>
        /// TextAlignment is stored but never applied to the label. In DevExpress it aligns the
        /// caption inside the item.
        /// </summary>
        public StringAlignment TextAlignment { get; set; }
        internal override IEnumerable<ToolStripItem> CreateViews(BarItemLink link, bool inMenu, bool large)
        {
            ToolStripItem v = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripLabel();
            v.Click += (s, e) => PerformClick(link);
            Register(v, false);
            return new[] { v };
        }
    }

    /// <summary>An editor in a bar: its view hosts the control that Edit makes; EditValue is kept in step.</summary>
    public class BarEditItem : BarItem
    {
        object editValue;
        bool updating;
        public RepositoryItem Edit { get; set; }
        public int EditWidth { get; set; }
        public event EventHandler EditValueChanged;
        public object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                updating = true;
                try { foreach (var v in views) { var h = v as ToolStripControlHost; if (h != null && Edit != null) Edit.SetEditorValue(h.Control, value); } }
                finally { updating = false; }
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        internal override IEnumerable<ToolStripItem> CreateViews(BarItemLink link, bool inMenu, bool large)
        {
            if (Edit == null) return base.CreateViews(link, inMenu, large);
            Control editor = Edit.CreateEditor();
            Edit.HookKeys(editor);
            int w = EditWidth > 0 ? EditWidth : (Width > 0 ? Width : editor.Width);
            editor.Width = w;
            var host = new ToolStripControlHost(editor) { AutoSize = false, Width = w };
            if (editValue != null) Edit.SetEditorValue(editor, editValue);
            Edit.HookValueChanged(editor, (s, e) =>
            {
                if (updating) return;
                editValue = Edit.GetEditorValue(editor);
                EditValueChanged?.Invoke(this, EventArgs.Empty);
                Edit.RaiseEditValueChanged(editor);
            });
            Register(host, false);
            var items = new List<ToolStripItem>();
            if (!string.IsNullOrEmpty(Caption)) items.Add(new ToolStripLabel(Caption));
            items.Add(host);
            return items;
        }
        internal override void UpdateView(ToolStripItem v)
        {
            v.Enabled = Enabled;
            v.Visible = Visibility != BarItemVisibility.Never;
            v.ToolTipText = Hint ?? Caption;
            if (Alignment == BarItemLinkAlignment.Right) v.Alignment = ToolStripItemAlignment.Right;
        }
    }

    /// <summary>A link to an item inside a bar, menu or group.</summary>
    public class BarItemLink
    {
        bool beginGroup, visible = true;
        internal BarItemLink(BarItem item, IBarLinksOwner owner) { Item = item; Owner = owner; }
        public BarItem Item { get; }
        public object Owner { get; }
        public bool BeginGroup { get { return beginGroup; } set { beginGroup = value; (Owner as IBarLinksOwner)?.LinksChanged(); } }
        public bool Visible { get { return visible; } set { visible = value; (Owner as IBarLinksOwner)?.LinksChanged(); } }
        public string Caption { get { return Item.Caption; } set { Item.Caption = value; } }
    }

    public class BarItemLinkCollection : IEnumerable
    {
        readonly List<BarItemLink> list = new List<BarItemLink>();
        readonly IBarLinksOwner owner;
        internal BarItemLinkCollection(IBarLinksOwner owner) { this.owner = owner; }
        public int Count { get { return list.Count; } }
        public BarItemLink this[int index] { get { return list[index]; } }
        public BarItemLink Add(BarItem item) { return Insert(list.Count, item); }
        public BarItemLink Add(BarItem item, bool beginGroup) { var l = Add(item); l.BeginGroup = beginGroup; return l; }
        /// <summary>
        /// keyTip, dropDownKeyTip and rememberLastCommand have no effect in this stub. DevExpress
        /// assigns keyTip and dropDownKeyTip as the link's key tips, which a ribbon shows when Alt
        /// is pressed.
        /// </summary>
        public BarItemLink Add(BarItem item, bool beginGroup, string keyTip, string dropDownKeyTip, bool rememberLastCommand) { return Add(item, beginGroup); }
        public BarItemLink Insert(int index, BarItem item)
        {
            var link = new BarItemLink(item, owner);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), link);
            item.Links.Add(link);
            if (!item.owners.Contains(owner)) item.owners.Add(owner);
            owner.LinksChanged();
            return link;
        }
        public BarItemLink Insert(BarItemLink before, BarItem item) { return Insert(Math.Max(0, list.IndexOf(before)), item); }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
        public void Remove(BarItemLink link) { if (list.Remove(link)) { link.Item.Links.Remove(link); owner.LinksChanged(); } }
        public void RemoveAt(int index) { Remove(list[index]); }
        public void Clear() { foreach (var l in list) l.Item.Links.Remove(l); list.Clear(); owner.LinksChanged(); }
        public int IndexOf(BarItemLink link) { return list.IndexOf(link); }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }

        /// <summary>The views of the visible links, with separators where a group begins.</summary>
        internal List<ToolStripItem> CreateViews(bool inMenu, bool large)
        {
            var result = new List<ToolStripItem>();
            foreach (var l in list)
            {
                if (!l.Visible) continue;
                if (l.BeginGroup && result.Count > 0) result.Add(new ToolStripSeparator());
                result.AddRange(l.Item.CreateViews(l, inMenu, large));
            }
            return result;
        }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) { Item = item; }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public BarItem Item { get; }
        public bool BeginGroup { get; }
    }

    /// <summary>Adding persist infos adds links.</summary>
    public class LinksInfo : CollectionBase
    {
        readonly BarItemLinkCollection links;
        internal LinksInfo(BarItemLinkCollection links) { this.links = links; }
        public int Add(LinkPersistInfo info) { links.Add(info.Item, info.BeginGroup); return List.Add(info); }
        public void AddRange(LinkPersistInfo[] infos) { foreach (var i in infos) Add(i); }
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
        public bool UseWholeRow { get; set; }
        public bool MultiLine { get; set; }
        public bool DrawDragBorder { get; set; } = true;
    }

    /// <summary>A toolbar, main menu or status bar: a ToolStrip (MenuStrip/StatusStrip) in its dock control.</summary>
    public class Bar : IBarLinksOwner
    {
        ToolStrip strip;
        bool visible = true;
        string text;
        public Bar() { ItemLinks = new BarItemLinkCollection(this); LinksPersistInfo = new LinksInfo(ItemLinks); }
        public Bar(BarManager manager) : this() { manager?.Bars.Add(this); }
        public Bar(BarManager manager, string name) : this(manager) { BarName = name; text = name; }
        public string BarName { get; set; }
        public string Text { get { return text; } set { text = value; if (strip != null) strip.Text = value; } }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; } = BarDockStyle.Top;
        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
        public BarOptions OptionsBar { get; } = new BarOptions();
        public BarItemLinkCollection ItemLinks { get; }
        public LinksInfo LinksPersistInfo { get; }
        public BarManager Manager { get; internal set; }
        public bool Visible { get { return visible; } set { visible = value; if (strip != null) strip.Visible = value; } }
        public bool IsMainMenu { get { return Manager != null && Manager.MainMenu == this; } }
        public bool IsStatusBar { get { return Manager != null && Manager.StatusBar == this; } }
        public Control HostControl { get { return Manager?.Form; } }
        internal ToolStrip Strip { get { return strip; } }

        public void LinksChanged() { if (strip != null && Manager != null && !Manager.Initializing) Fill(); }

        internal ToolStrip Build()
        {
            if (strip == null)
            {
                strip = IsMainMenu ? new MenuStrip() : IsStatusBar ? new StatusStrip() : new ToolStrip();
                strip.Text = text;
                strip.Visible = visible;
                // The grip is always hidden here, and OptionsBar's DrawDragBorder, UseWholeRow and
                // MultiLine have no effect. In DevExpress, DrawDragBorder shows a drag handle,
                // UseWholeRow stretches the bar across its row, and MultiLine wraps links onto
                // more lines.
                strip.GripStyle = ToolStripGripStyle.Hidden;
                // A bar whose dock style is None or Standalone is docked at the top here. In
                // DevExpress, None makes the bar float and Standalone puts it in a standalone dock
                // control.
                strip.Dock = DockStyle == BarDockStyle.Bottom ? System.Windows.Forms.DockStyle.Bottom : DockStyle == BarDockStyle.Left ? System.Windows.Forms.DockStyle.Left : DockStyle == BarDockStyle.Right ? System.Windows.Forms.DockStyle.Right : System.Windows.Forms.DockStyle.Top;
            }
            Fill();
            return strip;
        }

        void Fill()
        {
            strip.SuspendLayout();
            foreach (ToolStripItem old in new ArrayList(strip.Items)) old.Dispose();
            strip.Items.Clear();
            bool menu = IsMainMenu;
            foreach (var v in ItemLinks.CreateViews(false, false))
            {
                if (menu && v is ToolStripButton) { }
                strip.Items.Add(v);
            }
            strip.ResumeLayout();
        }
    }

    public class Bars : IEnumerable
    {
        readonly List<Bar> list = new List<Bar>();
        readonly BarManager manager;
        internal Bars(BarManager manager) { this.manager = manager; }
        public int Count { get { return list.Count; } }
        public Bar this[int index] { get { return list[index]; } }
        public Bar this[string name] { get { return list.Find(b => b.BarName == name); } }
        public void Add(Bar bar) { bar.Manager = manager; list.Add(bar); manager.Rebuild(); }
        public void AddRange(Bar[] bars) { foreach (var b in bars) { b.Manager = manager; list.Add(b); } manager.Rebuild(); }
        public void Remove(Bar bar) { list.Remove(bar); bar.Strip?.Parent?.Controls.Remove(bar.Strip); }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public class BarItems : IEnumerable
    {
        readonly List<BarItem> list = new List<BarItem>();
        readonly BarManager manager;
        internal BarItems(BarManager manager) { this.manager = manager; }
        public int Count { get { return list.Count; } }
        public BarItem this[int index] { get { return list[index]; } }
        public BarItem this[string name] { get { return list.Find(i => i.Name == name); } }
        public void Add(BarItem item) { if (list.Contains(item)) return; item.Manager = manager; if (manager is RibbonBarManager) item.Ribbon = ((RibbonBarManager)manager).Ribbon; list.Add(item); }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
        public bool Contains(BarItem item) { return list.Contains(item); }
        public int IndexOf(BarItem item) { return list.IndexOf(item); }
        public void Remove(BarItem item) { list.Remove(item); }
        public BarItem FindById(int id) { return list.Find(i => i.Id == id); }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }

    public class BarManagerCategoryCollection : CollectionBase
    {
        public BarManagerCategory this[int index] { get { return (BarManagerCategory)List[index]; } }
        public BarManagerCategory this[string name] { get { foreach (BarManagerCategory c in List) if (c != null && c.Name == name) return c; return null; } }
        public int Add(BarManagerCategory c) { return List.Add(c); }
        public BarManagerCategory Add(string name) { var c = new BarManagerCategory(name, Guid.NewGuid()); List.Add(c); return c; }
        public void AddRange(BarManagerCategory[] cats) { foreach (var c in cats) List.Add(c); }
    }

    public class BarDockControls : CollectionBase
    {
        public BarDockControl this[int index] { get { return (BarDockControl)List[index]; } }
        public int Add(BarDockControl c) { return List.Add(c); }
        public void AddRange(BarDockControl[] cs) { foreach (var c in cs) List.Add(c); }
    }

    /// <summary>The strip along one side of the form that holds the bars docked there.</summary>
    public class BarDockControl : Panel
    {
        public BarDockControl() { AutoSize = true; AutoSizeMode = AutoSizeMode.GrowAndShrink; }
        public BarManager Manager { get; set; }
        public BarDockStyle DockStyle
        {
            get
            {
                switch (Dock)
                {
                    case System.Windows.Forms.DockStyle.Top: return BarDockStyle.Top;
                    case System.Windows.Forms.DockStyle.Bottom: return BarDockStyle.Bottom;
                    case System.Windows.Forms.DockStyle.Left: return BarDockStyle.Left;
                    case System.Windows.Forms.DockStyle.Right: return BarDockStyle.Right;
                    default: return BarDockStyle.None;
                }
            }
        }
    }

    /// <summary>Owns the items and bars of a form; builds the bars' strips when initialised.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        int initCount;
        Control form;
        public BarManager() { Bars = new Bars(this); Items = new BarItems(this); }
        public BarManager(IContainer container) : this() { container?.Add(this); }
        public Bars Bars { get; }
        public BarItems Items { get; }
        public BarDockControls DockControls { get; } = new BarDockControls();
        public BarManagerCategoryCollection Categories { get; } = new BarManagerCategoryCollection();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public Control Form { get { return form; } set { form = value; Rebuild(); } }
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public int MaxItemId { get; set; }
        public object Images { get; set; }
        public object LargeImages { get; set; }
        public bool AllowCustomization { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public event ItemClickEventHandler ItemClick;
        internal bool Initializing { get { return initCount > 0; } }
        internal void RaiseItemClick(ItemClickEventArgs e) { ItemClick?.Invoke(this, e); }

        public void BeginInit() { initCount++; }
        public void EndInit() { if (initCount > 0) initCount--; Rebuild(); }
        /// <summary>
        /// DockRow and DockCol are never read, so bars are placed only by dock side. DevExpress
        /// positions each bar at that row and column of its dock side.
        /// </summary>
        internal virtual void Rebuild()
        {
            if (initCount > 0 || form == null) return;
            foreach (Bar bar in Bars)
            {
                ToolStrip strip = bar.Build();
                Control host = null;
                foreach (BarDockControl dc in DockControls) if (dc.DockStyle == bar.DockStyle) { host = dc; break; }
                host = host ?? form;
                if (strip.Parent != host)
                {
                    host.Controls.Add(strip);
                    if (host == form) strip.BringToFront();
                }
                if (bar.IsMainMenu && form is Form && strip is MenuStrip) ((Form)form).MainMenuStrip = (MenuStrip)strip;
            }
        }
    }

    /// <summary>A context menu of item links, shown as a ContextMenuStrip.</summary>
    public class PopupMenu : Component, ISupportInitialize, IBarLinksOwner
    {
        ContextMenuStrip strip;
        public PopupMenu() { ItemLinks = new BarItemLinkCollection(this); LinksPersistInfo = new LinksInfo(ItemLinks); }
        public PopupMenu(IContainer container) : this() { container?.Add(this); }
        public PopupMenu(BarManager manager) : this() { Manager = manager; }
        public BarManager Manager { get; set; }
        public RibbonControl Ribbon { get; set; }
        public string Name { get; set; }
        public BarItemLinkCollection ItemLinks { get; }
        public LinksInfo LinksPersistInfo { get; }
        public bool Visible { get { return strip != null && strip.Visible; } }
        public Control HostControl { get { return (Control)Ribbon ?? Manager?.Form; } }
        public event CancelEventHandler BeforePopup;
        public event EventHandler Popup;
        public event EventHandler CloseUp;
        public void LinksChanged() { }
        public void BeginInit() { }
        public void EndInit() { }

        public void ShowPopup(Point screenPoint)
        {
            var cancel = new CancelEventArgs();
            BeforePopup?.Invoke(this, cancel);
            if (cancel.Cancel) return;
            HidePopup();
            strip = new ContextMenuStrip();
            FillDropDown(strip.Items, false);
            strip.Closed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            Popup?.Invoke(this, EventArgs.Empty);
            strip.Show(screenPoint);
        }
        public void ShowPopup(BarManager manager, Point screenPoint) { if (Manager == null) Manager = manager; ShowPopup(screenPoint); }
        public void HidePopup() { if (strip != null) { strip.Close(); strip = null; } }

        internal void FillDropDown(ToolStripItemCollection items) { FillDropDown(items, true); }
        void FillDropDown(ToolStripItemCollection items, bool raise)
        {
            if (raise)
            {
                var cancel = new CancelEventArgs();
                // When a split button's drop-down is filled, Cancel set by a BeforePopup handler
                // is ignored and the items are shown anyway. In DevExpress, a cancelled
                // BeforePopup keeps the menu from opening.
                BeforePopup?.Invoke(this, cancel);
            }
            foreach (ToolStripItem old in new ArrayList(items)) old.Dispose();
            items.Clear();
            foreach (var v in ItemLinks.CreateViews(true, false)) items.Add(v);
            if (raise) Popup?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A menu item with its own links, shown as a drop-down.</summary>
    public class BarSubItem : BarItem, IBarLinksOwner
    {
        public BarSubItem() { ItemLinks = new BarItemLinkCollection(this); LinksPersistInfo = new LinksInfo(ItemLinks); }
        public BarSubItem(BarManager manager, string caption) : this() { Caption = caption; manager?.Items.Add(this); }
        public BarItemLinkCollection ItemLinks { get; }
        public LinksInfo LinksPersistInfo { get; }
        public event EventHandler Popup;
        public event EventHandler CloseUp;
        public void LinksChanged() { }
        Control IBarLinksOwner.HostControl { get { return HostControl; } }
        internal override IEnumerable<ToolStripItem> CreateViews(BarItemLink link, bool inMenu, bool large)
        {
            ToolStripDropDownItem v = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            v.DropDownItems.Add(new ToolStripMenuItem(" "));
            v.DropDownOpening += (s, e) =>
            {
                foreach (ToolStripItem old in new ArrayList(v.DropDownItems)) old.Dispose();
                v.DropDownItems.Clear();
                Popup?.Invoke(this, EventArgs.Empty);
                foreach (var c in ItemLinks.CreateViews(true, false)) v.DropDownItems.Add(c);
            };
            v.DropDownClosed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            Register(v, large);
            return new[] { v };
        }
    }

    /// <summary>Buttons shown together; each link shows as its own button.</summary>
    public class BarButtonGroup : BarItem, IBarLinksOwner
    {
        public BarButtonGroup() { ItemLinks = new BarItemLinkCollection(this); LinksPersistInfo = new LinksInfo(ItemLinks); }
        public BarItemLinkCollection ItemLinks { get; }
        public LinksInfo LinksPersistInfo { get; }
        public void LinksChanged() { }
        Control IBarLinksOwner.HostControl { get { return HostControl; } }
        internal override IEnumerable<ToolStripItem> CreateViews(BarItemLink link, bool inMenu, bool large)
        {
            return ItemLinks.CreateViews(inMenu, false);
        }
    }

    /// <summary>A gallery in a ribbon or bar: a drop-down of its gallery items.</summary>
    public class RibbonGalleryBarItem : BarItem
    {
        public RibbonGalleryBarItem() { Gallery = new DevExpress.XtraBars.Ribbon.Gallery.InRibbonGallery(this); }
        public RibbonGalleryBarItem(BarManager manager) : this() { manager?.Items.Add(this); }
        public DevExpress.XtraBars.Ribbon.Gallery.InRibbonGallery Gallery { get; }
        public event GalleryItemClickEventHandler GalleryItemClick;
        public event InplaceGalleryEventHandler GalleryInitDropDownGallery;
        internal void RaiseGalleryItemClick(GalleryItemClickEventArgs e) { GalleryItemClick?.Invoke(this, e); }
        /// <summary>
        /// The gallery appears here only as a drop-down menu of captions and images. DevExpress
        /// shows an in-ribbon gallery's items directly in the ribbon.
        /// </summary>
        internal override IEnumerable<ToolStripItem> CreateViews(BarItemLink link, bool inMenu, bool large)
        {
            ToolStripDropDownItem v = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            v.DropDownItems.Add(new ToolStripMenuItem(" "));
            v.DropDownOpening += (s, e) =>
            {
                foreach (ToolStripItem old in new ArrayList(v.DropDownItems)) old.Dispose();
                v.DropDownItems.Clear();
                var popup = new PopupGalleryEdit();
                GalleryInitDropDownGallery?.Invoke(this, new InplaceGalleryEventArgs(popup, Gallery));
                foreach (GalleryItemGroup g in Gallery.Groups)
                {
                    if (!g.Visible) continue;
                    if (v.DropDownItems.Count > 0) v.DropDownItems.Add(new ToolStripSeparator());
                    foreach (GalleryItem gi in g.Items)
                    {
                        if (!gi.Visible) continue;
                        var item = gi;
                        var mi = new ToolStripMenuItem(gi.Caption, gi.Image) { Checked = gi.Checked, Enabled = gi.Enabled, ToolTipText = gi.Hint ?? gi.Description };
                        mi.Click += (s2, e2) => Gallery.ClickItem(item);
                        v.DropDownItems.Add(mi);
                    }
                }
                var extra = popup.GalleryDropDown.ItemLinks.CreateViews(true, false);
                if (extra.Count > 0) { v.DropDownItems.Add(new ToolStripSeparator()); foreach (var x in extra) v.DropDownItems.Add(x); }
            };
            Register(v, large);
            return new[] { v };
        }
    }

}

namespace DevExpress.XtraBars.Helpers
{
    using DevExpress.LookAndFeel;
    using DevExpress.XtraBars.Ribbon;

    /// <summary>Fills a gallery with the registered skin names; a click sets the default look and feel's skin.</summary>
    public static class SkinHelper
    {
        public static void InitSkinGallery(RibbonGalleryBarItem item) { InitSkinGallery(item, false); }
        public static void InitSkinGallery(RibbonGalleryBarItem item, bool useDefaultCustomization) { InitSkinGallery(item, useDefaultCustomization, true); }
        public static void InitSkinGallery(RibbonGalleryBarItem item, bool useDefaultCustomization, bool enableBonusSkins)
        {
            var group = new GalleryItemGroup { Caption = "Skins" };
            foreach (string name in DevExpress.Skins.CommonSkins.GetSkins())
                group.Items.Add(new GalleryItem { Caption = name, Tag = name, Checked = name == UserLookAndFeel.Default.ActiveSkinName });
            item.Gallery.Groups.Clear();
            item.Gallery.Groups.Add(group);
            item.Gallery.ItemCheckMode = DevExpress.XtraBars.Ribbon.Gallery.ItemCheckMode.SingleRadio;
            item.Gallery.ItemClick += (s, e) => UserLookAndFeel.Default.SetSkinStyle((string)e.Item.Tag);
        }
    }
}

namespace DevExpress.XtraBars.ToolbarForm { internal class Ns { } }

namespace DevExpress.XtraBars.Docking
{
    public class DockManager : Component, ISupportInitialize
    {
        public DockManager() { }
        public DockManager(IContainer container) { container?.Add(this); }
        public ContainerControl Form { get; set; }
        public object Images { get; set; }
        /// <summary>Writes the dock layout (the manager holds no dock panels here) to an XML file.</summary>
        public void SaveLayoutToXml(string path) { new System.Xml.Linq.XElement("DockLayout").Save(path); }
        /// <summary>Reads a layout written by SaveLayoutToXml; a missing or malformed file throws.</summary>
        public void RestoreLayoutFromXml(string path)
        {
            // Only the root element's name is checked and no layout is applied. DevExpress
            // restores the dock panels' positions, sizes and states from the file.
            if (System.Xml.Linq.XElement.Load(path).Name != "DockLayout") throw new FormatException(path);
        }
        public TopZIndexControlCollection TopZIndexControls { get; } = new TopZIndexControlCollection();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class TopZIndexControlCollection : CollectionBase
    {
        public int Add(string typeName) { return List.Add(typeName); }
        public void AddRange(string[] typeNames) { foreach (var t in typeNames) List.Add(t); }
    }
}
