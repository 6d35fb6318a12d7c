/*
 * Builds a folder tree rooted either at the shell desktop or, when a startup path is set before
 * loading, at a single mail data file, and reports the focused node's path to subscribers. On Load
 * the root node is appended, optionally announced through PathSelected, and a one-shot timer
 * expands it shortly afterwards. Children are created lazily when the tree raises PrepareNodeTree:
 * shell subfolders become NodeItem nodes, and PrepareUnboundNodes lets handlers add extra nodes.
 * GetContainerFiles supplies the mail files listed under each file-system folder, and the
 * SelectedPath setter walks the tree to focus a given folder. Right-click and key handlers lead to
 * the popup menu, PathSelected or a reload.
 */
namespace Zaltenor.Forms
{
    using System;
    using DevExpress.XtraBars;
    using DevExpress.XtraTreeList.Nodes;
    using ShellDll;
    using DevExpress.Utils;
    using System.Collections.Generic;
    using System.Linq;
    using Zaltenor.Forms.Controls;
    using Zaltenor.Toys;
    using System.ComponentModel;
    using DevExpress.XtraTreeList;
    using System.Windows.Forms;
    using Zaltenor.Mail;
    
    /// <summary>
    /// Control for browsing folder structure and selecting path.
    /// </summary>
    public class FolderTreeControl : TreeWithImages
    {
        #region Construction

        /// <summary>
        /// Default context menu; it is shown on right-click only when no ShowPopupMenu handler sets
        /// Handled.
        /// </summary>
        PopupMenu _popup = null;
        /// <summary>
        /// Supplies the desktop shell item used as the root by the default load path and by
        /// ReloadTreeControl.
        /// </summary>
        ShellBrowser _browser = new ShellBrowser();
        /// <summary>
        /// Set on Load or reload. GetNodePath maps this node to the desktop directory, and ancestor
        /// expansion in _DrillToFolder stops at it.
        /// </summary>
        TreeListNode _rootNode = null;
        /// <summary>
        /// When true, the root's path is raised through PathSelected right after the root is
        /// created.
        /// </summary>
        bool _selectRoot = true;
        /// <summary>
        /// Gates whether focus changes raise PathSelected; Enter raises it regardless.
        /// </summary>
        bool _showItem = true;

        private System.ComponentModel.IContainer components = null;
        private TreeControl treeControl1;

        /// <summary>
        /// Construction.
        /// </summary>
        public FolderTreeControl(bool openPSTWithExplorerTree)
            : base(openPSTWithExplorerTree)
        {
            // Must run first so that treeControl1 exists before any handler is attached to it.
            this.InitializeComponent();

            if (!DesignMode)
            {
                _HandleControlDragging(this.treeControl1.TreeList);
                // One new collection serves both as the tree's SelectImageList and as the value
                // returned by the ImageList property.
                this.Tree.TreeList.SelectImageList = _images = new DevExpress.Utils.ImageCollection();
                this.Tree.PrepareNodeTree += new EventHandler<Zaltenor.Forms.TreeNodeEventArgs>(_Tree_PrepareNodeTree);
                // The archive files and their folders are added through the base class.
                treeControl = treeControl1;
                PrepareUnboundNodes += new EventHandler<PrepareExtraNodesArgs>(FolderTree_PrepareExtraNodes);
                this.Tree.TreeList.AfterFocusNode += new NodeEventHandler(_TreeList_AfterFocusNode);
                this.Tree.TreeList.KeyUp += new KeyEventHandler(_TreeList_KeyUp);
                this.Tree.TreeList.MouseClick += new MouseEventHandler(_TreeList_MouseClick);
                this.Tree.TreeList.Appearance.Row.Options.UseTextOptions = true;
                this.Tree.TreeList.Appearance.Row.TextOptions.Trimming = Trimming.None;
            }
        }

        /// <summary>
        /// Only the Load handler reads this value, so it must be set before the control loads to
        /// take effect. A null or empty value keeps the desktop root.
        /// </summary>
        public void SetStartupPath(string startupPath)
        {
            this.startupPath = startupPath;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Show selected item in folder.
        /// </summary>
        public bool ShowDefaultItemInFolder
        {
            get { return _showItem; }
            set { _showItem = value; }
        }

        /// <summary>
        /// Provides access to selected folder path.
        /// </summary>
        public string SelectedPath
        {
            // Empty when no node has focus.
            get { return GetNodePath(Tree.TreeList.FocusedNode); }
            set
            {
                // Null or empty collapses the tree without moving focus. A value equal to the
                // current path does nothing. Any other value is searched by _DrillToFolder, which
                // falls back to focusing the root.
                if (string.IsNullOrEmpty(value))
                {
                    Tree.TreeList.CollapseAll();
                }
                else if (SelectedPath != value)
                {
                    _DrillToFolder(value);
                }
            }
        }

        /// <summary>
        /// Provides access to selected item.
        /// </summary>
        public IFolderTreeNodeItem SelectedItem
        {
            get
            {
                TreeListNode node = Tree.TreeList.FocusedNode;
                // Null when nothing is focused or when the node's item is not an
                // IFolderTreeNodeItem.
                return null != node ? TreeControl.GetNodeItem(node) as IFolderTreeNodeItem : null;
            }
        }

        /// <summary>
        /// Specifies whether root item will be selected at the start.
        /// </summary>
        public bool SelectRootAtStart
        {
            get { return _selectRoot; }
            set { _selectRoot = value; }
        }

        /// <summary>
        /// Access to popup menu.
        /// </summary>
        public PopupMenu PopupMenu
        {
            get { return _popup; }
            set { _popup = value; }
        }

        /// <summary>
        /// Provides access to the tree wrapper control.
        /// </summary>
        public TreeControl Tree
        {
            get { return this.treeControl1; }
        }

        /// <summary>
        /// Provides access to the tree image list.
        /// </summary>
        public DevExpress.Utils.ImageCollection ImageList
        {
            get { return _images; }
        }

        public string GetNodePath(TreeListNode node)
        {
            // The root node always reports the desktop directory, even when it wraps a mail file.
            // Every other node reports its item's own Path.
            return null == node ? string.Empty : _rootNode == node ? System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) :
                (TreeControl.GetNodeItem(node) as IFolderTreeNodeItem).Path;
        }

        #endregion

        #region Public

        /// <summary>
        /// Reloads all folders.
        /// </summary>
        public void RefreshTree()
        {
            // The path is captured first because clearing the nodes discards the focus. The setter
            // then re-drills to it, unless the rebuilt tree already reports that same path.
            string path = this.SelectedPath;
            this.ReloadTreeControl();
            this.SelectedPath = path;
        }

        /// <summary>
        /// Reloads focused item folder.
        /// </summary>
        public void RefreshFocusedTree()
        {
            if (this.Tree.TreeList.FocusedNode != null)
            {
                _RefreshTree(this.Tree.TreeList.FocusedNode);
            }
        }

        #endregion

        #region Internal methods

        private void _RefreshTree(TreeListNode node)
        {
            ITreeDataItem item = TreeControl.GetNodeItem(node);
            // The exact type test means only plain NodeItem nodes refresh. The shell item is
            // updated first so that the reload sees current subfolders.
            if (item.GetType() == typeof(NodeItem))
            {
                (item as NodeItem).ShellItem.Update(false, true);
                Tree.ReloadTree(Tree.TreeList.FocusedNode);
            }
        }

        /// <summary>
        /// Focuses the node for an existing file or folder path and returns that node's path. If
        /// nothing matched, it focuses the root and returns string.Empty.
        /// </summary>
        private string _DrillToFolder(string path)
        {
            TreeListNode node = null;
            bool exists = false;
            try
            {
                // Used purely as an existence test: any exception leaves exists false, which skips
                // the search and focuses the root.
                System.IO.File.GetAttributes(path);
                exists = true;
            }
            catch
            {                
            }
            if (exists)
            {
                // An update is begun only when the tree is not already locked, so an outer
                // caller's update block is left for that caller to close.
                bool u = !this.Tree.IsUpdateLocked;
                if (u) this.Tree.BeginUpdate();
                try {
                // Strips one trailing backslash except on a drive root, for example "C:\Data\"
                // becomes "C:\Data" while "C:\" (length 3) stays. This lets the path equal a node
                // path exactly.
                if (path.Length > 3 && (path.LastIndexOf(@"\") == path.Length - 1))
                {
                    path = path.Substring(0, path.Length - 1);
                }
                if (_rootNode != null)
                {
                    // Upper-cased because _DrillTree compares against upper-cased node paths,
                    // which makes matching case-insensitive.
                    node = _DrillTree(_rootNode.Nodes, path.ToUpper());
                }
                if (null != node)
                {
                    // Expands every ancestor below the root so the focused node ends up visible.
                    for (TreeListNode n = node; n != _rootNode; n = n.ParentNode)
                    {
                        n.Expanded = true;
                    }
                    Tree.TreeList.FocusedNode = node;
                }
                }
                finally {
                    if (u) this.Tree.EndUpdate();
                }
            }
            if (node == null)
            {
                Tree.TreeList.FocusedNode = _rootNode;
            }
            return this.GetNodePath(node);
        }

        /// <summary>
        /// The path is computed and traced only when PathSelected has subscribers.
        /// </summary>
        private void _OnPathSelect(TreeListNode node)
        {
            if (this.PathSelected != null)
            {
                string path = this.GetNodePath(node);
                Tracer.TraceDebug(path);
                this.PathSelected(this, new PathSelectArgs(path));
            }
        }

        /// <summary>
        /// ShowPopupMenu handlers get the first chance to act. Setting Handled suppresses the
        /// default _popup, and with no handlers the default menu shows whenever it is set.
        /// </summary>
        private void _OnPopupMenu(System.Drawing.Point location)
        {
            PopupMenuEventArgs e = null;

            if (this.ShowPopupMenu != null)
            {
                e = new PopupMenuEventArgs(location);
                this.ShowPopupMenu(this, e);
            }

            if (_popup != null && (e == null || !e.Handled))
            {
                _popup.ShowPopup(location);
            }
        }

        /// <summary>
        /// goin' down
        /// </summary>
        private TreeListNode _DrillTree(TreeListNodes tnc, string path)
        {
            // Depth-first search that returns the first node whose upper-cased path equals the
            // target, or null.
            TreeListNode drilled = null;
            // if the path starts with two slashes, then this is a UNC path
            bool localPath = path.Length > 2 && path[0] == '\\' && path[1] == '\\';
            // After the special-node branches fail, the same node still goes through the exact and
            // containment checks below.
            foreach (TreeListNode node in tnc)
            {
                string nodePath = GetNodePath(node).ToUpper();

                //if this is My Computer node, go through it (iff path isn't remote)
                if (nodePath == "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}" && !localPath)
                {
                    node.Expanded = true;
                    TreeListNode result = _DrillTree(node.Nodes, path);
                    if (result != null)
                    {
                        drilled = result;
                        break;
                    }
                }
                else if (localPath)
                {
                    //this case is for UNC paths
                    if (nodePath == "::{208D2C60-3AEA-1069-A2D7-08002B30309D}" ||      // "My Network Neighborhood" node
                        nodePath == "::{F02C1A0D-BE21-4350-88B0-7367FC96EF3C}")       // "Microsoft Windows Network" node
                    {
                        node.Expanded = true;
                        TreeListNode result = _DrillTree(node.Nodes, path);
                        if (result != null)
                        {
                            drilled = result;
                            break;
                        }
                    }
                }

                // An exact match ends the search. Otherwise a node whose path occurs inside the
                // target is loaded and searched. For example, with target "C:\DATA\MAIL", node
                // "C:\DATA" is descended into while "D:\" is not.
                if (path == nodePath)
                {
                    drilled = node;
                    break;
                }
                else if (path.IndexOf(nodePath) > -1)
                {
                    this.Tree.LoadNode(node);
                    TreeListNode result = _DrillTree(node.Nodes, path);
                    if (null != result)
                    {
                        drilled = result;
                        break;
                    }
                }
            }
            return drilled;
        }

        /// <summary>
        /// Returns the sorted mail data files in a folder. Shell namespace paths beginning with ':'
        /// and paths shorter than two characters yield none.
        /// </summary>
        protected override string[] GetContainerFiles(IFolderTreeNodeItem item)
        {
            List<string> files = new List<string>();
            try
            {
                List<string> lfiles = new List<string>();
                if (item.Path.Length >= 2 && item.Path[0] != ':')
                {
                    lfiles.AddRange(System.IO.Directory.GetFiles(item.Path).Where(f => string.Equals(System.IO.Path.GetExtension(f), "." + Helper.PstExtension, StringComparison.OrdinalIgnoreCase)));
                    lfiles.AddRange(System.IO.Directory.GetFiles(item.Path).Where(f => string.Equals(System.IO.Path.GetExtension(f), "." + Helper.OstExtension, StringComparison.OrdinalIgnoreCase)));
                    lfiles.AddRange(System.IO.Directory.GetFiles(item.Path).Where(f => string.Equals(System.IO.Path.GetExtension(f), "." + Helper.MboxExtension, StringComparison.OrdinalIgnoreCase)));
                    // The extensions match in any case (file names are case-sensitive on some
                    // systems). The three are searched separately, then sorted together so that
                    // the file types interleave by name.
                    lfiles.Sort();
                    // Assigned only after all three searches succeed, so a failure in any of them
                    // (missing folder, denied access) returns an empty array rather than partial
                    // results.
                    files = lfiles;
                }
            }
            catch
            {
            }
            return files.ToArray();
        }
        #endregion

        #region Handlers

        void _TreeList_MouseClick(object sender, MouseEventArgs e)
        {
            // Only a right-click on a node acts; clicks on empty space are ignored.
            if (e.Button == MouseButtons.Right)
            {
                TreeList tree = sender as TreeList;
                TreeListHitInfo hitInfo = tree.CalcHitInfo(e.Location);
                if (hitInfo.Node != null)
                {
                    // Focus moves to the clicked node before the menu opens, so handlers and
                    // SelectedItem see that node. The point is converted to screen coordinates for
                    // ShowPopup.
                    this.Focus();
                    tree.FocusedNode = hitInfo.Node;
                    System.Drawing.Point location = tree.PointToScreen(e.Location);
                    _OnPopupMenu(location);
                }
            }
        }

        void _TreeList_KeyUp(object sender, KeyEventArgs e)
        {
            // Unmodified Enter raises PathSelected for the focused node. Unmodified F5 reloads
            // that node's subtree. Both keys are marked handled.
            if (Keys.Return == e.KeyCode && Keys.None == e.Modifiers)
            {
                e.Handled = true;
                _OnPathSelect(Tree.TreeList.FocusedNode);
            }
            else if (Keys.F5 == e.KeyCode && Keys.None == e.Modifiers)
            {
                e.Handled = true;
                Tree.ReloadTree(Tree.TreeList.FocusedNode);
            }
        }

        void _TreeList_AfterFocusNode(object sender, NodeEventArgs e)
        {
            // Focus changes raise PathSelected only while ShowDefaultItemInFolder is true.
            if (ShowDefaultItemInFolder)
            {
                _OnPathSelect(e.Node);
            }
        }

        /// <summary>
        /// Fills an expanding node's children under a wait cursor, which the finally block
        /// restores. Shell subfolders are added only for NodeItem nodes, but PrepareUnboundNodes is
        /// raised for every node.
        /// </summary>
        void _Tree_PrepareNodeTree(object sender, Forms.TreeNodeEventArgs e)
        {
            IFolderTreeNodeItem item = TreeControl.GetNodeItem(e.Node) as IFolderTreeNodeItem;
            System.Windows.Forms.Cursor c = System.Windows.Forms.Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            bool u = !this.Tree.IsUpdateLocked;
            if (u) this.Tree.BeginUpdate();

            try
            {
                if (item.GetType() == typeof(NodeItem))
                {
                    NodeItem nodeItem = item as NodeItem;
                    // The shell item enumerates its subfolders using this control's window handle.
                    // Each subfolder is then appended with its icon assigned.
                    nodeItem.ShellItem.Expand(false, true, this.Handle);
                    foreach (ShellItem si in nodeItem.ShellItem.SubFolders)
                    {
                        _AssignIcon(this.Tree.AppendTreeNode(e.Node, new NodeItem(si)));
                    }
                }
                if (PrepareUnboundNodes != null)
                {
                    PrepareExtraNodesArgs pena = new PrepareExtraNodesArgs(e.Node);
                    PrepareUnboundNodes(this, pena);
                }
            }
            finally
            {
                if (u) this.Tree.EndUpdate();
                Cursor.Current = c;
            }
        }

        /// <summary>
        /// One-shot handler: on the first tick it disables and unhooks the timer, then expands the
        /// root. Root expansion therefore happens about 20 ms after the root is created rather than
        /// inside Load.
        /// </summary>
        void _OnFitTimer(object sender, EventArgs e)
        {
            if (sender is System.Windows.Forms.Timer)
            {
                System.Windows.Forms.Timer timer = (System.Windows.Forms.Timer)sender;
                timer.Enabled = false;
                timer.Stop();
                timer.Tick -= new EventHandler(_OnFitTimer);
            }
            this._rootNode.Expanded = true;
        }

        #endregion

        /// <summary>
        /// Rebuilds the tree with a fresh desktop root; it always uses the desktop, even when a
        /// startup path was set. The desktop shell item is updated and cleared before being wrapped
        /// in a new root node.
        /// </summary>
        private void ReloadTreeControl()
        {
            if (!this.DesignMode)
            {
                this.Tree.BeginUpdate();
                this.Tree.ClearNodes();
                _browser.DesktopItem.Update(true, true);
                _browser.DesktopItem.Clear(true, true);
                _rootNode = this.Tree.AppendTreeNode(null, new NodeItem(_browser.DesktopItem));
                _AssignIcon(_rootNode);
                this.Tree.EndUpdate();
                // Same root announcement and delayed expansion as the Load handler.
                if (_selectRoot)
                {
                    _OnPathSelect(_rootNode);
                }
                System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
                _timer.Tick += new EventHandler(_OnFitTimer);
                _timer.Interval = 20;
                _timer.Enabled = true;
                _timer.Start();
            }
        }

        #region Control events

        /// <summary>
        /// Mail file path for the root, read once by the Load handler.
        /// </summary>
        private string startupPath;
        /// <summary>
        /// Load event handler.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event's arguments.</param>
        void _FolderTreeControl_Load(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                this.Tree.BeginUpdate();
              
                if(this.startupPath==null || ""==this.startupPath)
                {
                _rootNode=this.Tree.AppendTreeNode(null, new NodeItem(_browser.DesktopItem));
                }
                else
                {
                    _rootNode=this.Tree.AppendTreeNode(null, new PstFileItem(startupPath));
                }

                _AssignIcon(_rootNode);
                this.Tree.EndUpdate();
                if (_selectRoot)
                {
                    _OnPathSelect(_rootNode);
                }
                System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
                _timer.Tick += new EventHandler(_OnFitTimer);
                _timer.Interval = 20;
                _timer.Enabled = true;
                _timer.Start();
            }
        }

        #endregion

        /// <summary>
        /// Fires when path is selected.
        /// </summary>
        public event EventHandler<PathSelectArgs> PathSelected;

        /// <summary>
        /// Fires when popup is about to show.
        /// </summary>
        public event EventHandler<PopupMenuEventArgs> ShowPopupMenu;

        /// <summary>
        /// Raised while a node's children are prepared, after any shell subfolders were added.
        /// Handlers receive that node and can append their own nodes under it.
        /// </summary>
        public event EventHandler<PrepareExtraNodesArgs> PrepareUnboundNodes;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Also wires the Load handler, which is what creates the root node.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeControl1 = new TreeControl();
            this.SuspendLayout();
            // 
            // treeControl1
            // 
            this.treeControl1.Dock = DockStyle.Fill;
            this.treeControl1.Editable = true;
            this.treeControl1.Location = new System.Drawing.Point(0, 0);
            this.treeControl1.Name = "treeControl1";
            this.treeControl1.PostBrowsable = true;
            this.treeControl1.Size = new System.Drawing.Size(336, 695);
            this.treeControl1.TabIndex = 0;
            // 
            // FolderTreeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.treeControl1);
            this.Name = "FolderTreeControl";
            this.Size = new System.Drawing.Size(336, 695);
            this.Load += new EventHandler(this._FolderTreeControl_Load);
            this.ResumeLayout(false);
        }
    }


    /// <summary>
    /// Shell folder tree node item.
    /// </summary>
    public class NodeItem : IFolderTreeNodeItem
    {
        /// <summary>
        /// Wrapped shell item that supplies every property below.
        /// </summary>
        private ShellItem _item;

        /// <summary>
        /// Construction.
        /// </summary>
        /// <param name="item">ImageItem.</param>
        public NodeItem(ShellItem item)
        {
            _item = item;
        }

        #region Properties

        /// <summary>
        /// Provides acces to ImageItem.
        /// </summary>
        public ShellItem ShellItem
        {
            get { return _item; }
        }

        #endregion

        #region ITreeDataItem Members

        /// <summary>
        /// Specifies whethet node is folder.
        /// </summary>
        public bool IsFolder
        {
            get { return _item.IsFolder; }
        }

        /// <summary>
        /// Specifies whether node can be browsed by the tree.
        /// </summary>
        public bool IsBrowsable
        {
            // Only file-system items count as browsable.
            get { return _item.IsFileSystem; }
        }

        /// <summary>
        /// Acces to the node text.
        /// </summary>
        public string Name
        {
            get { return _item.Text; }
        }

        #endregion

        #region IFolderTreeNodeItem Members

        /// <summary>
        /// Cached folder path.
        /// </summary>
        private string _path;

        /// <summary>
        /// Provides access to the folder path.
        /// </summary>
        public string Path
        {
            get 
            {
                // The path is resolved on first read and cached. The desktop item is recognised by
                // comparing it with its browser's DesktopItem, and Refresh does not reset the
                // cache.
                if (null == _path)
                {
                    if (_item.Equals(_item.Browser.DesktopItem))
                    {
                        _path = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    }
                    else
                    {
                        _path = ShellItem.GetRealPath(_item);
                    }
                }
                return _path;
            }
        }

        #endregion

        /// <summary>
        /// Refreshes the node.
        /// </summary>
        public void Refresh()
        {
            // Updates the shell item's contents; the cached Path stays as it was.
            ShellItem.Update(false, true);
        }
    }

    /// <summary>
    /// PrepareUnboundNodes event arguments.
    /// </summary>
    public class PrepareExtraNodesArgs : TreeNodeEventArgs
    {
        /// <summary>
        /// Construction.
        /// </summary>
        /// <param name="node">Node.</param>
        public PrepareExtraNodesArgs(TreeListNode node)
            : base(node)
        { 
        }

        /// <summary>
        /// Specifies whether popup menu event handled.
        /// </summary>
        bool _handled = false;

        /// <summary>
        /// Specifies whether the event was handled.
        /// </summary>
        public bool Handled
        {
            get { return _handled; }
            set { _handled = value; }
        }
    }

    /// <summary>
    /// Event arguments.
    /// </summary>
    public class PathSelectArgs : EventArgs
    {
        /// <summary>
        /// Selected path.
        /// </summary>
        private string _path;

        /// <summary>
        /// Construction.
        /// </summary>
        public PathSelectArgs(string path)
        {
            _path = path;
        }

        public string Path
        {
            get { return _path; }
        }
    }
}
