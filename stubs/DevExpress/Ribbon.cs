// Stand-in for DevExpress.XtraBars.Ribbon: the ribbon is a tab control of pages whose groups are tool
// strips of the items' links, with an application button that opens the backstage view; the status bar is
// a StatusStrip; galleries are drop-down lists of their items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon.Gallery;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>
    /// Imitates the ribbon with WinForms controls. Changing a page's or group's text or visibility,
    /// or adding or removing pages, groups or quick access links, calls RequestRebuild. That call
    /// rebuilds the header strip and every tab page from scratch, except between BeginInit and
    /// EndInit or while a rebuild is already running. Galleries keep their check state in plain
    /// lists. The backstage view recreates its column of item buttons whenever its items change,
    /// and it opens as a separate window.
    /// </summary>
    public enum RibbonControlStyle { Default, Office2007, Office2010, Office2013, MacOffice, OfficeUniversal, Office2019 }
    public enum RibbonControlColorScheme { Default, Blue, Yellow, Green, Orange, Purple, DarkBlue }
    public enum RibbonPageGroupItemsLayout { Default, OneRow, TwoRows, ThreeRows }

    /// <summary>The manager behind a ribbon: it owns the ribbon's items.</summary>
    public class RibbonBarManager : BarManager
    {
        internal RibbonBarManager(RibbonControl ribbon) { Ribbon = ribbon; }
        public RibbonControl Ribbon { get; }
        internal override void Rebuild() { }
    }

    public class RibbonExpandCollapseItem : BarButtonItem { }

    public class RibbonQuickAccessToolbar : IBarLinksOwner
    {
        readonly RibbonControl ribbon;
        internal RibbonQuickAccessToolbar(RibbonControl ribbon) { this.ribbon = ribbon; ItemLinks = new BarItemLinkCollection(this); }
        public BarItemLinkCollection ItemLinks { get; }
        public bool ShowCustomizeItem { get; set; } = true;
        public void LinksChanged() { ribbon.RequestRebuild(); }
        public Control HostControl { get { return ribbon; } }
    }

    /// <summary>The ribbon: an application button and quick access bar above a tab control of its pages.</summary>
    public class RibbonControl : UserControl, ISupportInitialize
    {
        readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        readonly ToolStrip header = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top };
        int initCount;
        bool rebuilding;
        RibbonPage selectedPage;
        DefaultBoolean showApplicationButton = DefaultBoolean.Default;

        public RibbonControl()
        {
            Manager = new RibbonBarManager(this);
            Pages = new RibbonPageCollection(this);
            Toolbar = new RibbonQuickAccessToolbar(this);
            ExpandCollapseItem = new RibbonExpandCollapseItem();
            Dock = DockStyle.Top;
            Height = 130;
            Controls.Add(tabs);
            Controls.Add(header);
            tabs.SelectedIndexChanged += (s, e) =>
            {
                if (rebuilding) return;
                var page = tabs.SelectedTab?.Tag as RibbonPage;
                if (page != null && page != selectedPage) SelectPage(page);
            };
        }

        public RibbonBarManager Manager { get; }
        public RibbonPageCollection Pages { get; }
        public BarItems Items { get { return Manager.Items; } }
        public BarManagerCategoryCollection Categories { get { return Manager.Categories; } }
        public RepositoryItemCollection RepositoryItems { get { return Manager.RepositoryItems; } }
        public RibbonExpandCollapseItem ExpandCollapseItem { get; }
        public RibbonQuickAccessToolbar Toolbar { get; }
        public object Images { get { return Manager.Images; } set { Manager.Images = value; } }
        public object LargeImages { get { return Manager.LargeImages; } set { Manager.LargeImages = value; } }
        public int MaxItemId { get { return Manager.MaxItemId; } set { Manager.MaxItemId = value; } }
        public RibbonControlStyle RibbonStyle { get; set; }
        public RibbonControlColorScheme ColorScheme { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
        public bool TransparentEditors { get; set; }
        public object ApplicationButtonDropDownControl { get; set; }
        public string ApplicationButtonText { get; set; } = "File";
        public Image ApplicationIcon { get; set; }
        public bool AllowCustomization { get; set; } = true;
        public DefaultBoolean ShowApplicationButton { get { return showApplicationButton; } set { showApplicationButton = value; RequestRebuild(); } }

        public event EventHandler BeforeApplicationButtonContentControlShow;
        public event EventHandler ApplicationButtonClick;
        public event RibbonCustomizationMenuEventHandler ShowCustomizationMenu;
        public event ItemClickEventHandler ItemClick { add { Manager.ItemClick += value; } remove { Manager.ItemClick -= value; } }

        public RibbonPage SelectedPage
        {
            get { return selectedPage; }
            set { if (value != null && value != selectedPage) SelectPage(value); }
        }

        void SelectPage(RibbonPage page)
        {
            selectedPage = page;
            RebuildTabsSelection();
        }
        void RebuildTabsSelection()
        {
            foreach (TabPage tp in tabs.TabPages)
                if (tp.Tag == selectedPage && tabs.SelectedTab != tp) { rebuilding = true; try { tabs.SelectedTab = tp; } finally { rebuilding = false; } }
        }

        public void BeginInit() { initCount++; }
        public void EndInit() { if (initCount > 0) initCount--; RequestRebuild(); }

        internal void RequestRebuild() { if (initCount == 0 && !rebuilding) Rebuild(); }

        /// <summary>The ribbon takes the whole top edge of its form, as it docks before the other controls.</summary>
        protected override void OnParentChanged(EventArgs e) { base.OnParentChanged(e); (edge ?? (edge = new EdgeDock(this))).ParentChanged(); }
        EdgeDock edge;

        /// <summary>Shows the application button, quick access links and the visible pages with their groups.</summary>
        void Rebuild()
        {
            rebuilding = true;
            try
            {
                SuspendLayout();
                foreach (ToolStripItem old in new ArrayList(header.Items)) old.Dispose();
                header.Items.Clear();
                if (showApplicationButton != DefaultBoolean.False)
                {
                    var app = new ToolStripButton(ApplicationButtonText) { Image = ApplicationIcon, Font = new Font(header.Font, FontStyle.Bold) };
                    app.Click += (s, e) => ShowApplicationMenu();
                    header.Items.Add(app);
                    header.Items.Add(new ToolStripSeparator());
                }
                foreach (var v in Toolbar.ItemLinks.CreateViews(false, false)) header.Items.Add(v);
                header.Visible = header.Items.Count > 0;

                var oldPages = new ArrayList(tabs.TabPages);
                tabs.TabPages.Clear();
                foreach (TabPage tp in oldPages) tp.Dispose();
                foreach (RibbonPage page in Pages)
                {
                    if (!page.Visible) continue;
                    var tp = new TabPage(page.Text ?? string.Empty) { Tag = page };
                    var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
                    foreach (RibbonPageGroup group in page.Groups)
                    {
                        if (!group.Visible) continue;
                        flow.Controls.Add(group.BuildView());
                    }
                    tp.Controls.Add(flow);
                    tabs.TabPages.Add(tp);
                }
                if (selectedPage == null || !selectedPage.Visible)
                    foreach (RibbonPage p in Pages) if (p.Visible) { selectedPage = p; break; }
                RebuildTabsSelection();
                ResumeLayout();
            }
            finally { rebuilding = false; }
        }

        /// <summary>The application button: raises its events and shows the backstage view or popup menu.</summary>
        public void ShowApplicationMenu()
        {
            ApplicationButtonClick?.Invoke(this, EventArgs.Empty);
            BeforeApplicationButtonContentControlShow?.Invoke(this, EventArgs.Empty);
            var backstage = ApplicationButtonDropDownControl as BackstageViewControl;
            if (backstage != null) { backstage.ShowBackstage(FindForm()); return; }
            var menu = ApplicationButtonDropDownControl as PopupMenu;
            if (menu != null) menu.ShowPopup(PointToScreen(new Point(0, header.Bottom)));
        }
        public void HideApplicationButtonContentControl() { (ApplicationButtonDropDownControl as BackstageViewControl)?.Close(); }

        internal void RaiseShowCustomizationMenu(RibbonCustomizationMenuEventArgs e) { ShowCustomizationMenu?.Invoke(this, e); }

        public void ForceInitialize() { RequestRebuild(); }
    }

    public class RibbonPage : Component
    {
        string text;
        bool visible = true;
        public RibbonPage() { Groups = new RibbonPageGroupCollection(this); }
        public RibbonPage(string text) : this() { this.text = text; }
        public string Text { get { return text; } set { text = value; Ribbon?.RequestRebuild(); } }
        public string Name { get; set; }
        public object Tag { get; set; }
        public string KeyTip { get; set; }
        public bool Visible { get { return visible; } set { visible = value; Ribbon?.RequestRebuild(); } }
        public RibbonPageGroupCollection Groups { get; }
        public RibbonControl Ribbon { get; internal set; }
    }

    public class RibbonPageCollection : IEnumerable
    {
        readonly List<RibbonPage> list = new List<RibbonPage>();
        readonly RibbonControl ribbon;
        internal RibbonPageCollection(RibbonControl ribbon) { this.ribbon = ribbon; }
        public int Count { get { return list.Count; } }
        public RibbonPage this[int index] { get { return list[index]; } }
        public RibbonPage this[string text] { get { return list.Find(p => p.Text == text || p.Name == text); } }
        public void Add(RibbonPage page) { page.Ribbon = ribbon; foreach (RibbonPageGroup g in page.Groups) g.SetRibbon(ribbon); list.Add(page); ribbon.RequestRebuild(); }
        public void AddRange(RibbonPage[] pages) { foreach (var p in pages) Add(p); }
        public void Insert(int index, RibbonPage page) { Add(page); list.Remove(page); list.Insert(index, page); ribbon.RequestRebuild(); }
        public void Remove(RibbonPage page) { list.Remove(page); ribbon.RequestRebuild(); }
        public bool Contains(RibbonPage page) { return list.Contains(page); }
        public int IndexOf(RibbonPage page) { return list.IndexOf(page); }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }

    public class RibbonPageGroupCollection : IEnumerable
    {
        readonly List<RibbonPageGroup> list = new List<RibbonPageGroup>();
        readonly RibbonPage page;
        internal RibbonPageGroupCollection(RibbonPage page) { this.page = page; }
        public int Count { get { return list.Count; } }
        public RibbonPageGroup this[int index] { get { return list[index]; } }
        public void Add(RibbonPageGroup group) { group.Page = page; group.SetRibbon(page.Ribbon); list.Add(group); page.Ribbon?.RequestRebuild(); }
        public void AddRange(RibbonPageGroup[] groups) { foreach (var g in groups) Add(g); }
        public void Remove(RibbonPageGroup group) { list.Remove(group); page.Ribbon?.RequestRebuild(); }
        public bool Contains(RibbonPageGroup group) { return list.Contains(group); }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }

    /// <summary>A group of item links on a page; shown as a captioned tool strip.</summary>
    public class RibbonPageGroup : Component, IBarLinksOwner
    {
        string text;
        bool visible = true, enabled = true;
        RibbonControl ribbon;
        public RibbonPageGroup() { ItemLinks = new BarItemLinkCollection(this); }
        public RibbonPageGroup(string text) : this() { this.text = text; }
        public string Text { get { return text; } set { text = value; LinksChanged(); } }
        public string Name { get; set; }
        public object Tag { get; set; }
        public bool Visible { get { return visible; } set { visible = value; LinksChanged(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; LinksChanged(); } }
        public bool ShowCaptionButton { get; set; } = true;
        public RibbonPageGroupItemsLayout ItemsLayout { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public BarItemLinkCollection ItemLinks { get; }
        public RibbonPage Page { get; internal set; }
        public RibbonControl Ribbon { get { return ribbon; } }
        public Control HostControl { get { return ribbon; } }
        public void LinksChanged() { ribbon?.RequestRebuild(); }
        internal void SetRibbon(RibbonControl r)
        {
            ribbon = r;
            if (r == null) return;
            foreach (BarItemLink l in ItemLinks) if (l.Item.Ribbon == null) { l.Item.Ribbon = r; r.Items.Add(l.Item); }
        }

        internal Control BuildView()
        {
            if (ribbon != null) foreach (BarItemLink l in ItemLinks) if (!ribbon.Items.Contains(l.Item)) ribbon.Items.Add(l.Item);
            var box = new GroupBox { Text = text ?? string.Empty, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Enabled = enabled, Padding = new Padding(2), Margin = new Padding(2) };
            var strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Fill, LayoutStyle = ToolStripLayoutStyle.Flow, AutoSize = true, CanOverflow = false, BackColor = Color.Transparent };
            foreach (var v in ItemLinks.CreateViews(false, ItemsLayout == RibbonPageGroupItemsLayout.Default)) strip.Items.Add(v);
            box.Controls.Add(strip);
            return box;
        }
    }

    /// <summary>The ribbon's status bar: a StatusStrip of its item links.</summary>
    public class RibbonStatusBar : StatusStrip, IBarLinksOwner
    {
        RibbonControl ribbon;
        public RibbonStatusBar() { ItemLinks = new BarItemLinkCollection(this); Dock = DockStyle.Bottom; SizingGrip = false; }
        public RibbonControl Ribbon { get { return ribbon; } set { ribbon = value; LinksChanged(); } }
        public BarItemLinkCollection ItemLinks { get; }
        /// <summary>The status bar takes the whole bottom edge of its form.</summary>
        protected override void OnParentChanged(EventArgs e) { base.OnParentChanged(e); (edge ?? (edge = new EdgeDock(this))).ParentChanged(); }
        EdgeDock edge;
        public Control HostControl { get { return (Control)ribbon ?? this; } }
        public void LinksChanged()
        {
            foreach (ToolStripItem old in new ArrayList(Items)) old.Dispose();
            Items.Clear();
            foreach (BarItemLink l in ItemLinks) if (ribbon != null && !ribbon.Items.Contains(l.Item)) ribbon.Items.Add(l.Item);
            foreach (var v in ItemLinks.CreateViews(false, false)) Items.Add(v);
        }
    }

    /// <summary>Keeps a control at the back of its parent's z-order, so that it docks first (the whole edge).</summary>
    internal sealed class EdgeDock
    {
        readonly Control control;
        Control parent;
        internal EdgeDock(Control control) { this.control = control; }
        internal void ParentChanged()
        {
            if (parent != null) parent.ControlAdded -= OnControlAdded;
            parent = control.Parent;
            if (parent == null) return;
            parent.ControlAdded += OnControlAdded;
            control.SendToBack();
        }
        void OnControlAdded(object sender, ControlEventArgs e) { if (e.Control != control && control.Parent == parent) control.SendToBack(); }
    }

    /// <summary>A form with a ribbon; its command keys reach the bar items' shortcuts.</summary>
    public class RibbonForm : XtraForm
    {
        public RibbonControl Ribbon { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
    }

    // ---- customization menu ----
    public class RibbonCustomizationPopupMenu : PopupMenu
    {
        public void InitializeMenu() { }
        public void RemoveLink(BarItemLink link) { ItemLinks.Remove(link); }
    }
    public class RibbonCustomizationMenuEventArgs : EventArgs
    {
        public RibbonCustomizationMenuEventArgs(RibbonCustomizationPopupMenu menu, BarItemLink link) { CustomizationMenu = menu; Link = link; }
        public RibbonCustomizationPopupMenu CustomizationMenu { get; }
        public BarItemLink Link { get; }
    }
    public delegate void RibbonCustomizationMenuEventHandler(object sender, RibbonCustomizationMenuEventArgs e);

    // ---- galleries ----
    public class GalleryItem
    {
        public GalleryItem() { }
        public GalleryItem(Image image, string caption, string description) { Image = image; Caption = caption; Description = description; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public string Hint { get; set; }
        public Image Image { get; set; }
        public int ImageIndex { get; set; } = -1;
        public object Tag { get; set; }
        public bool Checked { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public SuperToolTip SuperTip { get; set; }
        public GalleryItemGroup GalleryGroup { get; internal set; }
    }

    public class GalleryItemCollection : IEnumerable
    {
        readonly List<GalleryItem> list = new List<GalleryItem>();
        readonly GalleryItemGroup group;
        internal GalleryItemCollection(GalleryItemGroup group) { this.group = group; }
        public int Count { get { return list.Count; } }
        public GalleryItem this[int index] { get { return list[index]; } }
        public void Add(GalleryItem item) { item.GalleryGroup = group; list.Add(item); }
        public void AddRange(GalleryItem[] items) { foreach (var i in items) Add(i); }
        public void Remove(GalleryItem item) { list.Remove(item); }
        public void Clear() { list.Clear(); }
        public int IndexOf(GalleryItem item) { return list.IndexOf(item); }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }

    public class GalleryItemGroup
    {
        public GalleryItemGroup() { Items = new GalleryItemCollection(this); }
        public string Caption { get; set; }
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        public GalleryItemCollection Items { get; }
    }

    public class GalleryItemGroupCollection : IEnumerable
    {
        readonly List<GalleryItemGroup> list = new List<GalleryItemGroup>();
        public int Count { get { return list.Count; } }
        public GalleryItemGroup this[int index] { get { return list[index]; } }
        public void Add(GalleryItemGroup group) { list.Add(group); }
        public void AddRange(GalleryItemGroup[] groups) { list.AddRange(groups); }
        public void Clear() { list.Clear(); }
        public void Remove(GalleryItemGroup group) { list.Remove(group); }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }

    public class GalleryItemClickEventArgs : EventArgs
    {
        public GalleryItemClickEventArgs(BaseGallery gallery, GalleryItem item) { Gallery = gallery; Item = item; }
        public BaseGallery Gallery { get; }
        public GalleryItem Item { get; }
    }
    public delegate void GalleryItemClickEventHandler(object sender, GalleryItemClickEventArgs e);

    public class GalleryDropDown : PopupMenu { }

    public class PopupGalleryEdit
    {
        public GalleryDropDown GalleryDropDown { get; } = new GalleryDropDown();
        public bool SynchWithInRibbonGallery { get; set; }
    }

    public class InplaceGalleryEventArgs : EventArgs
    {
        public InplaceGalleryEventArgs(PopupGalleryEdit popupGallery, InRibbonGallery gallery) { PopupGallery = popupGallery; Gallery = gallery; }
        public PopupGalleryEdit PopupGallery { get; }
        public InRibbonGallery Gallery { get; }
    }
    public delegate void InplaceGalleryEventHandler(object sender, InplaceGalleryEventArgs e);

    public class BaseGalleryAppearances
    {
        public StateAppearances ItemCaptionAppearance { get; } = new StateAppearances();
    }

    /// <summary>Groups of items, one of which may be checked; a click raises ItemClick.</summary>
    public class BaseGallery
    {
        public GalleryItemGroupCollection Groups { get; } = new GalleryItemGroupCollection();
        public bool ShowItemText { get; set; }
        public int RowCount { get; set; }
        public int ColumnCount { get; set; }
        public Size ImageSize { get; set; }
        public ItemCheckMode ItemCheckMode { get; set; }
        public BaseGalleryAppearances Appearance { get; } = new BaseGalleryAppearances();
        public event GalleryItemClickEventHandler ItemClick;
        public event GalleryItemClickEventHandler ItemCheckedChanged;
        public List<GalleryItem> GetCheckedItems()
        {
            var r = new List<GalleryItem>();
            foreach (GalleryItemGroup g in Groups) foreach (GalleryItem i in g.Items) if (i.Checked) r.Add(i);
            return r;
        }
        public List<GalleryItem> GetAllItems()
        {
            var r = new List<GalleryItem>();
            foreach (GalleryItemGroup g in Groups) foreach (GalleryItem i in g.Items) r.Add(i);
            return r;
        }
        public void SetItemCheck(GalleryItem item, bool check)
        {
            if (check && (ItemCheckMode == ItemCheckMode.SingleRadio || ItemCheckMode == ItemCheckMode.SingleCheck))
                foreach (var i in GetAllItems()) if (i != item) i.Checked = false;
            item.Checked = check;
            ItemCheckedChanged?.Invoke(this, new GalleryItemClickEventArgs(this, item));
        }
        internal virtual void ClickItem(GalleryItem item)
        {
            if (ItemCheckMode == ItemCheckMode.SingleRadio) SetItemCheck(item, true);
            else if (ItemCheckMode != ItemCheckMode.None) SetItemCheck(item, !item.Checked);
            var e = new GalleryItemClickEventArgs(this, item);
            ItemClick?.Invoke(this, e);
        }
    }

    // ---- backstage view ----
    public delegate void BackstageViewItemEventHandler(object sender, BackstageViewItemEventArgs e);

    public class BackstageViewItemBase : Component
    {
        string caption;
        bool visible = true, enabled = true;
        public string Caption { get { return caption; } set { caption = value; Owner?.RefreshItems(); } }
        public string Name { get; set; }
        public object Tag { get; set; }
        public bool Visible { get { return visible; } set { visible = value; Owner?.RefreshItems(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Owner?.RefreshItems(); } }
        public Image Glyph { get; set; }
        public int ImageIndex { get; set; } = -1;
        public SuperToolTip SuperTip { get; set; }
        public BackstageViewControl Owner { get; internal set; }
        public event BackstageViewItemEventHandler ItemClick;
        internal void RaiseItemClick() { ItemClick?.Invoke(this, new BackstageViewItemEventArgs(this)); }
    }
    public class BackstageViewItem : BackstageViewItemBase { }
    public class BackstageViewButtonItem : BackstageViewItem { }

    public class BackstageViewTabItem : BackstageViewItem
    {
        bool selected;
        public BackstageViewClientControl ContentControl { get; set; }
        public bool Selected
        {
            get { return selected; }
            set { if (selected == value) return; selected = value; SelectedChanged?.Invoke(this, new BackstageViewItemEventArgs(this)); if (value) Owner?.SelectTab(this); }
        }
        public event BackstageViewItemEventHandler SelectedChanged;
    }

    public class BackstageViewClientControl : XtraUserControl
    {
        public Color GetBackgroundColor() { return BackColor; }
    }

    public class BackstageViewItemCollection : IEnumerable
    {
        readonly List<BackstageViewItemBase> list = new List<BackstageViewItemBase>();
        readonly BackstageViewControl owner;
        internal BackstageViewItemCollection(BackstageViewControl owner) { this.owner = owner; }
        public int Count { get { return list.Count; } }
        public BackstageViewItemBase this[int index] { get { return list[index]; } }
        public void Add(BackstageViewItemBase item) { item.Owner = owner; list.Add(item); owner.RefreshItems(); }
        public void AddRange(BackstageViewItemBase[] items) { foreach (var i in items) Add(i); }
        public void Insert(int index, BackstageViewItemBase item) { item.Owner = owner; list.Insert(index, item); owner.RefreshItems(); }
        public void Remove(BackstageViewItemBase item) { list.Remove(item); owner.RefreshItems(); }
        public int IndexOf(BackstageViewItemBase item) { return list.IndexOf(item); }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }

    /// <summary>The backstage view: item buttons on the left, the selected tab's content on the right; shown over the form.</summary>
    public class BackstageViewControl : UserControl
    {
        readonly FlowLayoutPanel menu = new FlowLayoutPanel { Dock = DockStyle.Left, Width = 170, FlowDirection = FlowDirection.TopDown, WrapContents = false, BackColor = SystemColors.ControlDark };
        Form host;
        public BackstageViewControl()
        {
            Items = new BackstageViewItemCollection(this);
            Visible = false;
            Controls.Add(menu);
            // Client controls stay children of the view (their content reads Parent.Parent as the view).
            ControlAdded += (s, e) => { if (e.Control is BackstageViewClientControl) { e.Control.Dock = DockStyle.Fill; e.Control.Visible = false; e.Control.BringToFront(); } };
        }
        public BackstageViewItemCollection Items { get; }
        public object Images { get; set; }
        public RibbonControl Ribbon { get; set; }
        public RibbonControlColorScheme ColorScheme { get; set; }
        public bool ShowImage { get; set; } = true;
        public int SelectedTabIndex
        {
            get { int i = 0; foreach (var t in Tabs()) { if (t.Selected) return i; i++; } return -1; }
            set { var tabs = Tabs(); if (value >= 0 && value < tabs.Count) tabs[value].Selected = true; }
        }
        public BackstageViewTabItem SelectedTab { get { return Tabs().Find(t => t.Selected); } set { if (value != null) value.Selected = true; } }
        public event BackstageViewItemEventHandler ItemClick;
        public event EventHandler Shown;
        public event EventHandler Hidden;
        public event EventHandler SelectedTabChanged;

        List<BackstageViewTabItem> Tabs()
        {
            var r = new List<BackstageViewTabItem>();
            foreach (BackstageViewItemBase i in Items) if (i is BackstageViewTabItem) r.Add((BackstageViewTabItem)i);
            return r;
        }

        internal void SelectTab(BackstageViewTabItem tab)
        {
            foreach (var t in Tabs()) if (t != tab && t.Selected) t.Selected = false;
            foreach (Control c in Controls) if (c is BackstageViewClientControl) c.Visible = c == tab.ContentControl;
            if (tab.ContentControl != null && tab.ContentControl.Parent != this) Controls.Add(tab.ContentControl);
            if (tab.ContentControl != null) { tab.ContentControl.Visible = true; tab.ContentControl.BringToFront(); }
            SelectedTabChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void RefreshItems()
        {
            menu.Controls.Clear();
            foreach (BackstageViewItemBase item in Items)
            {
                if (!item.Visible) continue;
                var it = item;
                var b = new Button { Text = item.Caption ?? string.Empty, Width = menu.Width - 8, Height = 32, FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleLeft, Enabled = item.Enabled, Image = ShowImage ? ItemImage(item) : null, ImageAlign = ContentAlignment.MiddleLeft, TextImageRelation = TextImageRelation.ImageBeforeText };
                b.Click += (s, e) => OnItemClick(it);
                menu.Controls.Add(b);
            }
        }

        Image ItemImage(BackstageViewItemBase item)
        {
            if (item.Glyph != null) return item.Glyph;
            ImageList list = ImageCollection.ToImageList(Images);
            return list != null && item.ImageIndex >= 0 && item.ImageIndex < list.Images.Count ? list.Images[item.ImageIndex] : null;
        }

        void OnItemClick(BackstageViewItemBase item)
        {
            var tab = item as BackstageViewTabItem;
            if (tab != null) { tab.Selected = true; item.RaiseItemClick(); ItemClick?.Invoke(this, new BackstageViewItemEventArgs(item)); return; }
            Close();
            item.RaiseItemClick();
            ItemClick?.Invoke(this, new BackstageViewItemEventArgs(item));
        }

        /// <summary>Shows the view in a window over the owner form until an item is clicked or it is closed.</summary>
        public void ShowBackstage(Form owner)
        {
            if (host != null) return;
            RefreshItems();
            host = new Form { Text = owner?.Text ?? string.Empty, StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false, KeyPreview = true };
            if (owner != null) host.Size = owner.Size; else host.Size = new Size(800, 600);
            var oldParent = Parent;
            Parent?.Controls.Remove(this);
            Dock = DockStyle.Fill;
            Visible = true;
            host.Controls.Add(this);
            host.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
            var tabs = Tabs();
            if (SelectedTab == null && tabs.Count > 0) tabs[0].Selected = true; else if (SelectedTab != null) SelectTab(SelectedTab);
            Shown?.Invoke(this, EventArgs.Empty);
            // ShowDialog makes this call block until the window closes, because the view is shown
            // as a modal dialog; in DevExpress the backstage view opens inside the ribbon form
            // itself, not in a separate modal window.
            try { host.ShowDialog(owner); }
            finally
            {
                host.Controls.Remove(this);
                Visible = false;
                oldParent?.Controls.Add(this);
                host.Dispose();
                host = null;
                Hidden?.Invoke(this, EventArgs.Empty);
            }
        }
        public void Close() { if (host != null) host.Close(); }
    }
}

namespace DevExpress.XtraBars
{
    using DevExpress.XtraBars.Ribbon;

    /// <summary>The item of a backstage view event (in this namespace, where the window's handlers see it).</summary>
    public class BackstageViewItemEventArgs : EventArgs
    {
        public BackstageViewItemEventArgs(BackstageViewItemBase item) { Item = item; }
        public BackstageViewItemBase Item { get; }
    }
}

namespace DevExpress.XtraBars.Ribbon.Gallery
{
    public enum ItemCheckMode { None, SingleCheck, SingleRadio, Multiple }

    /// <summary>The gallery of a ribbon gallery item; a click also raises the bar item's GalleryItemClick.</summary>
    public class InRibbonGallery : BaseGallery
    {
        readonly RibbonGalleryBarItem owner;
        internal InRibbonGallery(RibbonGalleryBarItem owner) { this.owner = owner; }
        internal override void ClickItem(GalleryItem item)
        {
            base.ClickItem(item);
            owner?.RaiseGalleryItemClick(new GalleryItemClickEventArgs(this, item));
        }
    }
}

namespace DevExpress.XtraBars.Ribbon.BackstageView { internal class Ns { } }
namespace DevExpress.XtraBars.Ribbon.Drawing
{
    /// <summary>Backstage images are not drawn; the view shows its items and content only.</summary>
    public static class BackstageViewPainter
    {
        public static void DrawBackstageViewImage(PaintEventArgs e, Control control, BackstageViewControl view) { }
    }
}
