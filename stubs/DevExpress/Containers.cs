// Stand-in for DevExpress.XtraTab, .XtraNavBar, .XtraLayout, .XtraVerticalGrid and .XtraRichEdit: tabs over a
// TabControl (hidden pages are taken out of it; changing the page raises SelectedPageChanging, which may
// cancel, then SelectedPageChanged), a nav bar of stacked groups that host controls, a layout control whose
// items show or hide their controls, a property grid and a rich text box.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public class TabPageChangingEventArgs : CancelEventArgs
    {
        public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }
    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class XtraTabPage : TabPage
    {
        bool pageVisible = true;
        public XtraTabPage() { UseVisualStyleBackColor = true; }
        internal XtraTabControl Owner { get; set; }
        public bool PageVisible { get { return pageVisible; } set { if (pageVisible != value) { pageVisible = value; Owner?.SyncPages(); } } }
        public bool PageEnabled { get { return Enabled; } set { Enabled = value; } }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public Image Image { get; set; }
        public string Tooltip { get; set; }
        public bool ShowCloseButton { get; set; }
    }

    public class XtraTabPageCollection : IEnumerable
    {
        readonly List<XtraTabPage> list = new List<XtraTabPage>();
        readonly XtraTabControl owner;
        internal XtraTabPageCollection(XtraTabControl owner) { this.owner = owner; }
        public int Count { get { return list.Count; } }
        public XtraTabPage this[int index] { get { return list[index]; } }
        public XtraTabPage Add(string text) { var p = new XtraTabPage { Text = text }; Add(p); return p; }
        public void Add(XtraTabPage page) { page.Owner = owner; list.Add(page); owner.SyncPages(); }
        public void AddRange(XtraTabPage[] pages) { foreach (var p in pages) { p.Owner = owner; list.Add(p); } owner.SyncPages(); }
        public void Insert(int index, XtraTabPage page) { page.Owner = owner; list.Insert(index, page); owner.SyncPages(); }
        public void Remove(XtraTabPage page) { list.Remove(page); page.Owner = null; owner.SyncPages(); }
        public bool Contains(XtraTabPage page) { return list.Contains(page); }
        public int IndexOf(XtraTabPage page) { return list.IndexOf(page); }
        public void Clear() { list.Clear(); owner.SyncPages(); }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
        internal List<XtraTabPage> List { get { return list; } }
    }

    /// <summary>The tab control: its logical pages; the visible ones are the TabControl's pages.</summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        bool syncing;
        XtraTabPage current, pending;
        public XtraTabControl() { TabPages = new XtraTabPageCollection(this); }
        public new XtraTabPageCollection TabPages { get; }
        /// <summary>
        /// ShowTabHeader is stored here but never read, so the tab headers always stay visible; in
        /// DevExpress, setting it to False hides the headers.
        /// </summary>
        public DefaultBoolean ShowTabHeader { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public event TabPageChangingEventHandler SelectedPageChanging;
        public event TabPageChangedEventHandler SelectedPageChanged;
        /// <summary>
        /// This stub never raises CloseButtonClick, while DevExpress raises it when a page's close
        /// button is clicked.
        /// </summary>
        public event EventHandler CloseButtonClick;
        public void BeginInit() { }
        public void EndInit() { SyncPages(); }

        public XtraTabPage SelectedTabPage
        {
            get { return current ?? base.SelectedTab as XtraTabPage; }
            set
            {
                if (value == null) return;
                if (base.TabPages.Contains(value)) { pending = null; base.SelectedTab = value; }
                else pending = value;
            }
        }
        public int SelectedTabPageIndex
        {
            get { return SelectedTabPage == null ? -1 : TabPages.IndexOf(SelectedTabPage); }
            set { if (value >= 0 && value < TabPages.Count) SelectedTabPage = TabPages[value]; }
        }

        internal void SyncPages()
        {
            syncing = true;
            try
            {
                var sel = base.SelectedTab;
                var wanted = TabPages.List.FindAll(p => p.PageVisible);
                for (int i = base.TabPages.Count - 1; i >= 0; i--)
                    if (!wanted.Contains(base.TabPages[i] as XtraTabPage)) base.TabPages.RemoveAt(i);
                for (int i = 0; i < wanted.Count; i++)
                {
                    int at = base.TabPages.IndexOf(wanted[i]);
                    if (at == i) continue;
                    if (at >= 0) base.TabPages.RemoveAt(at);
                    base.TabPages.Insert(i, wanted[i]);
                }
                if (pending != null && base.TabPages.Contains(pending)) { sel = pending; pending = null; }
                if (sel != null && base.TabPages.Contains(sel)) base.SelectedTab = sel;
            }
            finally { syncing = false; }
            var now = base.SelectedTab as XtraTabPage;
            if (now != current) { var prev = current; current = now; if (now != null) SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prev, now)); }
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            if (syncing || e.Cancel) return;
            var page = e.TabPage as XtraTabPage;
            var args = new TabPageChangingEventArgs(current, page);
            SelectedPageChanging?.Invoke(this, args);
            e.Cancel = args.Cancel;
        }
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (syncing) return;
            var now = base.SelectedTab as XtraTabPage;
            if (now == current) return;
            var prev = current; current = now;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prev, now));
        }
    }
}

namespace DevExpress.XtraNavBar
{
    public enum NavBarGroupStyle { Default, SmallIconsText, LargeIconsText, SmallIconsList, LargeIconsList, ControlContainer }
    public enum NavBarDragDrop { Default = 0, None = 1, AllowDrag = 2, AllowDrop = 4, AllowOuterDrop = 8 }

    public class NavBarGroupEventArgs : EventArgs
    {
        public NavBarGroupEventArgs(NavBarGroup group) { Group = group; }
        public NavBarGroup Group { get; }
    }
    public delegate void NavBarGroupEventHandler(object sender, NavBarGroupEventArgs e);
    public class NavBarGroupCancelEventArgs : NavBarGroupEventArgs
    {
        public NavBarGroupCancelEventArgs(NavBarGroup group) : base(group) { }
        public bool Cancel { get; set; }
    }
    public delegate void NavBarGroupCancelEventHandler(object sender, NavBarGroupCancelEventArgs e);

    /// <summary>The client area of a control-container group: it hosts the group's controls.</summary>
    public class NavBarGroupControlContainer : Panel
    {
        public AppearanceObject Appearance { get; }
        public NavBarGroupControlContainer()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed = () => Appearance.ApplyTo(this);
        }
        public NavBarControl OwnerBar { get; internal set; }
    }

    public class NavBarGroup : Component
    {
        string caption;
        bool expanded, visible = true;
        NavBarGroupControlContainer container;
        public NavBarGroup() { }
        public NavBarGroup(string caption) { this.caption = caption; }
        public string Caption { get { return caption; } set { caption = value; NavBar?.Relayout(); } }
        public string Name { get; set; }
        public object Tag { get; set; }
        public string Hint { get; set; }
        public Image SmallImage { get; set; }
        public Image LargeImage { get; set; }
        public NavBarGroupStyle GroupStyle { get; set; }
        public int GroupClientHeight { get; set; } = 100;
        public bool NavigationPaneVisible { get; set; } = true;
        public NavBarDragDrop DragDropFlags { get; set; }
        public NavBarGroupControlContainer ControlContainer
        {
            get { return container; }
            set { container = value; NavBar?.Relayout(); }
        }
        public bool Expanded
        {
            get { return expanded; }
            set { if (expanded == value) return; if (NavBar != null) NavBar.SetExpanded(this, value); else expanded = value; }
        }
        internal void SetExpandedCore(bool value) { expanded = value; }
        public bool Visible { get { return visible; } set { visible = value; NavBar?.Relayout(); } }
        public NavBarControl NavBar { get; internal set; }
        public event EventHandler ItemChanged;
        internal void RaiseItemChanged() { ItemChanged?.Invoke(this, EventArgs.Empty); }
    }

    public class NavGroupCollection : IEnumerable
    {
        readonly List<NavBarGroup> list = new List<NavBarGroup>();
        readonly NavBarControl owner;
        internal NavGroupCollection(NavBarControl owner) { this.owner = owner; }
        public int Count { get { return list.Count; } }
        public NavBarGroup this[int index] { get { return list[index]; } }
        public NavBarGroup this[string caption] { get { return list.Find(g => g.Caption == caption || g.Name == caption); } }
        public NavBarGroup Add() { var g = new NavBarGroup(); Add(g); return g; }
        public NavBarGroup Add(NavBarGroup g) { g.NavBar = owner; list.Add(g); owner.Relayout(); return g; }
        public void AddRange(NavBarGroup[] groups) { foreach (var g in groups) { g.NavBar = owner; list.Add(g); } owner.Relayout(); }
        public void Remove(NavBarGroup g) { list.Remove(g); owner.Relayout(); }
        public int IndexOf(NavBarGroup g) { return list.IndexOf(g); }
        public bool Contains(NavBarGroup g) { return list.Contains(g); }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }

    /// <summary>The nav bar: each visible group is a header button above its container (shown while expanded).</summary>
    public class NavBarControl : Panel, ISupportInitialize
    {
        int initCount;
        NavBarGroup active;
        readonly Dictionary<NavBarGroup, Button> headers = new Dictionary<NavBarGroup, Button>();
        public NavBarControl() { Groups = new NavGroupCollection(this); }
        public NavGroupCollection Groups { get; }
        public NavBarGroup ActiveGroup
        {
            get { return active; }
            set { if (value == active) return; active = value; ActiveGroupChanged?.Invoke(this, new NavBarGroupEventArgs(value)); }
        }
        public NavBarDragDrop DragDropFlags { get; set; }
        public bool AllowSelectedLink { get; set; }
        public int StoreDefaultPaintStyleName { get; set; }
        public event NavBarGroupEventHandler ActiveGroupChanged;
        public event NavBarGroupCancelEventHandler GroupExpanding;
        public event NavBarGroupCancelEventHandler GroupCollapsing;
        public event NavBarGroupEventHandler GroupExpanded;
        public event NavBarGroupEventHandler GroupCollapsed;
        public void BeginInit() { initCount++; }
        public void EndInit() { if (initCount > 0) initCount--; Relayout(); }
        public void BeginUpdate() { initCount++; }
        public void EndUpdate() { EndInit(); }

        internal void SetExpanded(NavBarGroup g, bool value)
        {
            var e = new NavBarGroupCancelEventArgs(g);
            (value ? GroupExpanding : GroupCollapsing)?.Invoke(this, e);
            if (e.Cancel) return;
            g.SetExpandedCore(value);
            Relayout();
            (value ? GroupExpanded : GroupCollapsed)?.Invoke(this, new NavBarGroupEventArgs(g));
        }

        internal void Relayout()
        {
            if (initCount > 0) return;
            SuspendLayout();
            foreach (var b in headers.Values) { Controls.Remove(b); b.Dispose(); }
            headers.Clear();
            // Groups down to the last expanded container dock at the top, the rest at the bottom; that
            // container fills the space between. Docking runs from the back of the z-order.
            var groups = new List<NavBarGroup>();
            foreach (NavBarGroup g in Groups) if (g.Visible) groups.Add(g);
            NavBarGroup fill = groups.FindLast(g => g.Expanded && g.ControlContainer != null);
            int fillIndex = fill == null ? groups.Count - 1 : groups.IndexOf(fill);
            var top = new List<Control>();
            var bottom = new List<Control>();
            for (int i = 0; i < groups.Count; i++)
            {
                var g = groups[i];
                var grp = g;
                var header = new Button { Text = g.Caption ?? string.Empty, Height = 26, FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleLeft, Image = g.SmallImage, ImageAlign = ContentAlignment.MiddleLeft, TextImageRelation = TextImageRelation.ImageBeforeText };
                header.Click += (s, e) => { ActiveGroup = grp; grp.Expanded = !grp.Expanded; };
                headers[g] = header;
                Controls.Add(header);
                var list = i <= fillIndex ? top : bottom;
                header.Dock = i <= fillIndex ? DockStyle.Top : DockStyle.Bottom;
                list.Add(header);
                var c = g.ControlContainer;
                if (c == null) continue;
                c.OwnerBar = this;
                c.Visible = g.Expanded;
                if (c.Parent != this) Controls.Add(c);
                if (g == fill) { c.Dock = DockStyle.Fill; continue; }
                c.Dock = header.Dock;
                c.Height = g.GroupClientHeight;
                list.Add(c);
            }
            for (int i = top.Count - 1; i >= 0; i--) top[i].SendToBack();
            foreach (var c in bottom) c.SendToBack();
            fill?.ControlContainer.BringToFront();
            ResumeLayout();
        }

        public DevExpress.XtraNavBar.ViewInfo.NavBarViewInfo GetViewInfo() { return new DevExpress.XtraNavBar.ViewInfo.NavBarViewInfo(this, headers); }
    }
}

namespace DevExpress.XtraNavBar.ViewInfo
{
    public class NavGroupInfoArgs
    {
        internal NavGroupInfoArgs(NavBarGroup group, Rectangle bounds) { Group = group; Bounds = bounds; }
        public NavBarGroup Group { get; }
        public Rectangle Bounds { get; }
    }

    /// <summary>The nav bar's client bounds and each visible group's header bounds.</summary>
    public class NavBarViewInfo
    {
        internal NavBarViewInfo(NavBarControl bar, Dictionary<NavBarGroup, Button> headers)
        {
            Client = bar.ClientRectangle;
            foreach (NavBarGroup g in bar.Groups)
            {
                Button h;
                if (g.Visible && headers.TryGetValue(g, out h)) Groups.Add(new NavGroupInfoArgs(g, h.Bounds));
            }
        }
        public Rectangle Client { get; }
        public List<NavGroupInfoArgs> Groups { get; } = new List<NavGroupInfoArgs>();
        public NavGroupInfoArgs GetGroupInfo(NavBarGroup group) { return Groups.Find(g => g.Group == group); }
    }
}

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }
}

namespace DevExpress.XtraLayout
{
    using DevExpress.XtraLayout.Utils;

    public class BaseLayoutItem : Component
    {
        LayoutVisibility visibility;
        public string Name { get; set; }
        public string Text { get; set; }
        public bool TextVisible { get; set; } = true;
        public LayoutVisibility Visibility { get { return visibility; } set { visibility = value; OnVisibilityChanged(); } }
        protected virtual void OnVisibilityChanged() { }
    }

    /// <summary>An item that holds a control; hiding the item hides the control.</summary>
    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }
        protected override void OnVisibilityChanged()
        {
            if (Control != null) Control.Visible = Visibility == LayoutVisibility.Always || Visibility == LayoutVisibility.OnlyInRuntime;
        }
    }

    /// <summary>
    /// This stub never arranges or positions the controls of the items in Items; DevExpress's
    /// LayoutControl lays them out itself. Only a LayoutControlItem's Visibility has any effect
    /// here.
    /// </summary>
    public class LayoutControl : Panel, ISupportInitialize
    {
        public List<BaseLayoutItem> Items { get; } = new List<BaseLayoutItem>();
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraVerticalGrid
{
    /// <summary>A vertical grid of an object's properties: a PropertyGrid.</summary>
    public class VGridControl : PropertyGrid, ISupportInitialize
    {
        /// <summary>
        /// DataSource here only sets the grid's SelectedObject, so the grid shows the properties of
        /// that one object, while DevExpress's VGridControl binds to a data source and shows its
        /// records.
        /// </summary>
        public object DataSource { get { return SelectedObject; } set { SelectedObject = value; } }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraVerticalGrid.Events { internal class Ns { } }

namespace DevExpress.XtraRichEdit
{
    public class RichEditControl : RichTextBox { }
}
