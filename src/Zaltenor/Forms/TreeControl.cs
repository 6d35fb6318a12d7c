/*
 * A tree view over DevExpress TreeList whose nodes carry ITreeDataItem objects in their Tag and
 * show the item name in column 0. Folders can get a placeholder child instead of real children;
 * opening a folder, or calling LoadNode or ReloadTree, replaces it by raising PrepareNodeTree,
 * whose handler is expected to add the children through AppendTreeNode. Reloading records the
 * expanded shape of a branch as a string, rebuilds the branch, then replays that string. Mouse and
 * key handlers on the inner tree turn double-click, Enter, Delete, F2, F5, Escape, right-click and
 * the menu key into the public events, working from the current selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils;

using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using Zaltenor.Toys;

namespace Zaltenor.Forms {
  //===============================================================================================

  public class TreeControl : BaseControl {
    //-------------------------------------------------------------------------------------------

    public event EventHandler<TreeDraggingEventArgs> StartDragging;
    /// <summary>
    /// Raised to fill a node's children. Lazy loading, reload and the eager loading in
    /// AppendTreeNode all depend on a handler being attached; without one, folders keep their
    /// placeholder child.
    /// </summary>
    public event EventHandler<TreeNodeEventArgs> PrepareNodeTree;

    public event EventHandler SelectionChanged;
    /// <summary>
    /// Raised when the inline editor closes. The handler may change Value or clear Accept before
    /// the text is kept.
    /// </summary>
    public event EventHandler<EditNodeEventArgs> EndEditing;
    public event EventHandler<TreeNodeEventArgs> ItemFocused;
    public event EventHandler<TreeSelectionEventArgs> ItemBrowsed;
    public event EventHandler<TreeSelectionEventArgs> ItemDelete;
    /// <summary>
    /// The menu key path invokes this without checking for handlers; any exception, including a
    /// missing handler, is swallowed in _ShowPopupMenu.
    /// </summary>
    public event EventHandler<TreePopupMenuEventArgs> ShowPopupMenu;

    //-------------------------------------------------------------------------------------------

    public const string DummyIdentifier = "DUMMYNODE";

    //-------------------------------------------------------------------------------------------

    private object            _valueColumn;
    private bool              _editable       = true;
    /// <summary>
    /// When true, a folder appended under a collapsed parent gets only a placeholder child. When
    /// false, folders load their children as soon as they are appended.
    /// </summary>
    private bool              _postBrowsable  = true;

    private ImageCollection   _imageList;

    /// <summary>
    /// Set by BeginUpdate and cleared by EndUpdate. ReloadTree and BeforeExpand lock the inner tree
    /// directly and leave this flag unchanged.
    /// </summary>
    private bool              _inUpdate;
    private bool              bfit;

    //-------------------------------------------------------------------------------------------

    public TreeControl() {
      InitializeComponent();

      _InitImageList();

      // Handlers and column settings are applied only at run time, so the designer shows the bare
      // tree.
      if (!DesignMode) {
        _valueColumn = TreeList.Columns[0];
        _HandleControlDragging(TreeList);

        TreeList.OptionsMenu.ShowExpandCollapseItems = false;
        TreeList.OptionsView.AutoWidth = false;
        // Makes BestFit measure only visible rows, which keeps the cost low in large trees.
        TreeList.BestFitVisibleOnly = true;

        // base.StartDragging is the base control's own event, hidden here by this class's
        // StartDragging event of the same name.
        base.StartDragging += new MouseEventHandler(_BaseControl_StartDragging);

        TreeList.HiddenEditor += new EventHandler(_TreeList_HiddenEditor);
        TreeList.FocusedNodeChanged += new FocusedNodeChangedEventHandler(_TreeList_FocusedNodeChanged);
        TreeList.MouseDoubleClick += new MouseEventHandler(_TreeList_MouseDoubleClick);
        TreeList.SelectionChanged += new EventHandler(_TreeList_SelectionChanged);
        TreeList.MouseClick += new MouseEventHandler(_TreeList_MouseClick);
      }
    }

    //-------------------------------------------------------------------------------------------

    public TreeList TreeList {
      get { return treeList1; }
    }

    /// <summary>
    /// Read by AppendTreeNode at each call, so changing it affects only nodes appended later.
    /// </summary>
    public bool PostBrowsable {
      get { return _postBrowsable; }
      set { _postBrowsable = value; }
    }

    //-------------------------------------------------------------------------------------------

    public bool Editable {
      get { return _editable; }
      set { _editable = value; }
    }

    public ImageCollection ImageList {
      get { return _imageList; }
    }

    /// <summary>
    /// Reports only locks taken through BeginUpdate; nested calls do not stack, and one EndUpdate
    /// releases the lock.
    /// </summary>
    public bool IsUpdateLocked {
      get { return _inUpdate; }
    }

    //-------------------------------------------------------------------------------------------

    public void BeginUpdate() {
      if (!_inUpdate) {
        _inUpdate = true;
        treeList1.BeginUpdate();
      }
    }


    public void EndUpdate() {
      if (_inUpdate) {
        _inUpdate = false;
        treeList1.EndUpdate();
      }
    }

    //-----------------------------------------------------------------------------------------

    public void AddIcon(Icon icon) {
      // The new image's index equals the image count before the call.
      ImageList.AddImage(ImageHelper.ConvertIconToImage(icon));
    }

    //-------------------------------------------------------------------------------------------

    public TreeListNode GetNodeByPoint(Point p) {
      TreeListHitInfo hit = TreeList.CalcHitInfo(p);
      return hit.Node;
    }

    //-------------------------------------------------------------------------------------------

    public static string CalcExpandModel(TreeListNode node) {
      // Walks the expanded part of the branch depth-first and writes D when it enters an expanded,
      // loaded node's first child, N when it moves to a next sibling and U when it climbs to a
      // parent. Example: root R expanded with children A (expanded, with child A1) and B gives D,
      // D, then U from A1 to A, N to B, U to R: "DDUNU". A collapsed root gives "".
      TreeListNode nextNode = node;
      string model = "";
      do {
        // Expanded folders that still hold only the placeholder are treated as leaves, so the
        // model never descends into a placeholder.
        if (nextNode.Expanded && nextNode.Nodes.Count > 0 && !_IsNodeDummyNode(nextNode)) {
          model += 'D';
          nextNode = nextNode.Nodes[0];
          continue;
        }

        // Climbs until a next sibling exists or the walk is back at the starting node, where both
        // loops end.
        for ( ; ; ) {
          if (nextNode.Id == node.Id) break;

          TreeListNode n = nextNode.NextNode;
          // A node without a next sibling is the last child, so the walk climbs to its parent.
          if (n == null) {
            nextNode = nextNode.ParentNode;
            model += 'U';
          }
          else {
            nextNode = n;
            model += 'N';
            break;
          }
        }
      } while (nextNode.Id != node.Id);

      return model;
    }

    public void ClearNodes() {
      treeList1.ClearNodes();
    }

    /// <summary>
    /// Replays a CalcExpandModel string on a rebuilt branch. Nodes are matched by position, not
    /// identity: "DDUNU" expands the node, then its first child, climbs, steps to the second child
    /// and climbs. If children were reordered, different nodes end up expanded.
    /// </summary>
    public static void ApplyExpandModel(TreeListNode node, string model) {
      TreeListNode currNode = node;
      try {
        foreach (char c in model) {
          if ('D' == c) {
            currNode.Expanded = true;
            // Relies on the node having children once expanded. A branch that came back smaller
            // ends the replay at the null check or the catch below, leaving the nodes reached so
            // far expanded.
            currNode = currNode.Nodes[0];
          }
          else if ('N' == c && currNode.Id != node.Id) {
            currNode = currNode.NextNode;
          }
          else if ('U' == c) {
            currNode = currNode.ParentNode;
          }

          // A missing sibling or parent ends the replay early.
          if (currNode == null) break;
        }
      }
      catch (Exception ex) {
        Tracer.TraceException(ex);
      }
    }

    public void LoadNode(TreeListNode node) {
      // Loads a folder's children without expanding it, only if it still holds the placeholder.
      if (_IsNodeDummyNode(node) && PrepareNodeTree != null) {
        node.Nodes.Clear();
        PrepareNodeTree.Invoke(this, new TreeNodeEventArgs(node));
      }
    }

    public void ReloadNode(TreeListNode node) {
      // Reloads the parent, so the node's own entry is rebuilt among its siblings. A root node
      // reloads only its own children.
      if (node.ParentNode != null) {
        ReloadTree(node.ParentNode, true);
      }
      else {
        ReloadTree(node, true);
      }
    }

    public void ReloadTree(TreeListNode node) {
      ReloadTree(node, true);
    }

    public void ReloadTree(TreeListNode node, bool reload) {
      // Without a handler nothing is cleared, so the branch keeps its current children.
      if (PrepareNodeTree != null) {
        // When reload is false, the tree is not locked and the item is not refreshed; only the
        // children are rebuilt from the item as it stands.
        if (reload) {
          node.TreeList.BeginUpdate();
        }

        try {
        // The shape must be taken before Clear, because clearing discards the expanded state of
        // every child.
        string model = CalcExpandModel(node);
        node.Nodes.Clear();

        if (reload) {
          // Refresh failures are traced and the rebuild still runs, so the children are rebuilt
          // from whatever state the item kept.
          IFolderTreeNodeItem item = GetNodeItem(node) as IFolderTreeNodeItem;
          try {
            if (item != null) {
              item.Refresh();
            }
          }
          catch (Exception ex) {
            Tracer.TraceException(ex);
          }
        }

        PrepareNodeTree.Invoke(this, new TreeNodeEventArgs(node));
        // The replay runs inside the update lock, so the user never sees the collapsed tree.
        ApplyExpandModel(node, model);
        }
        finally {
          if (reload) {
            node.TreeList.EndUpdate();
          }
        }
      }
    }

    //-------------------------------------------------------------------------------------------

    public TreeListNode AppendTreeNode(TreeListNode parent, ITreeDataItem item, int imageIndex, int selImageIndex) {
      TreeListNode node = AppendTreeNode(parent, item);
      node.ImageIndex = imageIndex;
      node.SelectImageIndex = selImageIndex;
      // -1 clears the state image.
      node.StateImageIndex = -1;
      return node;
    }

    public TreeListNode AppendTreeNode(TreeListNode parent, ITreeDataItem item) {
      // Parent id -1 makes the new node a root.
      TreeListNode node = TreeList.AppendNode(null, parent != null ? parent.Id : -1);
      SetNodeItem(node, item);

      if (item.IsFolder) {
        // Children load at once when eager loading is on, when the node is a root, or when the
        // parent is already open. Otherwise the placeholder keeps the expand button visible until
        // BeforeExpand loads the real children.
        if (PrepareNodeTree != null && (!_postBrowsable || parent == null || parent.Expanded)) {
          PrepareNodeTree.Invoke(this, new TreeNodeEventArgs(node));
        }
        else {
          // The placeholder carries only the marker string in its Tag. GetNodeItem returns null
          // for it.
          TreeListNode dummy = node.TreeList.AppendNode(null, node.Id);
          dummy.Tag = DummyIdentifier;
        }
      }

      return node;
    }


    public void AssignNodeIcons(TreeListNode node, Icon normal, Icon selected) {
      // Starting values: an index of 0 means a missing normal icon falls back to the first image
      // in the collection.
      int i1 = 0;
      int s1 = 0;
      
      if (normal != null) {
        i1 = ImageList.Images.Count;
        ImageList.Images.Add(ImageHelper.ConvertIconToImage(normal));
      }

      // Example: with 4 images and both icons given, i1=4 and s1=5. With selected null, the
      // selected index reuses i1. Every call adds new images, so repeated calls grow the
      // collection.
      if (selected == null) {
        s1 = i1;
      }
      else {
        s1 = ImageList.Images.Count;
        ImageList.Images.Add(ImageHelper.ConvertIconToImage(selected));
      }

      node.ImageIndex = i1;
      node.SelectImageIndex = s1;
    }


    //-------------------------------------------------------------------------------------------

    public static void SetNodeItem(TreeListNode node, ITreeDataItem item) {
      node.Tag = item;
      SetNodeText(node, item.Name);
    }

    public static ITreeDataItem GetNodeItem(TreeListNode node) {
      // Returns null for a null node, an empty Tag, or a Tag that is not an ITreeDataItem, such as
      // the placeholder's marker.
      return node != null ? (node.Tag != null ? (node.Tag as ITreeDataItem) : null) : null;
    }

    //-------------------------------------------------------------------------------------------

    public static string GetNodeText(TreeListNode node) {
      // Column 0 is the only column and holds the displayed name; a non-string value reads as
      // null.
      return node.GetValue(0) as string;
    }

    public static void SetNodeText(TreeListNode node, string text) {
      node.SetValue(0, text);
    }

    public static void SyncNodeText(TreeListNode node) {
      ITreeDataItem item = GetNodeItem(node);
      SetNodeText(node, item.Name);
    }

    //-------------------------------------------------------------------------------------------

    public TreeListNode[] CollectSelection() {
      TreeListMultiSelection selection = TreeList.Selection;
      TreeListNode[] result = new TreeListNode[selection.Count];
      for (int i = 0; i < selection.Count; i++) {
        result[i] = selection[i];
      }

      return result;
    }

    public TreeListNode[] CollectSelectionWithFocused() {
      List<TreeListNode> list = new List<TreeListNode>();
      list.AddRange(CollectSelection());

      // Adds the focused node only when it is not already selected. After a plain focus change
      // clears the selection, the result is just the focused node.
      if (TreeList.FocusedNode != null && list.IndexOf(TreeList.FocusedNode) < 0) {
        list.Add(TreeList.FocusedNode);
      }

      return list.ToArray();
    }

    public TreeListNode[] PrepareUniqueSelection() {
      List<TreeListNode> list = new List<TreeListNode>();

      foreach (TreeListNode item in TreeList.Selection) {
        // Keeps only nodes with no selected ancestor. Example: with A, its child A1 and B
        // selected, the result is A and B, so deleting or dragging handles each subtree once.
        TreeListNode parent = item.ParentNode;
        while (parent != null) {
          if (parent.Selected) break;
          parent = parent.ParentNode;
        }

        if (parent == null) {
          list.Add(item);
        }
      }

      return list.ToArray();
    }

    //-------------------------------------------------------------------------------------------

    public void BeginEditNode() {
      BeginEditNode(TreeList.FocusedNode);
    }

    public void BeginEditNode(TreeListNode node) {
      if (node != null) {
        // The tree is read-only outside an edit. It is made editable only for this edit, and the
        // check stops a second call from reopening an editor that is already open.
        if (Editable && !treeList1.OptionsBehavior.Editable) {
          treeList1.OptionsBehavior.Editable = true;
          treeList1.FocusedNode = node;
          treeList1.ShowEditor();
        }
      }
    }

    private void _EndEditNode() {
      TreeListNode node = treeList1.FocusedNode;
      // Runs when the editor hides. Editing is switched off even when no EndEditing handler
      // exists, and in that case the typed text stays in the cell.
      if (treeList1.OptionsBehavior.Editable && node != null) {

        treeList1.OptionsBehavior.Editable = false;
        if (EndEditing != null) {

          // origin is the text left in the cell by the editor; old is the item's current name.
          string origin = GetNodeText(node);
          string old = GetNodeItem(node).Name;

          EditNodeEventArgs arg = new EditNodeEventArgs(node, origin);
          EndEditing.Invoke(this, arg);

          // A rejected edit restores the item name. An accepted edit with a new value shows that
          // value and reloads the parent branch; an accepted edit with an unchanged value does
          // nothing more.
          if (!arg.Accept) {
            SetNodeText(node, old);
          }
          else if (arg.Value != old) {
            SetNodeText(node, arg.Value);
            ReloadNode(node);
          }
        }
      }
    }

    //-------------------------------------------------------------------------------------------

    private void _InitImageList() {
      // The image size is fixed at 16 by 16. Indexes given to AddIcon and AssignNodeIcons point
      // into this collection.
      _imageList = new ImageCollection();
      _imageList.ImageSize = new Size(16, 16);
      _imageList.TransparentColor = Color.Transparent;
      TreeList.SelectImageList = _imageList;
    }

    private static bool _IsNodeDummyNode(TreeListNode node) {
      // A folder counts as unloaded when it has exactly one child and that child's Tag is the
      // DummyIdentifier marker.
      return 1 == node.Nodes.Count && string.Compare(DummyIdentifier, node.Nodes[0].Tag.ToString()) == 0;
    }

    private void _PrepareNodeForVisualization(TreeListNode node) {
      // The caller checks for a PrepareNodeTree handler before this invoke.
      if (_IsNodeDummyNode(node)) {
        node.Nodes.Clear();
        PrepareNodeTree.Invoke(this, new TreeNodeEventArgs(node));
      }
      // With eager loading, each child's placeholder is replaced too, giving one more loaded
      // level. The flag is forced to true during the recursion so that it stops there, and
      // AppendTreeNode calls made meanwhile give placeholders to folders under collapsed parents;
      // the flag is then set back to false.
      if (!_postBrowsable) {
        _postBrowsable = true;
        foreach (TreeListNode item in node.Nodes) {
          _PrepareNodeForVisualization(item);
        }
        _postBrowsable = false;
      }
    }

    //-------------------------------------------------------------------------------------------

    private void _BrowseItem() {
      List<TreeListNode> list = new List<TreeListNode>();

      foreach (TreeListNode item in TreeList.Selection) {
        list.Add(item);
      }

      _BrowseItem(list);
    }

    private void _BrowseItem(TreeListNode node) {
      _BrowseItem(new TreeListNode[] { node });
    }

    private void _BrowseItem(IEnumerable<TreeListNode> nodes) {
      if (ItemBrowsed != null) {
        List<TreeListNode> browsable = new List<TreeListNode>();

        foreach (TreeListNode node in nodes) {
          // Only items that report IsBrowsable are passed on.
          if (GetNodeItem(node).IsBrowsable) {
            browsable.Add(node);
          }
        }

        // The event is not raised when nothing browsable is selected.
        if (browsable.Count > 0) {
          TreeSelectionEventArgs arg = new TreeSelectionEventArgs(browsable.ToArray());
          ItemBrowsed.Invoke(this, arg);
        }
      }
    }

    private void _DeleteSelectedItems() {
      if (ItemDelete != null) {
        TreeListNode[] prepared = PrepareUniqueSelection();
        TreeSelectionEventArgs arg = new TreeSelectionEventArgs(prepared);
        ItemDelete.Invoke(this, arg);
      }
    }

    private void _ShowPopupMenu(Point pos) {
      TreeListNode node = GetNodeByPoint(pos);
      TreeListNode[] selection = CollectSelection();
      // With one node or none selected, the selection is dropped and the node under the pointer is
      // focused. The handler then gets an empty Selection and works from Node; two or more
      // selected nodes are passed on as they are.
      if (selection.Length <= 1) {
        TreeList.Selection.Clear();
        selection = new TreeListNode[0];
        if (node != null) {
          TreeList.FocusedNode = node;
        }
      }

      TreePopupMenuEventArgs arg = new TreePopupMenuEventArgs(node, selection, pos);
      // Any exception from the menu handler is swallowed, so a failing handler never escapes the
      // mouse or key event.
      try {
        ShowPopupMenu.Invoke(this, arg);
      }
      catch {
      }
    }

    //-------------------------------------------------------------------------------------------

    private void _TreeList_MouseDoubleClick(object sender, MouseEventArgs e) {
      TreeListHitInfo hit = TreeList.CalcHitInfo(e.Location);

      // Only a double-click on a node's cell counts; folders are focused but not browsed.
      if (hit.HitInfoType == HitInfoType.Cell && hit.Node != null) {
        TreeList.FocusedNode = hit.Node;

        if (!GetNodeItem(hit.Node).IsFolder) {
          _BrowseItem(hit.Node);
        }
      }
    }

    private void _TreeList_MouseClick(object sender, MouseEventArgs e) {
      if (e.Button == MouseButtons.Right && ShowPopupMenu != null) {
        Point p = e.Location;
        _ShowPopupMenu(p);
      }
    }

    private void _TreeList_SelectionChanged(object sender, EventArgs e) {
      if (SelectionChanged != null) {
        SelectionChanged.Invoke(this, EventArgs.Empty);
      }
    }

    private void _TreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e) {
      // A focus move without Shift, Ctrl or Alt drops the multi-selection, so only modifier clicks
      // build up a selection.
      if (ModifierKeys == 0) {
        TreeList.Selection.Clear();
      }

      if (ItemFocused != null) {
        ItemFocused.Invoke(this, new TreeNodeEventArgs(e.Node));
      }
    }

    private void _TreeList_HiddenEditor(object sender, EventArgs e) {
      _EndEditNode();
    }

    private void _TreeList_BeforeExpand(object sender, BeforeExpandEventArgs e) {
      if (PrepareNodeTree != null) {
        // The update lock keeps the placeholder swap from being drawn partway.
        e.Node.TreeList.BeginUpdate();
        try {
          _PrepareNodeForVisualization(e.Node);
        }
        finally {
          e.Node.TreeList.EndUpdate();
        }
      }
    }

    private void _BaseControl_StartDragging(object sender, MouseEventArgs e) {
      if (StartDragging != null) {
        // The location is converted with PointToClient; because the tree fills the control from
        // (0, 0), client and tree coordinates match.
        TreeListHitInfo hit = TreeList.CalcHitInfo(PointToClient(e.Location));
        TreeListNode[] selection = PrepareUniqueSelection();

        // A drag is reported when the selection is not empty or the pointer is over a node.
        if (selection.Length > 0 || hit.Node != null) {
          TreeDraggingEventArgs arg = new TreeDraggingEventArgs(hit, selection);
          StartDragging.Invoke(this, arg);
        }
      }
    }

    //-------------------------------------------------------------------------------------------

    private void _TreeList_KeyUp(object sender, KeyEventArgs e) {
      if (e.KeyCode == Keys.Escape && e.Modifiers == 0) {
        e.Handled = true;
        TreeList.Selection.Clear();
      }
      else if (e.KeyCode == Keys.F5 && e.Modifiers == 0) {
        e.Handled = true;
        if (TreeList.FocusedNode != null) {
          ReloadTree(TreeList.FocusedNode);
        }
      }
      else if (e.KeyCode == Keys.F2 && e.Modifiers == 0) {
        e.Handled = true;
        BeginEditNode(TreeList.FocusedNode);
      }
      else if (e.KeyCode == Keys.Return && e.Modifiers == 0) {
        e.Handled = true;
        _BrowseItem();
      }
      else if (e.KeyCode == Keys.Delete && e.Modifiers == 0) {
        e.Handled = true;
        _DeleteSelectedItems();
      }
      else if (e.KeyCode == Keys.Apps && e.Modifiers == 0 && TreeList.FocusedNode != null) {
        e.Handled = true;
        // The menu opens at the centre of the focused row. Example: bounds X=0, Y=40, W=200, H=18
        // give (100, 49).
        treeList1.MakeNodeVisible(treeList1.FocusedNode);
        Rectangle r = treeList1.ViewInfo.RowsInfo[treeList1.FocusedNode].Bounds;
        _ShowPopupMenu(new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
      }
    }

    //-------------------------------------------------------------------------------------------

    private void _TreeList_AfterCollapse(object sender, NodeEventArgs e) {
      BestFit();
    }

    private void _TreeList_AfterExpand(object sender, NodeEventArgs e) {
      BestFit();
    }

    //-------------------------------------------------------------------------------------------

    public void BestFit() {
      // Runs after every expand and collapse and measures only visible rows, so the column width
      // follows what is currently shown.
      treeList1.Columns[0].BestFit();
      treeList1.BestFitColumns();
    }

    #region Component Designer generated code

    private System.ComponentModel.IContainer components = null;
    private DevExpress.XtraTreeList.TreeList treeList1;
    private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.treeList1 = new DevExpress.XtraTreeList.TreeList();
      this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
      this.SuspendLayout();
      // 
      // treeList1
      // 
      this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1});
      this.treeList1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.treeList1.Location = new System.Drawing.Point(0, 0);
      this.treeList1.Name = "treeList1";
      this.treeList1.OptionsBehavior.Editable = false;
      this.treeList1.OptionsSelection.InvertSelection = true;
      this.treeList1.OptionsSelection.MultiSelect = true;
      this.treeList1.OptionsSelection.UseIndicatorForSelection = true;
      this.treeList1.OptionsView.ShowColumns = false;
      this.treeList1.OptionsView.ShowHorzLines = false;
      this.treeList1.OptionsView.ShowIndicator = false;
      this.treeList1.OptionsView.ShowVertLines = false;
      this.treeList1.RepositoryItems.Add(this.repositoryItemTextEdit1);
      this.treeList1.Size = new System.Drawing.Size(336, 695);
      this.treeList1.TabIndex = 0;
      this.treeList1.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(this._TreeList_BeforeExpand);
      this.treeList1.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this._TreeList_AfterExpand);
      this.treeList1.AfterCollapse += new DevExpress.XtraTreeList.NodeEventHandler(this._TreeList_AfterCollapse);
      this.treeList1.KeyUp += new System.Windows.Forms.KeyEventHandler(this._TreeList_KeyUp);
      // 
      // treeListColumn1
      // 
      this.treeListColumn1.Caption = "treeListColumn1";
      this.treeListColumn1.ColumnEdit = this.repositoryItemTextEdit1;
      this.treeListColumn1.FieldName = "treeListColumn1";
      this.treeListColumn1.Name = "treeListColumn1";
      this.treeListColumn1.OptionsColumn.AllowSort = false;
      this.treeListColumn1.Visible = true;
      this.treeListColumn1.VisibleIndex = 0;
      // 
      // repositoryItemTextEdit1
      // 
      this.repositoryItemTextEdit1.AutoHeight = false;
      this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
      // 
      // TreeControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.treeList1);
      this.Name = "TreeControl";
      this.Size = new System.Drawing.Size(336, 695);
      ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion
  }

  /// <summary>
  /// Carries the nodes an action applies to, as built by the caller.
  /// </summary>
  public class TreeSelectionEventArgs : EventArgs {
    private TreeListNode[]    _selection;

    public TreeSelectionEventArgs(TreeListNode[] selection) {
      _selection = selection;
    }

    public TreeListNode[] Selection {
      get { return _selection; }
    }
  }

  public class TreeDraggingEventArgs : TreeSelectionEventArgs {
    //-------------------------------------------------------------------------------------------

    private TreeListHitInfo   _hit;

    //-------------------------------------------------------------------------------------------

    public TreeDraggingEventArgs(TreeListHitInfo hit, TreeListNode[] selection) : base(selection) {
      _hit = hit;
    }

    //-------------------------------------------------------------------------------------------

    public TreeListHitInfo HitInfo {
      get { return _hit; }
    }
  }

  public class TreeNodeEventArgs : NodeEventArgs {
    private ITreeDataItem _item;
    public TreeNodeEventArgs(TreeListNode node)
      : base(node) {
      // The item is read from the node's Tag once, when the args are built; a later change to the
      // Tag is not reflected.
      _item = TreeControl.GetNodeItem(node);
    }

    public ITreeDataItem Item {
      get { return _item; }
    }
  }

  public class TreePopupMenuEventArgs : TreeNodeEventArgs {
    //-------------------------------------------------------------------------------------------

    private TreeListNode[] _selection;
    /// <summary>
    /// The point is in the tree's coordinates, either the mouse location or the centre of the
    /// focused row.
    /// </summary>
    private Point _point;

    //-------------------------------------------------------------------------------------------

    public TreePopupMenuEventArgs(TreeListNode node, TreeListNode[] selection, Point point)
      : base(node) {
      _point = point;
      _selection = selection;
    }

    //-------------------------------------------------------------------------------------------

    public Point Point {
      get { return _point; }
    }

    public TreeListNode[] Selection {
      get { return _selection; }
    }
  }

  #region EditNodeEventArgs Class

  public class EditNodeEventArgs : TreeNodeEventArgs {
    private string  _value;
    /// <summary>
    /// Edits are accepted unless the EndEditing handler sets this to false.
    /// </summary>
    private bool    _accept = true;

    public EditNodeEventArgs(TreeListNode node, string value)
      : base(node) {
      _value = value;
    }

    public string Value {
      get { return _value; }
      set { _value = value; }
    }

    public bool Accept {
      get { return _accept; }
      set { _accept = value; }
    }
  }

  #endregion
}
