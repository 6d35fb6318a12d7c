// Stand-in for DevExpress.XtraTreeList (and .Nodes, .Columns, .ViewInfo): a tree of nodes with column values,
// shown by a Windows Forms TreeView that draws the visible columns side by side and edits a cell with the
// column's repository editor. Setting Expanded raises BeforeExpand at once (also inside BeginUpdate);
// setting FocusedNode raises FocusedNodeChanged and AfterFocusNode; Selection[i] is null past its end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList
{
    /// <summary>
    /// Imitates the DevExpress tree list on top of a Windows Forms TreeView, where each
    /// TreeListNode is paired with a hidden view node that the TreeView draws and expands. Node
    /// collections attach and detach these view nodes as nodes are added or removed, and changes to
    /// a node's values or images are pushed back to its view node. A syncing flag keeps the
    /// TreeView's own expand and select callbacks from raising events a second time. Cell layout,
    /// hit testing and editing are all worked out from the view node's bounds and the visible
    /// columns' widths.
    /// </summary>
    public enum LineStyle { None, Percent50, Dark, Solid, Light, Wide, Large }
    public enum HitInfoType { None, Empty, Cell, Button, StateImage, SelectImage, Row, RowIndent, RowIndicator, Column, ColumnEdge, HScrollBar, VScrollBar }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
        public TreeListNode OldNode { get; }
    }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class BeforeExpandEventArgs : NodeEventArgs
    {
        public BeforeExpandEventArgs(TreeListNode node) : base(node) { }
        public bool CanExpand { get; set; } = true;
    }
    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);

    public class CellValueChangedEventArgs : NodeEventArgs
    {
        public CellValueChangedEventArgs(TreeListColumn column, TreeListNode node, object value) : base(node) { Column = column; Value = value; }
        public TreeListColumn Column { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class GetCustomNodeCellEditEventArgs : EventArgs
    {
        public GetCustomNodeCellEditEventArgs(TreeListColumn column, TreeListNode node, RepositoryItem item) { Column = column; Node = node; RepositoryItem = item; }
        public TreeListColumn Column { get; }
        public TreeListNode Node { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }
    public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);

    public class TreeListHitInfo
    {
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
        public HitInfoType HitInfoType { get; internal set; } = HitInfoType.None;
        public Point MousePoint { get; internal set; }
    }

    /// <summary>
    /// Only AutoWidth is read, when cell bounds are laid out. The other flags change nothing here:
    /// no column header, indicator or grid lines are ever drawn. In DevExpress these flags switch
    /// those parts of the view on and off.
    /// </summary>
    public class TreeListOptionsView
    {
        public bool AutoWidth { get; set; } = true;
        public bool ShowColumns { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowButtons { get; set; } = true;
    }
    /// <summary>
    /// ReadOnly is never read, and Editable and ImmediateEditor are checked only when the mouse
    /// button comes up. A direct call to ShowEditor opens an editor even when Editable is false. In
    /// DevExpress, Editable false stops editors from opening, and ReadOnly stops cell values from
    /// being changed.
    /// </summary>
    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ImmediateEditor { get; set; } = true;
        public bool CloseEditorOnLostFocus { get; set; } = true;
        public bool ReadOnly { get; set; }
    }
    /// <summary>
    /// InvertSelection and UseIndicatorForSelection are stored but never read here. In DevExpress
    /// they change how selected rows are drawn and how they can be picked.
    /// </summary>
    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool InvertSelection { get; set; }
        public bool UseIndicatorForSelection { get; set; }
    }
    public class TreeListOptionsMenu
    {
        public bool ShowExpandCollapseItems { get; set; } = true;
    }
    /// <summary>
    /// Only Row.ForeColor is read, when rows are drawn, and only for rows that are not selected.
    /// FocusedNode, FocusedRow and Empty are never used here, while DevExpress paints with them.
    /// </summary>
    public class TreeListAppearanceCollection
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject FocusedNode { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
    }

    /// <summary>The selected nodes; in single selection it is the focused node alone.</summary>
    public class TreeListMultiSelection : IEnumerable
    {
        readonly TreeList owner;
        readonly List<TreeListNode> nodes = new List<TreeListNode>();
        internal TreeListMultiSelection(TreeList owner) { this.owner = owner; }
        public int Count { get { return nodes.Count; } }
        public TreeListNode this[int index] { get { return index >= 0 && index < nodes.Count ? nodes[index] : null; } }
        public void Add(TreeListNode node) { if (node != null && !nodes.Contains(node)) { nodes.Add(node); owner.OnSelectionChanged(); } }
        public void Remove(TreeListNode node) { if (nodes.Remove(node)) owner.OnSelectionChanged(); }
        public void Clear() { if (nodes.Count > 0) { nodes.Clear(); owner.OnSelectionChanged(); } }
        public bool Contains(TreeListNode node) { return nodes.Contains(node); }
        public void Set(TreeListNode node) { nodes.Clear(); if (node != null) nodes.Add(node); owner.OnSelectionChanged(); }
        internal void RemoveQuiet(TreeListNode node) { nodes.Remove(node); }
        public IEnumerator GetEnumerator() { return nodes.ToArray().GetEnumerator(); }
    }

    /// <summary>The tree list: a TreeView whose rows show the visible columns of each node.</summary>
    public class TreeList : TreeView, ISupportInitialize
    {
        internal class ViewNode : TreeNode
        {
            public ViewNode(TreeListNode node) { ListNode = node; }
            public readonly TreeListNode ListNode;
        }
        internal const string DummyKey = "\u0001dummy";

        int nextId;
        int lockCount;
        TreeListNode focusedNode;
        TreeListColumn focusedColumn;
        bool syncing;
        object selectImageList, stateImageList;
        Control editor;
        TreeListNode editNode;
        TreeListColumn editColumn;
        RepositoryItem editItem;

        public TreeList()
        {
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this, null);
            Selection = new TreeListMultiSelection(this);
            ViewInfo = new TreeListViewInfo(this);
            HideSelection = false;
            FullRowSelect = false;
            DrawMode = TreeViewDrawMode.OwnerDrawText;
        }

        public TreeListColumnCollection Columns { get; }
        public new TreeListNodes Nodes { get; }
        public TreeListMultiSelection Selection { get; }
        public TreeListViewInfo ViewInfo { get; }
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        /// <summary>
        /// The getter returns only Percent50 or None, because it comes from ShowLines. Setting
        /// Dark, Solid or any other style reads back as Percent50, unlike DevExpress, which keeps
        /// the style that was set.
        /// </summary>
        public LineStyle TreeLineStyle { get { return ShowLines ? LineStyle.Percent50 : LineStyle.None; } set { ShowLines = value != LineStyle.None; } }
        public bool BestFitVisibleOnly { get; set; }
        /// <summary>
        /// The value is only stored. No nodes are ever built from it here, whereas the DevExpress
        /// tree list creates its nodes from the bound data.
        /// </summary>
        public object DataSource { get; set; }
        public bool IsUpdateLocked { get { return lockCount > 0; } }
        public Control ActiveEditor { get { return editor; } }
        public object EditingValue { get { return editor == null ? null : editItem.GetEditorValue(editor); } }

        public object SelectImageList
        {
            get { return selectImageList; }
            set { selectImageList = value; ImageList = ImageCollection.ToImageList(value); }
        }
        public new object StateImageList
        {
            get { return stateImageList; }
            set { stateImageList = value; try { base.StateImageList = ImageCollection.ToImageList(value); } catch (Exception) { } }
        }

        public new event BeforeExpandEventHandler BeforeExpand;
        public new event NodeEventHandler AfterExpand;
        public new event NodeEventHandler AfterCollapse;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event NodeEventHandler AfterFocusNode;
        public event EventHandler SelectionChanged;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;
        public event CellValueChangedEventHandler CellValueChanged;
        public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;

        /// <summary>
        /// Both calls do nothing in this stub. Anything set between them takes effect at once
        /// rather than being deferred until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
        public new void BeginUpdate() { lockCount++; base.BeginUpdate(); }
        public new void EndUpdate() { if (lockCount > 0) { lockCount--; base.EndUpdate(); } if (lockCount == 0) Invalidate(); }

        // ---- nodes ----
        internal int NewId() { return nextId++; }

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode) { return AppendNode(nodeData, parentNode, null); }
        public TreeListNode AppendNode(object nodeData, int parentNodeId) { return AppendNode(nodeData, parentNodeId < 0 ? null : FindNodeByID(parentNodeId), null); }
        public TreeListNode AppendNode(object nodeData, int parentNodeId, object tag) { return AppendNode(nodeData, parentNodeId < 0 ? null : FindNodeByID(parentNodeId), tag); }
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
        {
            var node = new TreeListNode();
            node.Tag = tag;
            var values = nodeData as object[];
            if (values != null) for (int i = 0; i < values.Length; i++) node.SetValueQuiet(i, values[i]);
            else if (nodeData != null && !(nodeData is DBNull)) node.SetValueQuiet(0, nodeData);
            (parentNode == null ? Nodes : parentNode.Nodes).AddNode(node);
            return node;
        }

        public void DeleteNode(TreeListNode node) { if (node != null) (node.ParentNode == null ? Nodes : node.ParentNode.Nodes).Remove(node); }
        public void ClearNodes() { Nodes.Clear(); }

        public TreeListNode FindNodeByID(int id)
        {
            TreeListNode found = null;
            NodesIterate(Nodes, n => { if (found == null && n.Id == id) found = n; });
            return found;
        }
        internal static void NodesIterate(TreeListNodes nodes, Action<TreeListNode> action)
        {
            foreach (TreeListNode n in nodes) { action(n); NodesIterate(n.Nodes, action); }
        }
        internal IEnumerable<TreeListNode> VisibleNodes()
        {
            var stack = new List<TreeListNode>();
            var result = new List<TreeListNode>();
            AddVisible(Nodes, result);
            return result;
        }
        static void AddVisible(TreeListNodes nodes, List<TreeListNode> result)
        {
            foreach (TreeListNode n in nodes)
            {
                if (!n.Visible) continue;
                result.Add(n);
                if (n.Expanded) AddVisible(n.Nodes, result);
            }
        }

        /// <summary>Makes the view node of a node newly added to a collection.</summary>
        internal void Attach(TreeListNode node, TreeListNode parent, int index)
        {
            node.treeList = this;
            node.id = NewId();
            var vn = new ViewNode(node);
            node.viewNode = vn;
            UpdateViewNode(node);
            TreeNodeCollection target = parent == null ? base.Nodes : parent.viewNode.Nodes;
            if (parent != null) RemoveDummy(parent);
            if (index >= target.Count) target.Add(vn); else target.Insert(index, vn);
            foreach (TreeListNode child in node.Nodes) Attach(child, node, node.Nodes.IndexOf(child));
            SyncDummy(node);
            if (node.expandedFlag && vn.Nodes.Count > 0) { syncing = true; try { vn.Expand(); } finally { syncing = false; } }
        }

        internal void Detach(TreeListNode node)
        {
            if (editNode != null && (editNode == node || editNode.HasAsParent(node))) HideEditor();
            bool focusLost = focusedNode != null && (focusedNode == node || focusedNode.HasAsParent(node));
            NodesIterate(node.Nodes, n => Selection.RemoveQuiet(n));
            Selection.RemoveQuiet(node);
            syncing = true;
            try { node.viewNode?.Remove(); } finally { syncing = false; }
            node.viewNode = null;
            if (focusLost) SetFocusedNodeCore(null, false);
        }

        internal void ClearView(TreeListNode parent)
        {
            syncing = true;
            try
            {
                if (parent == null)
                {
                    if (editor != null) HideEditor();
                    base.Nodes.Clear();
                    if (focusedNode != null) SetFocusedNodeCore(null, false);
                    Selection.Clear();
                }
                else if (parent.viewNode != null)
                {
                    bool focusLost = focusedNode != null && focusedNode.HasAsParent(parent);
                    parent.viewNode.Nodes.Clear();
                    if (focusLost) SetFocusedNodeCore(null, false);
                    SyncDummy(parent);
                }
            }
            finally { syncing = false; }
        }

        internal void SyncDummy(TreeListNode node)
        {
            var vn = node.viewNode;
            if (vn == null) return;
            bool wantDummy = node.hasChildrenFlag && node.Nodes.Count == 0;
            if (wantDummy && vn.Nodes.Count == 0) vn.Nodes.Add(DummyKey, string.Empty);
            else if (!wantDummy) RemoveDummy(node);
        }
        static void RemoveDummy(TreeListNode node)
        {
            var vn = node.viewNode;
            if (vn != null && vn.Nodes.ContainsKey(DummyKey)) vn.Nodes.RemoveByKey(DummyKey);
        }

        internal void UpdateViewNode(TreeListNode node)
        {
            var vn = node.viewNode;
            if (vn == null) return;
            vn.Text = RowText(node);
            vn.ImageIndex = node.SelectImageIndex >= 0 ? node.SelectImageIndex : (ImageList != null ? -1 : -1);
            vn.SelectedImageIndex = node.SelectImageIndex >= 0 ? node.SelectImageIndex : vn.ImageIndex;
            if (node.ImageIndex >= 0) vn.ImageIndex = node.ImageIndex;
            try { vn.StateImageIndex = node.StateImageIndex; } catch (Exception) { }
            vn.Checked = node.Checked;
        }

        /// <summary>The row's text: the visible columns' display texts (used for sizing and plain drawing).</summary>
        internal string RowText(TreeListNode node)
        {
            var cols = Columns.VisibleColumns();
            if (cols.Count == 0) return Convert.ToString(node.GetValue(0));
            var parts = new List<string>();
            foreach (var c in cols) parts.Add(c.GetDisplayText(node.GetValue(c)));
            return string.Join("   ", parts);
        }

        // ---- expanding ----
        internal bool ExpandNode(TreeListNode node)
        {
            var e = new BeforeExpandEventArgs(node);
            BeforeExpand?.Invoke(this, e);
            if (!e.CanExpand) return false;
            node.expandedFlag = true;
            if (node.viewNode != null)
            {
                SyncDummy(node);
                syncing = true;
                try { node.viewNode.Expand(); } finally { syncing = false; }
            }
            AfterExpand?.Invoke(this, new NodeEventArgs(node));
            return true;
        }
        internal bool CollapseNode(TreeListNode node)
        {
            node.expandedFlag = false;
            if (node.viewNode != null) { syncing = true; try { node.viewNode.Collapse(true); } finally { syncing = false; } }
            AfterCollapse?.Invoke(this, new NodeEventArgs(node));
            return true;
        }
        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            base.OnBeforeExpand(e);
            var vn = e.Node as ViewNode;
            if (syncing || vn == null) return;
            var args = new BeforeExpandEventArgs(vn.ListNode);
            BeforeExpand?.Invoke(this, args);
            if (!args.CanExpand) { e.Cancel = true; return; }
            vn.ListNode.expandedFlag = true;
            SyncDummy(vn.ListNode);
        }
        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);
            var vn = e.Node as ViewNode;
            if (!syncing && vn != null) AfterExpand?.Invoke(this, new NodeEventArgs(vn.ListNode));
        }
        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            base.OnBeforeCollapse(e);
            var vn = e.Node as ViewNode;
            if (!syncing && vn != null) vn.ListNode.expandedFlag = false;
        }
        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            var vn = e.Node as ViewNode;
            if (!syncing && vn != null) AfterCollapse?.Invoke(this, new NodeEventArgs(vn.ListNode));
        }
        public new void ExpandAll() { NodesIterate(Nodes, n => { if (n.HasChildren) n.Expanded = true; }); }
        public new void CollapseAll() { NodesIterate(Nodes, n => { if (n.Expanded) n.Expanded = false; }); }
        public void MakeNodeVisible(TreeListNode node) { node?.viewNode?.EnsureVisible(); }

        // ---- focus and selection ----
        public TreeListNode FocusedNode
        {
            get { return focusedNode; }
            set { SetFocusedNodeCore(value, true); }
        }
        public TreeListColumn FocusedColumn
        {
            get { return focusedColumn; }
            set { focusedColumn = value; }
        }

        void SetFocusedNodeCore(TreeListNode node, bool syncView)
        {
            if (node == focusedNode) return;
            if (editor != null) CloseEditor();
            var old = focusedNode;
            focusedNode = node;
            if (syncView)
            {
                syncing = true;
                try { base.SelectedNode = node?.viewNode; } finally { syncing = false; }
            }
            if (!OptionsSelection.MultiSelect || ModifierKeys == Keys.None) Selection.Set(node);
            else if (node != null) Selection.Add(node);
            FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, node));
            if (node != null) AfterFocusNode?.Invoke(this, new NodeEventArgs(node));
            Invalidate();
        }

        internal void OnSelectionChanged() { SelectionChanged?.Invoke(this, EventArgs.Empty); Invalidate(); }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if (syncing) return;
            var vn = e.Node as ViewNode;
            SetFocusedNodeCore(vn?.ListNode, false);
        }

        // ---- hit testing and layout ----
        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            // Hit testing comes only from the TreeView's row hit test. It can therefore give None,
            // Empty, Button, SelectImage, StateImage, RowIndent, Cell or Row, but never Column,
            // ColumnEdge, RowIndicator or a scroll bar, all of which DevExpress reports.
            var info = new TreeListHitInfo { MousePoint = pt };
            if (!ClientRectangle.Contains(pt)) return info;
            TreeViewHitTestInfo hit = HitTest(pt);
            var vn = hit.Node as ViewNode;
            if (vn == null) { info.HitInfoType = HitInfoType.Empty; return info; }
            info.Node = vn.ListNode;
            switch (hit.Location)
            {
                case TreeViewHitTestLocations.PlusMinus: info.HitInfoType = HitInfoType.Button; break;
                case TreeViewHitTestLocations.Image: info.HitInfoType = HitInfoType.SelectImage; break;
                case TreeViewHitTestLocations.StateImage: info.HitInfoType = HitInfoType.StateImage; break;
                case TreeViewHitTestLocations.Indent: info.HitInfoType = HitInfoType.RowIndent; break;
                default:
                    info.Column = ColumnAt(vn.ListNode, pt.X);
                    info.HitInfoType = info.Column != null ? HitInfoType.Cell : HitInfoType.Row;
                    break;
            }
            return info;
        }

        internal TreeListColumn ColumnAt(TreeListNode node, int x)
        {
            foreach (var c in Columns.VisibleColumns())
            {
                Rectangle r = CellBounds(node, c);
                if (x >= r.Left && x < r.Right) return c;
            }
            var cols = Columns.VisibleColumns();
            return cols.Count == 0 ? null : (x >= CellBounds(node, cols[0]).Left ? cols[cols.Count - 1] : null);
        }

        /// <summary>The cell's bounds: the first column starts at the node's text, the others at their offsets.</summary>
        internal Rectangle CellBounds(TreeListNode node, TreeListColumn column)
        {
            var vn = node.viewNode;
            if (vn == null || vn.TreeView == null) return Rectangle.Empty;
            Rectangle nb = vn.Bounds;
            var cols = Columns.VisibleColumns();
            int total = 0;
            foreach (var c in cols) total += c.Width;
            float scale = OptionsView.AutoWidth && total > 0 ? (float)ClientSize.Width / total : 1f;
            int x = 0;
            for (int i = 0; i < cols.Count; i++)
            {
                int w = (int)(cols[i].Width * scale);
                if (cols[i] == column)
                {
                    if (i == 0) { int right = cols.Count == 1 ? Math.Max(ClientSize.Width, nb.Right) : Math.Max(x + w, nb.X + 20); return new Rectangle(nb.X, nb.Y, right - nb.X, nb.Height); }
                    return new Rectangle(Math.Max(x, nb.X), nb.Y, w, nb.Height);
                }
                x += w;
            }
            return Rectangle.Empty;
        }

        internal RepositoryItem GetEditItem(TreeListNode node, TreeListColumn column)
        {
            var e = new GetCustomNodeCellEditEventArgs(column, node, column.ColumnEdit);
            CustomNodeCellEdit?.Invoke(this, e);
            return e.RepositoryItem;
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            var vn = e.Node as ViewNode;
            if (vn == null || e.Bounds.IsEmpty) { e.DrawDefault = vn != null; base.OnDrawNode(e); return; }
            var node = vn.ListNode;
            bool selected = Selection.Contains(node) || node == focusedNode;
            var cols = Columns.VisibleColumns();
            var full = new Rectangle(e.Bounds.X, e.Bounds.Y, Math.Max(ClientSize.Width - e.Bounds.X, e.Bounds.Width), e.Bounds.Height);
            e.Graphics.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Window, full);
            Color fore = selected ? SystemColors.HighlightText : (Appearance.Row.ForeColor.IsEmpty ? ForeColor : Appearance.Row.ForeColor);
            if (cols.Count == 0)
                TextRenderer.DrawText(e.Graphics, vn.Text, Font, e.Bounds, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
            foreach (var c in cols)
            {
                Rectangle r = CellBounds(node, c);
                if (r.IsEmpty) continue;
                var item = GetEditItem(node, c);
                if (item != null && item.HtmlDraw)
                {
                    var vi = item.CreateViewInfo() as ButtonEditViewInfo;
                    if (vi != null) { vi.Calc(e.Graphics, Font, node.GetValue(c), r); vi.StringInfo?.Draw(e.Graphics, Font, fore); continue; }
                }
                string text = item != null ? item.GetDisplayText(node.GetValue(c)) : c.GetDisplayText(node.GetValue(c));
                TextRenderer.DrawText(e.Graphics, text, Font, r, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
        }

        // ---- mouse: focus, selection and editor ----
        protected override void OnMouseDown(MouseEventArgs e)
        {
            var hit = CalcHitInfo(e.Location);
            if (hit.Node != null && hit.HitInfoType != HitInfoType.Button)
            {
                bool wasFocused = hit.Node == focusedNode;
                if (OptionsSelection.MultiSelect && (ModifierKeys & Keys.Control) != 0 && wasFocused)
                {
                    if (Selection.Contains(hit.Node)) Selection.Remove(hit.Node); else Selection.Add(hit.Node);
                }
                else if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                {
                    FocusedNode = hit.Node;
                }
                if (hit.Column != null) FocusedColumn = hit.Column;
            }
            base.OnMouseDown(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left || editor != null) return;
            var hit = CalcHitInfo(e.Location);
            if (hit.HitInfoType == HitInfoType.Cell && hit.Node == focusedNode && OptionsBehavior.Editable && OptionsBehavior.ImmediateEditor)
                ShowEditor();
        }

        // ---- editing ----
        public void ShowEditor()
        {
            if (focusedNode == null || focusedNode.viewNode == null) return;
            var column = focusedColumn ?? (Columns.VisibleColumns().Count > 0 ? Columns.VisibleColumns()[0] : null);
            // Only AllowEdit is checked here. The column's OptionsColumn.ReadOnly and the tree's
            // OptionsBehavior.ReadOnly do not keep the editor from opening or from posting its
            // value.
            if (column == null || !column.OptionsColumn.AllowEdit) return;
            if (editor != null) CloseEditor();
            var cancel = new CancelEventArgs();
            ShowingEditor?.Invoke(this, cancel);
            if (cancel.Cancel || focusedNode == null) return;
            var item = GetEditItem(focusedNode, column) ?? new RepositoryItemTextEdit();
            editItem = item; editNode = focusedNode; editColumn = column;
            editor = item.CreateEditor();
            item.HookKeys(editor);
            item.SetEditorValue(editor, focusedNode.GetValue(column));
            Rectangle r = CellBounds(focusedNode, column);
            editor.Bounds = new Rectangle(r.X, r.Y - 1, Math.Max(r.Width, 60), Math.Max(r.Height + 2, editor.Height));
            editor.KeyDown += EditorKeyDown;
            editor.Leave += EditorLeave;
            Controls.Add(editor);
            editor.Focus();
            ShownEditor?.Invoke(this, EventArgs.Empty);
        }
        void EditorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) { e.Handled = true; CloseEditor(); Focus(); }
            else if (e.KeyCode == Keys.Escape) { e.Handled = true; HideEditor(); Focus(); }
        }
        void EditorLeave(object sender, EventArgs e)
        {
            if (editor != null && OptionsBehavior.CloseEditorOnLostFocus) BeginInvokeSafe(CloseEditor);
        }
        void BeginInvokeSafe(Action a) { if (IsHandleCreated) BeginInvoke(a); else a(); }

        /// <summary>Posts the editor's value to the cell and closes the editor.</summary>
        public void CloseEditor() { PostEditor(); HideEditor(); }
        public void EndCurrentEdit() { CloseEditor(); }
        public bool PostEditor()
        {
            if (editor == null) return false;
            object value = editItem.GetEditorValue(editor);
            object old = editNode.GetValue(editColumn);
            if (!Equals(value, old)) editNode.SetValue(editColumn, value);
            return true;
        }
        /// <summary>Closes the editor without posting its value.</summary>
        public void HideEditor()
        {
            if (editor == null) return;
            var ed = editor;
            editor = null; editNode = null; editColumn = null; editItem = null;
            ed.Leave -= EditorLeave;
            Controls.Remove(ed);
            ed.Dispose();
            HiddenEditor?.Invoke(this, EventArgs.Empty);
        }

        internal void OnCellValueChanged(TreeListNode node, TreeListColumn column, object value)
        {
            UpdateViewNode(node);
            Invalidate();
            if (column != null) CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(column, node, value));
        }

        public void BestFitColumns() { foreach (var c in Columns.VisibleColumns()) c.BestFit(); }
        /// <summary>
        /// The applyAutoWidth argument is ignored, and the call is the same as BestFitColumns().
        /// DevExpress uses this argument to decide whether the auto-width layout is applied
        /// afterwards.
        /// </summary>
        public void BestFitColumns(bool applyAutoWidth) { BestFitColumns(); }

        protected override void OnClientSizeChanged(EventArgs e) { base.OnClientSizeChanged(e); Invalidate(); }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A node: its values by column, its children and its state.</summary>
    public class TreeListNode
    {
        internal TreeList treeList;
        internal TreeList.ViewNode viewNode;
        internal int id = -1;
        internal bool expandedFlag, hasChildrenFlag;
        readonly Dictionary<int, object> values = new Dictionary<int, object>();
        int imageIndex = -1, selectImageIndex = -1, stateImageIndex = -1;
        bool isChecked, visible = true;

        public TreeListNode() { Nodes = new TreeListNodes(null, this); }

        public int Id { get { return id; } }
        public TreeList TreeList { get { return treeList; } }
        public TreeListNodes Nodes { get; }
        public TreeListNode ParentNode { get; internal set; }
        internal TreeListNodes Owner { get; set; }
        public object Tag { get; set; }
        public int Level { get { return ParentNode == null ? 0 : ParentNode.Level + 1; } }
        public int Index { get { return Owner == null ? -1 : Owner.IndexOf(this); } }
        public TreeListNode NextNode { get { int i = Index; return i >= 0 && i + 1 < Owner.Count ? Owner[i + 1] : null; } }
        public TreeListNode PrevNode { get { int i = Index; return i > 0 ? Owner[i - 1] : null; } }
        public TreeListNode FirstNode { get { return Nodes.FirstNode; } }
        public TreeListNode LastNode { get { return Nodes.LastNode; } }
        public TreeListNode RootNode { get { return ParentNode == null ? this : ParentNode.RootNode; } }
        public bool HasChildren
        {
            get { return hasChildrenFlag || Nodes.Count > 0; }
            set { hasChildrenFlag = value; treeList?.SyncDummy(this); }
        }
        /// <summary>Setting true raises the tree list's BeforeExpand at once (it may load the children).</summary>
        public bool Expanded
        {
            get { return expandedFlag; }
            set
            {
                if (treeList == null) { expandedFlag = value; return; }
                if (value) treeList.ExpandNode(this); else if (expandedFlag) treeList.CollapseNode(this);
            }
        }
        public bool Selected
        {
            get { return treeList != null && treeList.Selection.Contains(this); }
            set { if (treeList == null) return; if (value) treeList.Selection.Add(this); else treeList.Selection.Remove(this); }
        }
        public bool Focused { get { return treeList != null && treeList.FocusedNode == this; } }
        /// <summary>
        /// The setter only stores the flag, so the TreeView keeps showing the row. Only
        /// VisibleNodes, and through it RowsInfo.Rows, skips a hidden node. In DevExpress, setting
        /// Visible to false hides the row.
        /// </summary>
        public bool Visible { get { return visible; } set { visible = value; } }
        public bool Checked { get { return isChecked; } set { isChecked = value; if (viewNode != null) viewNode.Checked = value; } }
        public CheckState CheckState { get { return isChecked ? CheckState.Checked : CheckState.Unchecked; } set { Checked = value == CheckState.Checked; } }
        public int ImageIndex { get { return imageIndex; } set { imageIndex = value; treeList?.UpdateViewNode(this); } }
        public int SelectImageIndex { get { return selectImageIndex; } set { selectImageIndex = value; treeList?.UpdateViewNode(this); } }
        public int StateImageIndex { get { return stateImageIndex; } set { stateImageIndex = value; treeList?.UpdateViewNode(this); } }

        int ColumnIndex(object column)
        {
            var c = column as TreeListColumn;
            if (c != null) return c.AbsoluteIndex;
            var s = column as string;
            if (s != null) { var col = treeList?.Columns[s]; return col == null ? -1 : col.AbsoluteIndex; }
            return column == null ? -1 : Convert.ToInt32(column);
        }
        TreeListColumn ColumnOf(int index) { return treeList != null && index >= 0 && index < treeList.Columns.Count ? treeList.Columns[index] : null; }

        public object GetValue(object column)
        {
            object v;
            return values.TryGetValue(ColumnIndex(column), out v) ? v : null;
        }
        public string GetDisplayText(object column)
        {
            int i = ColumnIndex(column);
            var c = ColumnOf(i);
            object v = GetValue(i);
            return c != null ? c.GetDisplayText(v) : Convert.ToString(v);
        }
        public void SetValue(object column, object value)
        {
            int i = ColumnIndex(column);
            if (i < 0) return;
            values[i] = value;
            treeList?.OnCellValueChanged(this, ColumnOf(i), value);
        }
        internal void SetValueQuiet(int index, object value) { values[index] = value; }
        public object this[object column] { get { return GetValue(column); } set { SetValue(column, value); } }

        public bool HasAsParent(TreeListNode node)
        {
            for (var p = ParentNode; p != null; p = p.ParentNode) if (p == node) return true;
            return false;
        }
        public void ExpandAll() { Expanded = true; foreach (TreeListNode n in Nodes) n.ExpandAll(); }
        public void Remove() { Owner?.Remove(this); }
    }

    /// <summary>A node's children (or the tree list's root nodes).</summary>
    public class TreeListNodes : IEnumerable
    {
        readonly List<TreeListNode> list = new List<TreeListNode>();
        readonly TreeList rootOwner;
        internal TreeListNodes(TreeList treeList, TreeListNode parent) { rootOwner = treeList; ParentNode = parent; }
        public TreeListNode ParentNode { get; }
        public TreeList TreeList { get { return rootOwner ?? ParentNode?.TreeList; } }
        public int Count { get { return list.Count; } }
        public TreeListNode this[int index] { get { return index >= 0 && index < list.Count ? list[index] : null; } }
        public TreeListNode FirstNode { get { return this[0]; } }
        public TreeListNode LastNode { get { return this[list.Count - 1]; } }
        public int IndexOf(TreeListNode node) { return list.IndexOf(node); }
        public bool Contains(TreeListNode node) { return list.Contains(node); }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }

        internal void AddNode(TreeListNode node) { InsertNode(list.Count, node); }
        internal void InsertNode(int index, TreeListNode node)
        {
            node.Owner?.Remove(node);
            node.ParentNode = ParentNode;
            node.Owner = this;
            list.Insert(Math.Min(index, list.Count), node);
            var tl = TreeList;
            if (tl != null && (ParentNode == null || ParentNode.viewNode != null)) tl.Attach(node, ParentNode, list.IndexOf(node));
        }
        public TreeListNode Add(object nodeData)
        {
            var tl = TreeList;
            if (tl != null) return tl.AppendNode(nodeData, ParentNode);
            var n = new TreeListNode();
            if (nodeData is object[] vals) for (int i = 0; i < vals.Length; i++) n.SetValueQuiet(i, vals[i]);
            AddNode(n);
            return n;
        }
        public void Remove(TreeListNode node)
        {
            if (!list.Contains(node)) return;
            TreeList?.Detach(node);
            list.Remove(node);
            node.Owner = null;
            node.ParentNode = null;
            if (ParentNode != null) TreeList?.SyncDummy(ParentNode);
        }
        public void Clear()
        {
            var tl = TreeList;
            tl?.ClearView(ParentNode);
            foreach (var n in list) { n.Owner = null; n.ParentNode = null; n.viewNode = null; }
            list.Clear();
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>
    /// AllowSort and ReadOnly are never read here. Nodes are never sorted, and ReadOnly does not
    /// block editing.
    /// </summary>
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    public class TreeListColumn : Component
    {
        bool visible = true;
        int visibleIndex = -1, width = 75;
        internal TreeList treeList;
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public string Name { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public string Format { get; set; }
        public TreeList TreeList { get { return treeList; } }
        public int AbsoluteIndex { get { return treeList == null ? -1 : treeList.Columns.IndexOf(this); } }
        public bool Visible
        {
            get { return visible; }
            set { visible = value; if (!value) visibleIndex = -1; else if (visibleIndex < 0) visibleIndex = int.MaxValue; treeList?.Invalidate(); }
        }
        public int VisibleIndex
        {
            get { return visible ? visibleIndex : -1; }
            set { visibleIndex = value; visible = value >= 0; treeList?.Invalidate(); }
        }
        public int Width { get { return width; } set { width = Math.Max(20, value); treeList?.Invalidate(); } }
        public string GetDisplayText(object value)
        {
            if (value == null) return string.Empty;
            if (!string.IsNullOrEmpty(Format) && value is IFormattable) return ((IFormattable)value).ToString(Format, null);
            return ColumnEdit != null ? ColumnEdit.GetDisplayText(value) : value.ToString();
        }
        /// <summary>Widens the column to its longest text.</summary>
        public void BestFit()
        {
            if (treeList == null) return;
            int w = TextRenderer.MeasureText(Caption ?? string.Empty, treeList.Font).Width + 10;
            TreeList.NodesIterate(treeList.Nodes, n => w = Math.Max(w, TextRenderer.MeasureText(GetDisplayText(n.GetValue(this)), treeList.Font).Width + 10 + (AbsoluteIndex == 0 ? n.Level * treeList.Indent + 20 : 0)));
            Width = w;
        }
    }

    public class TreeListColumnCollection : IEnumerable
    {
        readonly List<TreeListColumn> list = new List<TreeListColumn>();
        readonly TreeList owner;
        internal TreeListColumnCollection(TreeList owner) { this.owner = owner; }
        public int Count { get { return list.Count; } }
        public TreeListColumn this[int index] { get { return index >= 0 && index < list.Count ? list[index] : null; } }
        public TreeListColumn this[string fieldName] { get { return list.Find(c => c.FieldName == fieldName) ?? list.Find(c => c.Name == fieldName); } }
        public TreeListColumn ColumnByFieldName(string fieldName) { return list.Find(c => c.FieldName == fieldName); }
        public int IndexOf(TreeListColumn c) { return list.IndexOf(c); }
        public TreeListColumn Add() { var c = new TreeListColumn(); Add(c); return c; }
        public void Add(TreeListColumn c) { c.treeList = owner; if (c.VisibleIndex < 0 && c.Visible) c.VisibleIndex = list.Count; list.Add(c); owner.Invalidate(); }
        public void AddRange(TreeListColumn[] columns) { foreach (var c in columns) Add(c); }
        public void Remove(TreeListColumn c) { list.Remove(c); c.treeList = null; owner.Invalidate(); }
        public void Clear() { list.Clear(); owner.Invalidate(); }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
        internal List<TreeListColumn> VisibleColumns()
        {
            var v = list.FindAll(c => c.Visible && c.VisibleIndex >= 0);
            v.Sort((a, b) => a.VisibleIndex.CompareTo(b.VisibleIndex));
            return v;
        }
    }
}

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class CellInfo
    {
        internal CellInfo(RowInfo row, TreeListColumn column, Rectangle bounds, BaseEditViewInfo editorViewInfo)
        { RowInfo = row; Column = column; Bounds = bounds; EditorViewInfo = editorViewInfo; }
        public RowInfo RowInfo { get; }
        public TreeListColumn Column { get; }
        public Rectangle Bounds { get; }
        public BaseEditViewInfo EditorViewInfo { get; }
    }

    public class RowInfo
    {
        internal RowInfo(TreeListNode node, Rectangle bounds) { Node = node; Bounds = bounds; }
        public TreeListNode Node { get; }
        public Rectangle Bounds { get; }
        public List<CellInfo> Cells { get; } = new List<CellInfo>();
    }

    /// <summary>The laid-out rows of the nodes on screen, with their cells.</summary>
    public class RowsInfo
    {
        readonly TreeList owner;
        internal RowsInfo(TreeList owner) { this.owner = owner; }
        public RowInfo this[TreeListNode node] { get { return node?.viewNode == null ? null : Calc(node); } }
        public List<RowInfo> Rows
        {
            get
            {
                var rows = new List<RowInfo>();
                foreach (var n in owner.VisibleNodes())
                {
                    if (n.viewNode == null || !n.viewNode.IsVisible) continue;
                    rows.Add(Calc(n));
                }
                return rows;
            }
        }
        RowInfo Calc(TreeListNode node)
        {
            Rectangle nb = node.viewNode.Bounds;
            var row = new RowInfo(node, new Rectangle(0, nb.Y, Math.Max(owner.ClientSize.Width, nb.Right), nb.Height));
            using (Graphics g = owner.CreateGraphics())
                foreach (var c in owner.Columns.VisibleColumns())
                {
                    Rectangle r = owner.CellBounds(node, c);
                    var item = owner.GetEditItem(node, c);
                    BaseEditViewInfo vi = null;
                    if (item != null) { vi = item.CreateViewInfo(); vi.Calc(g, owner.Font, node.GetValue(c), r); }
                    row.Cells.Add(new CellInfo(row, c, r, vi));
                }
            return row;
        }
    }

    public class TreeListViewInfo
    {
        internal TreeListViewInfo(TreeList owner) { RowsInfo = new RowsInfo(owner); }
        public RowsInfo RowsInfo { get; }
    }
}

namespace DevExpress.XtraTreeList.ViewInfo.Internal { internal class Ns { } }
namespace DevExpress.XtraTreeList.Handler { internal class Ns { } }
namespace DevExpress.XtraTreeList.Data { internal class Ns { } }
