/*
 * Wraps a FolderTreeControl with a toolbar and popup menu to refresh the tree, open the selected
 * folder or its properties in the shell, and copy dropped files into a folder. Selections from the
 * inner tree are raised again as PathSelected, either at once or after SelectTimeout milliseconds
 * without a newer selection, so quick moves report only the last path. Folder actions first
 * resolve a mail container path to its file and then to a directory. The two recursive-enumeration
 * check items are kept in step.
 */
using System;

using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraBars;
using Zaltenor.Toys;

namespace Zaltenor.Forms {
	public class ExplorerTreeControl: BaseControl {
		/// <summary>
		/// Delay in milliseconds; zero or less means selections are raised at once.
		/// </summary>
		private int _interval = 0;
		/// <summary>
		/// A Windows Forms timer, so Tick runs on the UI thread; its Tag carries the pending path.
		/// </summary>
		private Timer _timer = new Timer();
		private string startupPath;
		private bool openPSTWithExplorerTree;
		private System.ComponentModel.IContainer components = null;

		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraBars.Bar bar3;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.PopupMenu popupMenu1;
		private DevExpress.XtraBars.BarButtonItem barItem_OpenInExplorer;
		private DevExpress.XtraBars.BarButtonItem barItem_FolderProperties;
		public DevExpress.XtraBars.BarButtonItem barItem_RefreshTree;
		private BarCheckItem barItem_EnumerateFolderMessagesRecursive;
		private BarButtonItem barItem_EnumerateFolderMessages;
		private BarButtonItem barItem_AddFolderToFavorites;
		private FolderTreeControl fileTreeControl1;
		private BarCheckItem barCheckReadAllFolders;

		public event EventHandler<PathSelectArgs> PathSelected;

		private bool _menuEnabled = true;
		/// <summary>
		/// The flag must be stored before InitializeComponent, which passes it to the
		/// FolderTreeControl constructor.
		/// </summary>
		public ExplorerTreeControl(bool _openPSTWithExplorerTree) {
			openPSTWithExplorerTree = _openPSTWithExplorerTree;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			fileTreeControl1.SetStartupPath(startupPath);
			// Handlers are wired only outside design mode, so at design time the timer never ticks
			// and selections are not forwarded.
			if (!this.DesignMode) {
				this.fileTreeControl1.PathSelected += new EventHandler<PathSelectArgs>(this._FileTreeControl_PathSelected);
				this.fileTreeControl1.PopupMenu = this.popupMenu1;
				_timer.Tick += new EventHandler(this._Timer_Tick);
			}
		}

		public void setStartupPath(string startupPath)
		{
			fileTreeControl1.SetStartupPath(startupPath);
		}

		public override bool AllowDrop {
			get { return this.fileTreeControl1.AllowDrop; }
			set { this.fileTreeControl1.AllowDrop = value; }
		}

		public int SelectTimeout {
			get { return _interval; }
			// Zero or less stops any pending tick; a positive value only sets the interval, and
			// the next selection starts the timer.
			set {
				_interval = value;
				if (_interval <= 0)
					_timer.Stop();
				else
					_timer.Interval = _interval;
			}
		}

		public bool SelectedRootAtStart {
			get { return this.fileTreeControl1.SelectRootAtStart; }
			set { this.fileTreeControl1.SelectRootAtStart = value; }
		}

		public bool ShowDefaultItemInFolder {
			get { return this.fileTreeControl1.ShowDefaultItemInFolder; }
			set { this.fileTreeControl1.ShowDefaultItemInFolder = value; }
		}

		public string SelectedFolder {
			get { return this.fileTreeControl1.SelectedPath; }
			set { this.fileTreeControl1.SelectedPath = value; }
		}

		public bool MenuEnabled {
			get { return _menuEnabled; }
			set { _menuEnabled = value; }
		}

		public bool ToolBarEnabled {
			get { return this.bar1.Visible; }
			set { this.bar1.Visible = value; }
		}

		public FolderTreeControl FolderTree {
			get { return this.fileTreeControl1; }
		}

		/// <summary>
		/// A negative index skips that target, so one item can be linked into the menu, the
		/// toolbar, or both.
		/// </summary>
		public void AddBarItem(BarItem item, int toMenuIndex, int toToolBarIndex) {
			if (toMenuIndex >= 0) this.Menu.ItemLinks.Insert(toMenuIndex, item);
			if (toToolBarIndex >= 0) this.bar1.ItemLinks.Insert(toToolBarIndex, item);
		}

		public PopupMenu Menu { get { return this.popupMenu1; } }
		public BarCheckItem RecursiveBarItem { get { return this.barItem_EnumerateFolderMessagesRecursive; } }
		public BarItem FavoritesBarItem { get { return this.barItem_AddFolderToFavorites; } }
		public BarItem EnumerateBarItem { get { return this.barItem_EnumerateFolderMessages; } }

		private void _OnPathSelect(string path) {
			if (this.PathSelected != null)
				this.PathSelected(this, new PathSelectArgs(path));
		}

		protected override void _UpdateLocalization() {
			this.barItem_RefreshTree.Caption = Localizer.CtrlFolderTree_RefreshTree;
			this.barItem_OpenInExplorer.Caption = Localizer.CtrlFolderTree_OpenInExplorer;
			this.barItem_EnumerateFolderMessagesRecursive.Caption = Localizer.CtrlFolderTree_EnumerateFolderMessagesRecursive;
			this.barCheckReadAllFolders.Caption = Localizer.CtrlFolderTree_EnumerateFolderMessagesRecursive;
			this.barItem_FolderProperties.Caption = Localizer.CtrlFolderTree_FolderProperties;
		}

		private void _FileTreeControl_PathSelected(object sender, PathSelectArgs e) {
			Tracer.TraceDebug(e.Path);
			// Stop then Start restarts the countdown, so a newer selection replaces the pending
			// one; with 300 ms, selections at 0 and 200 ms raise one event at 500 ms for the
			// second path.
			if (_interval <= 0)
				_OnPathSelect(e.Path);
			else {
				_timer.Tag = e.Path;
				_timer.Stop();
				_timer.Start();
			}
		}

		private void _Timer_Tick(object sender, EventArgs e) {
			string path = _timer.Tag as string;
			_timer.Stop();
			// A pending selection is dropped if the control is hidden when the timer fires.
			if (this.Visible)
				_OnPathSelect(path);
		}

		/// <summary>
		/// Errors from parsing, the file system or the action are traced under exceptionTitle and
		/// not shown to the user.
		/// </summary>
		private void DoSelectedFolderAction(Action<string> action, string exceptionTitle) {
			string path = this.SelectedFolder;
			try {
				MailContainerPath containerPath;
				// A path that parses as a mail container is replaced by its FilePath; if the
				// result is not an existing directory its parent is used, so C:\Mail\box.pst
				// becomes C:\Mail.
				MailContainerPath.TryParse(path, out containerPath);
				if (containerPath != null)
					path = containerPath.FilePath;

				if (!Directory.Exists(path)) {
					path = Path.GetDirectoryName(path);
				}
				action(path);
			}
			catch (Exception ex) {
				Tracer.TraceException(ex, exceptionTitle);
			}
		}

		private void barItem_OpenInExplorer_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			DoSelectedFolderAction(ShellExecute.Open, "Open folder in explorer exception");
		}

		private void barItem_FolderProperties_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			DoSelectedFolderAction(ShellExecute.OpenProperties, "Folder properties exception");
		}

		private void _BarItem_RefreshTree_ItemClick(object sender, ItemClickEventArgs e) {
			this.fileTreeControl1.RefreshTree();
		}

		private void folderTreeView1_DragOver(object sender, DragEventArgs e) {
		}

		private void folderTreeView1_DragDrop(object sender, DragEventArgs e) {
			// Set first, so the effect stays Copy even when the drop is ignored below.
			e.Effect = DragDropEffects.Copy;
			// The event gives screen coordinates; they are mapped to client coordinates of
			// fileTreeControl1 before the hit test.
			DevExpress.XtraTreeList.TreeListHitInfo ti =
				this.fileTreeControl1.Tree.TreeList.CalcHitInfo(
					this.fileTreeControl1.PointToClient(new Point(e.X, e.Y))
				);
			if (ti == null || ti.Node == null || ti.Node.Tag == null)
				return;

			NodeItem item = ti.Node.Tag as NodeItem;
			// Only nodes whose NodeItem path is an existing directory accept files; other tags and
			// missing folders end the drop silently.
			if (item != null && Directory.Exists(item.Path)) {
				string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
				foreach (string sf in files) {
					string fname = Path.GetFileName(sf);
					string df = Path.Combine(item.Path, fname);
					// An existing target is overwritten only after Yes; No skips that file and the
					// loop goes on with the rest.
					if (File.Exists(df)) {
						string message =
							string.Format(Localizer.CtrlFolderTree_FileAlreadyExists, df);
						if (DialogResult.Yes != NotifyBox.ShowQuestion(message, MessageBoxButtons.YesNo))
							continue;
					}
					try {
						File.Copy(sf, df, true);
					}
					catch (Exception ex) {
						Tracer.TraceException(ex, "Drop copy exception");
					}
				}
			}
		}

		private void _FolderTreeControl_Load(object sender, EventArgs e) {
		}

		private void barItem_EnumerateFolderMessagesRecursive_CheckedChanged(object sender, ItemClickEventArgs e) {
			// Copies the recursive item's checked state onto the toolbar check item.
			this.barCheckReadAllFolders.Checked = this.RecursiveBarItem.Checked;
		}

		private void barCheckReadAllFolders_ItemClick(object sender, ItemClickEventArgs e) {
			// The click is passed to the recursive item, whose CheckedChanged handler then sets
			// this item's Checked from it.
			this.RecursiveBarItem.PerformClick();
		}

		private void folderTreeView1_DragEnter(object sender, DragEventArgs e) {
			// Only file-list drags get the copy effect; other data leaves the effect unchanged.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
				e.Effect = DragDropEffects.Copy;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The popup menu holds refresh, open and properties; toolbar bar1 adds the read-all check
		/// item; the main menu and status bars stay hidden. The popup menu is attached to the tree
		/// in the constructor, not here.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExplorerTreeControl));
			this.barManager1 = new DevExpress.XtraBars.BarManager();
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barItem_RefreshTree = new DevExpress.XtraBars.BarButtonItem();
			this.barItem_FolderProperties = new DevExpress.XtraBars.BarButtonItem();
			this.barItem_OpenInExplorer = new DevExpress.XtraBars.BarButtonItem();
			this.barCheckReadAllFolders = new DevExpress.XtraBars.BarCheckItem();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.bar3 = new DevExpress.XtraBars.Bar();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.barItem_EnumerateFolderMessagesRecursive = new DevExpress.XtraBars.BarCheckItem();
			this.barItem_EnumerateFolderMessages = new DevExpress.XtraBars.BarButtonItem();
			this.barItem_AddFolderToFavorites = new DevExpress.XtraBars.BarButtonItem();
			this.popupMenu1 = new DevExpress.XtraBars.PopupMenu();
			this.fileTreeControl1 = new Zaltenor.Forms.FolderTreeControl(openPSTWithExplorerTree);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).BeginInit();
			this.SuspendLayout();
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar2,
            this.bar3});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barItem_OpenInExplorer,
            this.barItem_FolderProperties,
            this.barItem_RefreshTree,
            this.barItem_EnumerateFolderMessagesRecursive,
            this.barItem_EnumerateFolderMessages,
            this.barItem_AddFolderToFavorites,
            this.barCheckReadAllFolders});
			this.barManager1.MainMenu = this.bar2;
			this.barManager1.MaxItemId = 9;
			this.barManager1.StatusBar = this.bar3;
			// 
			// bar1
			// 
			this.bar1.BarName = "Tools";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 1;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barItem_RefreshTree),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItem_FolderProperties),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItem_OpenInExplorer),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckReadAllFolders)});
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.DisableClose = true;
			this.bar1.OptionsBar.DisableCustomization = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			this.bar1.Text = "Tools";
			// 
			// barItem_RefreshTree
			// 
			this.barItem_RefreshTree.Caption = "_RefreshTree";
			this.barItem_RefreshTree.Glyph = global::Zaltenor.Forms.Properties.Resources.RefreshFolder16x16;
			this.barItem_RefreshTree.Id = 5;
			this.barItem_RefreshTree.Name = "barItem_RefreshTree";
			this.barItem_RefreshTree.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._BarItem_RefreshTree_ItemClick);
			// 
			// barItem_FolderProperties
			// 
			this.barItem_FolderProperties.Caption = "_FolderProperties";
			this.barItem_FolderProperties.Glyph = global::Zaltenor.Forms.Properties.Resources.Properties16x16;
			this.barItem_FolderProperties.Id = 4;
			this.barItem_FolderProperties.Name = "barItem_FolderProperties";
			this.barItem_FolderProperties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barItem_FolderProperties_ItemClick);
			// 
			// barItem_OpenInExplorer
			// 
			this.barItem_OpenInExplorer.Caption = "_OpenInExplorer";
			this.barItem_OpenInExplorer.Glyph = global::Zaltenor.Forms.Properties.Resources.OpenInExplorer16x16;
			this.barItem_OpenInExplorer.Id = 2;
			this.barItem_OpenInExplorer.Name = "barItem_OpenInExplorer";
			this.barItem_OpenInExplorer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barItem_OpenInExplorer_ItemClick);
			// 
			// barCheckReadAllFolders
			// 
			this.barCheckReadAllFolders.Caption = "_ReadAllFolders";
			this.barCheckReadAllFolders.Glyph = ((System.Drawing.Image)(resources.GetObject("barCheckReadAllFolders.Glyph")));
			this.barCheckReadAllFolders.Id = 8;
			this.barCheckReadAllFolders.Name = "barCheckReadAllFolders";
			this.barCheckReadAllFolders.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckReadAllFolders_ItemClick);
			// 
			// bar2
			// 
			this.bar2.BarName = "Main menu";
			this.bar2.DockCol = 0;
			this.bar2.DockRow = 0;
			this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar2.OptionsBar.MultiLine = true;
			this.bar2.OptionsBar.UseWholeRow = true;
			this.bar2.Text = "Main menu";
			this.bar2.Visible = false;
			// 
			// bar3
			// 
			this.bar3.BarName = "Status bar";
			this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
			this.bar3.DockCol = 0;
			this.bar3.DockRow = 0;
			this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
			this.bar3.OptionsBar.AllowQuickCustomization = false;
			this.bar3.OptionsBar.DrawDragBorder = false;
			this.bar3.OptionsBar.UseWholeRow = true;
			this.bar3.Text = "Status bar";
			this.bar3.Visible = false;
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Size = new System.Drawing.Size(504, 51);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 479);
			this.barDockControlBottom.Size = new System.Drawing.Size(504, 23);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 51);
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 428);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(504, 51);
			this.barDockControlRight.Size = new System.Drawing.Size(0, 428);
			// 
			// barItem_EnumerateFolderMessagesRecursive
			// 
			this.barItem_EnumerateFolderMessagesRecursive.Caption = "_EnumerateFolderMessagesRecursive";
			this.barItem_EnumerateFolderMessagesRecursive.Id = 72;
			this.barItem_EnumerateFolderMessagesRecursive.Name = "barItem_EnumerateFolderMessagesRecursive";
			this.barItem_EnumerateFolderMessagesRecursive.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barItem_EnumerateFolderMessagesRecursive_CheckedChanged);
			// 
			// barItem_EnumerateFolderMessages
			// 
			this.barItem_EnumerateFolderMessages.Caption = "_EnumerateFolderMessages";
			this.barItem_EnumerateFolderMessages.Id = 51;
			this.barItem_EnumerateFolderMessages.Name = "barItem_EnumerateFolderMessages";
			// 
			// barItem_AddFolderToFavorites
			// 
			this.barItem_AddFolderToFavorites.Caption = "_AddFolderToFavorites";
			this.barItem_AddFolderToFavorites.Glyph = ((System.Drawing.Image)(resources.GetObject("barItem_AddFolderToFavorites.Glyph")));
			this.barItem_AddFolderToFavorites.Id = 53;
			this.barItem_AddFolderToFavorites.ImageIndex = 10;
			this.barItem_AddFolderToFavorites.Name = "barItem_AddFolderToFavorites";
			// 
			// popupMenu1
			// 
			this.popupMenu1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barItem_RefreshTree, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItem_OpenInExplorer, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barItem_FolderProperties)});
			this.popupMenu1.Manager = this.barManager1;
			this.popupMenu1.Name = "popupMenu1";
			// 
			// fileTreeControl1
			// 
			this.fileTreeControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fileTreeControl1.Location = new System.Drawing.Point(0, 51);
			this.fileTreeControl1.Name = "fileTreeControl1";
			this.fileTreeControl1.PopupMenu = null;
			this.fileTreeControl1.SelectedPath = "";
			this.fileTreeControl1.SelectRootAtStart = true;
			this.fileTreeControl1.ShowDefaultItemInFolder = true;
			this.fileTreeControl1.Size = new System.Drawing.Size(504, 428);
			this.fileTreeControl1.TabIndex = 4;
			this.fileTreeControl1.DragEnter += new System.Windows.Forms.DragEventHandler(this.folderTreeView1_DragEnter);
			this.fileTreeControl1.DragDrop += new System.Windows.Forms.DragEventHandler(this.folderTreeView1_DragDrop);
			this.AllowDrop = true;
			// 
			// ExplorerTreeControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.fileTreeControl1);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "ExplorerTreeControl";
			this.Size = new System.Drawing.Size(504, 502);
			this.Load += new System.EventHandler(this._FolderTreeControl_Load);
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenu1)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
