/*
 * The indexing projects tree that the main window hosts. It shows every project with its folders,
 * files and mail folders, and the indexing status of each, where a file's "errors" link opens its
 * ErrorReport. Its tool strip and context menu create, rename, delete and sort projects, add files
 * and folders, remove resources, restart indexing, open a file's location, switch the mail folder
 * subfolder option and start the import wizards. It is also where the background indexing gets its
 * work: it hands the project list to the ResourceWatcher, sends changed files to Indexer.Reindex and
 * removed ones to Indexer.RemoveFromIndex. Status changes arrive on the indexing thread, so they
 * only mark the tree dirty and a timer refreshes the status column on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using MailIndexer.Indexing;
using MailIndexer.Indexing.Resources;
using MailIndexer.ProjectManagement;

namespace MailIndexer.UI
{
    /// <summary>
    /// Two volatile flags connect the background side to the UI. The watcher, indexer and import
    /// handlers set structureChanged and dirty, and the one-second timer reads them on the UI
    /// thread: structureChanged leads to a full LoadProjects, otherwise only the status cells are
    /// rewritten. LoadProjects copies each project's resources through its ForEach methods and
    /// rebuilds the nodes while the loading flag silences focus events, then focuses the previously
    /// selected object again. OnNodeFocused works out Project, Resource and MailFolder from the
    /// focused node's tag, updates which commands are enabled, and raises NodeSelected only when
    /// the tag object changes. Commands call ProjectManager or Indexer and then rebuild, and
    /// Dispose detaches every handler from the singletons.
    /// </summary>
    public class IndexingProjectsTreeDevX : UserControl, IOpenFileFromWindowsHandler
    {
        private readonly TreeList treeList;
        private readonly TreeListColumn columnName;
        private readonly TreeListColumn columnStatus;
        private readonly ToolStrip toolStrip;
        private readonly ContextMenuStrip contextMenu;
        private readonly Timer refreshTimer;
        /// <summary>
        /// Turns clicks on a status cell's link into ErrorLinkClicked events that carry the file's
        /// FileResource.
        /// </summary>
        private readonly TreeListLinkHelper.TreeListLinkHelper linkHelper;
        private ToolStripButton addProjectButton, removeProjectButton, addFileButton, addFolderButton, removeResourceButton;
        private ToolStripButton subfoldersButton, sortButton;
        private ToolStripDropDownButton importButton;
        private ToolStripMenuItem restartMenuItem, renameMenuItem, openLocationMenuItem;
        /// <summary>
        /// Set by handlers that may run off the UI thread and cleared by RefreshStatuses on the UI
        /// thread, so it is volatile. The timer only acts while it is true.
        /// </summary>
        private volatile bool dirty;
        /// <summary>
        /// True only while the handlers are attached, so UnwireIndexing does nothing when the
        /// constructor skipped WireIndexing.
        /// </summary>
        private bool wired;
        /// <summary>
        /// Starts false, so nodes keep the order of the project list until Sort sets it.
        /// </summary>
        private bool sortAlphabetically;
        /// <summary>
        /// True while LoadProjects rebuilds the nodes, so the focus changes caused by clearing and
        /// appending nodes do not reach OnNodeFocused.
        /// </summary>
        private bool loading;
        /// <summary>
        /// The tag of the last focused node. OnNodeFocused compares against it by reference, so
        /// that a rebuild that focuses the same object again raises no NodeSelected.
        /// </summary>
        private object lastSelected;

        /// <summary>
        /// Raised from OnNodeFocused, with the focused tag (or null) as Subject.
        /// </summary>
        public event EventHandler<NodeSelectedEventArgs> NodeSelected;
        /// <summary>
        /// Raised by the subfolders button, with the current selection as Subject. Handlers read
        /// the new state from IncludeMailFolderSubfolders.
        /// </summary>
        public event EventHandler<NodeSelectedEventArgs> DisplaySearchSubFoldersChanged;
        /// <summary>
        /// Re-raised from any ErrorReport this control opens, with the report's own argument.
        /// </summary>
        public event EventHandler<IndexingErrorDisplayWrapper> ErrorReportItemClicked;

        /// <summary>Remembers the folder of the last added file or folder.</summary>
        public ISettings Settings { get; set; }

        /// <summary>The project of the selected node.</summary>
        public Project Project { get; set; }

        /// <summary>The selected folder or file, or the file of the selected mail folder.</summary>
        public Resource Resource { get; set; }

        /// <summary>The selected mail folder.</summary>
        public MailFolder MailFolder { get; set; }

        /// <summary>True once the host window closes; the tree then stops refreshing.</summary>
        public bool HostAppClosing { get; set; }

        /// <summary>The object behind the focused node: a Project, a DirectoryResource, a FileResource or a MailFolder.</summary>
        public object Selection => treeList.FocusedNode?.Tag;

        /// <summary>
        /// Has no field of its own: the checked state of the tool strip button is the value.
        /// </summary>
        public bool IncludeMailFolderSubfolders
        {
            get => subfoldersButton.Checked;
            set => subfoldersButton.Checked = value;
        }

        public IndexingProjectsTreeDevX()
        {
            treeList = new TreeList { Dock = DockStyle.Fill, Name = "treeList" };
            columnName = new TreeListColumn { Caption = Localizer.IndexingProjectsTree_treeListColumnName_Caption, FieldName = "Name", Width = 220 };
            columnStatus = new TreeListColumn { Caption = Localizer.IndexingProjectsTree_treeListColumnStatus_Caption, FieldName = "Status", Width = 260 };
            // Gives the status column the link editor, which is what lets linkHelper make a file's
            // "errors" text clickable.
            columnStatus.ColumnEdit = new TreeListLinkHelper.MyRepositoryItem();
            treeList.Columns.AddRange(new[] { columnName, columnStatus });
            treeList.OptionsBehavior.Editable = false;
            // Fires during rebuilds too. OnNodeFocused ignores those calls while loading is set.
            treeList.FocusedNodeChanged += (s, e) => OnNodeFocused(e.Node);
            treeList.MouseDown += (s, e) =>
            {
                // A right click focuses the node under the pointer before the menu opens.
                if (e.Button == MouseButtons.Right)
                {
                    var node = treeList.CalcHitInfo(e.Location).Node;
                    if (node != null)
                        treeList.FocusedNode = node;
                }
            };
            linkHelper = new TreeListLinkHelper.TreeListLinkHelper(treeList);
            linkHelper.ErrorLinkClicked += (s, res) => ShowErrorReport(res);

            toolStrip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            addProjectButton = Button(Localizer.IndexingProjectsTree_toolStripButtonAddProject_Text, Localizer.IndexingProjectsTree_toolStripButtonAddProject_ToolTipText, (s, e) => NewProject());
            removeProjectButton = Button(Localizer.IndexingProjectsTree_toolStripButtonRemoveProject_Text, Localizer.IndexingProjectsTree_toolStripButtonRemoveProject_ToolTipText, (s, e) => DeleteProject());
            addFileButton = Button(Localizer.IndexingProjectsTree_toolStripButtonAddFile_Text, Localizer.IndexingProjectsTree_toolStripButtonAddFile_ToolTipText, (s, e) => AddFiles());
            addFolderButton = Button(Localizer.IndexingProjectsTree_toolStripButtonAddFolder_Text, Localizer.IndexingProjectsTree_toolStripButtonAddFolder_ToolTipText, (s, e) => AddFolder());
            removeResourceButton = Button(Localizer.IndexingProjectsTree_toolStripButtonRemoveResource_Text, Localizer.IndexingProjectsTree_toolStripButtonRemoveResource_ToolTipText, (s, e) => RemoveResource());
            importButton = new ToolStripDropDownButton(Localizer.Import_Emails);
            importButton.DropDownItems.Add(Localizer.From_this_computer, null, (s, e) => ImportFromThisComputer());
            importButton.DropDownItems.Add(Localizer.Attached_Drive, null, (s, e) => ImportFromDrives(false));
            importButton.DropDownItems.Add(Localizer.Network_Drive, null, (s, e) => ImportFromDrives(true));
            importButton.DropDownItems.Add(Localizer.Manually_select_files, null, (s, e) => AddFiles());
            sortButton = Button(Localizer.Sort_A_Z, Localizer.Sort_A_Z, (s, e) => Sort());
            subfoldersButton = Button(Localizer.Include_subfolders, Localizer.Include_subfolders, (s, e) => ToggleSubfolders());
            // With CheckOnClick the button flips its Checked state before its click handler runs,
            // so ToggleSubfolders sends the event with the new value already in
            // IncludeMailFolderSubfolders.
            subfoldersButton.CheckOnClick = true;
            toolStrip.Items.AddRange(new ToolStripItem[] { addProjectButton, removeProjectButton, new ToolStripSeparator(), addFileButton, addFolderButton, removeResourceButton, new ToolStripSeparator(), importButton, sortButton, subfoldersButton });

            contextMenu = new ContextMenuStrip();
            restartMenuItem = new ToolStripMenuItem(Localizer.IndexingProjectsTree_restartToolStripMenuItem_Text, null, (s, e) => RestartIndexing());
            renameMenuItem = new ToolStripMenuItem(Localizer.Rename, null, (s, e) => RenameProject());
            openLocationMenuItem = new ToolStripMenuItem(Localizer.Open_location, null, (s, e) => OpenLocation());
            contextMenu.Items.AddRange(new ToolStripItem[] { restartMenuItem, renameMenuItem, openLocationMenuItem });
            // Runs after the MouseDown handler has focused the right-clicked node, so the enabled
            // state of the menu items matches that node.
            contextMenu.Opening += (s, e) => UpdateCommands();
            treeList.ContextMenuStrip = contextMenu;

            Controls.Add(treeList);
            Controls.Add(toolStrip);
            Name = "IndexingProjectsTreeDevX";

            // A WinForms Timer raises Tick on the UI thread, so this is where the node updates
            // that background handlers ask for actually happen. Changes arriving within one second
            // are merged into a single refresh.
            refreshTimer = new Timer { Interval = 1000 };
            refreshTimer.Tick += (s, e) => { if (dirty && !HostAppClosing) RefreshStatuses(); };

            // Wiring and loading are skipped when there is no project list, and the timer then
            // never starts. The tree stays empty until someone calls LoadProjects.
            if (!DesignMode && ProjectManager.Instance.Projects != null)
            {
                WireIndexing();
                LoadProjects();
                refreshTimer.Start();
            }
            // Called even when nothing is loaded, so the buttons that need a selection start out
            // disabled.
            UpdateCommands();
        }

        private ToolStripButton Button(string text, string tip, EventHandler click)
        {
            return new ToolStripButton(text, null, click) { ToolTipText = tip, DisplayStyle = ToolStripItemDisplayStyle.Text };
        }

        #region Indexing wiring

        /// <summary>
        /// Gives the watcher the project list and connects what it finds to the indexer and to the
        /// tree, so the background indexing started by IndexingManager has work.
        /// </summary>
        private void WireIndexing()
        {
            // The watcher gets the project list before any handler is attached.
            var projects = ProjectManager.Instance.Projects;
            ResourceWatcher.Instance.Projects = projects;
            ResourceWatcher.Instance.FileChanged += Watcher_FileChanged;
            ResourceWatcher.Instance.FileRemoved += Watcher_FileRemoved;
            ResourceWatcher.Instance.DirectoryRemoved += Watcher_DirectoryRemoved;
            ResourceWatcher.Instance.FileAdded += Watcher_Changed;
            ResourceWatcher.Instance.DirectoryAdded += Watcher_Changed;
            Indexer.Instance.IndexingStarted += Indexer_Changed;
            Indexer.Instance.IndexingComplete += Indexer_Changed;
            // Only status changes arrive here. These rewrite the status cells without a rebuild,
            // because structureChanged is left alone.
            projects.ProjectStatusChanged += Projects_StatusChanged;
            wired = true;
        }

        private void UnwireIndexing()
        {
            if (!wired)
                return;
            ResourceWatcher.Instance.FileChanged -= Watcher_FileChanged;
            ResourceWatcher.Instance.FileRemoved -= Watcher_FileRemoved;
            ResourceWatcher.Instance.DirectoryRemoved -= Watcher_DirectoryRemoved;
            ResourceWatcher.Instance.FileAdded -= Watcher_Changed;
            ResourceWatcher.Instance.DirectoryAdded -= Watcher_Changed;
            Indexer.Instance.IndexingStarted -= Indexer_Changed;
            Indexer.Instance.IndexingComplete -= Indexer_Changed;
            // Reads ProjectManager.Instance.Projects again rather than a stored reference, so it
            // detaches from whichever list the singleton holds at dispose time.
            ProjectManager.Instance.Projects.ProjectStatusChanged -= Projects_StatusChanged;
            wired = false;
        }

        private void Watcher_FileChanged(object sender, FileChangedEventArgs e)
        {
            // The write time and size come from the watcher's event. RestartIndexing passes the
            // same two values, read from a FileInfo.
            Indexer.Instance.Reindex(e.FileResource, e.LastWriteTime, e.Size);
            dirty = true;
        }

        private void Watcher_FileRemoved(object sender, FileRemovedEventArgs e)
        {
            Indexer.Instance.RemoveFromIndex(e.FileResource);
            // Set before dirty: a timer tick that sees dirty also sees the structure change and
            // rebuilds instead of only rewriting statuses.
            structureChanged = true;
            dirty = true;
        }

        private void Watcher_DirectoryRemoved(object sender, DirectoryRemovedEventArgs e)
        {
            var cancel = false;
            // cancel starts false and nothing here sets it. Each file anywhere under the removed
            // directory is handed to RemoveFromIndex.
            e.Resource.ForEachInAllFiles(Indexer.Instance.RemoveFromIndex, ref cancel);
            structureChanged = true;
            dirty = true;
        }

        /// <summary>
        /// Takes its argument as object so it can serve both the FileAdded and DirectoryAdded
        /// events, whose argument types differ.
        /// </summary>
        private void Watcher_Changed(object sender, object e)
        {
            structureChanged = true;
            dirty = true;
        }

        private void Indexer_Changed(object sender, Operation op)
        {
            // The mail folders of a file become known when it has been indexed.
            structureChanged = true;
            dirty = true;
        }

        private void Projects_StatusChanged(object sender, EventArgs e)
        {
            dirty = true;
        }

        /// <summary>
        /// Read and cleared only in RefreshStatuses. LoadProjects does not clear it, so a flag set
        /// by an import wizard still causes one more rebuild on the next tick that finds dirty set.
        /// </summary>
        private volatile bool structureChanged;

        #endregion

        #region Nodes

        /// <summary>Builds the nodes of all projects again, keeping the focused object focused.</summary>
        public void LoadProjects()
        {
            // Kept before ClearNodes, because clearing removes the focused node and Selection
            // would then be null.
            var focused = Selection;
            loading = true;
            treeList.BeginUpdate();
            try
            {
                treeList.ClearNodes();
                // A null project list gives an empty tree instead of an exception.
                var projects = ProjectManager.Instance.Projects?.ToList() ?? new List<Project>();
                // Projects are ordered by ProjectName when sorting is on. For example "beta" and
                // "Alpha" become "Alpha", "beta".
                foreach (var project in Ordered(projects, p => p.ProjectName))
                {
                    var node = treeList.AppendNode(new object[] { project.ProjectName, ProjectStatusText(project) }, null, project);
                    if (project.Resources != null)
                    {
                        // Copied under the project's lock, since the watcher changes the list on
                        // the indexing thread.
                        var resources = new List<Resource>();
                        project.ForEachInResources(resources.Add);
                        AppendResources(node, resources);
                    }
                }
            }
            finally
            {
                treeList.EndUpdate();
                loading = false;
            }
            // FindNode compares tags with Equals. The tags are the same project and resource
            // objects as before the rebuild, so the old selection is found unless its object was
            // removed.
            if (focused != null)
                FocusObject(focused);
            // Called once here, after loading is cleared. It updates Project, Resource and
            // MailFolder, and raises NodeSelected only if the focused object differs from before.
            OnNodeFocused(treeList.FocusedNode);
        }

        private IEnumerable<T> Ordered<T>(IEnumerable<T> items, Func<T, string> name)
        {
            // Without sorting, the source order is returned as it stands. Sorting ignores case
            // under the current culture.
            return sortAlphabetically ? items.OrderBy(name, StringComparer.CurrentCultureIgnoreCase) : items;
        }

        private void AppendResources(TreeListNode parent, IEnumerable<Resource> resources)
        {
            // The list is copied before ordering, so OrderBy works on a snapshot rather than a
            // live collection.
            foreach (var res in Ordered(resources.ToList(), r => r.Name))
            {
                var node = treeList.AppendNode(new object[] { res.Name, StatusText(res) }, parent, res);
                // A directory's sub-items are copied through ForEachInSubItems, the same way
                // LoadProjects copies a project's resources. Directories without sub-items become
                // leaf nodes.
                if (res is DirectoryResource dir && dir.HasSubItems)
                {
                    var items = new List<Resource>();
                    dir.ForEachInSubItems(items.Add);
                    AppendResources(node, items);
                }
                else if (res is FileResource file && file.MailFolders != null)
                {
                    // A file shows mail folders only once its MailFolders are set. Indexer_Changed
                    // flags a rebuild so that they appear.
                    AppendMailFolders(node, file.MailFolders);
                }
            }
        }

        private void AppendMailFolders(TreeListNode parent, IEnumerable<MailFolder> folders)
        {
            foreach (var folder in folders)
            {
                // The sort setting is put on each folder before its SortedSubFolders are read, so
                // nested folders follow the same choice as the rest of the tree.
                folder.SortAlphabeticaly = sortAlphabetically;
                // A mail folder's status cell shows its item count. RefreshStatuses rewrites only
                // Project and Resource tags, so this number is written when the node is built.
                var node = treeList.AppendNode(new object[] { folder.Name, folder.ItemCount.ToString() }, parent, folder);
                if (folder.SortedSubFolders != null)
                    AppendMailFolders(node, folder.SortedSubFolders);
            }
        }

        private static string ProjectStatusText(Project project)
        {
            return project.MailFilesContainerStatus.ToString();
        }

        private static string StatusText(Resource res)
        {
            // A directory shows the status of the mail files it contains. Every other resource
            // shows its own StatusStr.
            if (res is DirectoryResource dir)
                return dir.MailFilesContainerStatus.ToString();
            return res.StatusStr;
        }

        /// <summary>
        /// Runs on the UI thread: rebuilds the nodes when the tree's structure changed, otherwise
        /// writes the status column of every node again.
        /// </summary>
        public void RefreshStatuses()
        {
            // Cleared before the work starts, so a change that arrives during this refresh sets it
            // again and is handled on the next tick.
            dirty = false;
            if (structureChanged)
            {
                structureChanged = false;
                LoadProjects();
                return;
            }
            // The nodes stay as they are and only the status cells are written again, which keeps
            // the focus and expansion untouched.
            ForEachNode(treeList.Nodes, node =>
            {
                if (node.Tag is Project project)
                    node.SetValue(columnStatus, ProjectStatusText(project));
                else if (node.Tag is Resource res)
                    node.SetValue(columnStatus, StatusText(res));
            });
        }

        /// <summary>
        /// Visits nodes depth-first, parent before children, with no way to stop early.
        /// </summary>
        private static void ForEachNode(TreeListNodes nodes, Action<TreeListNode> action)
        {
            foreach (TreeListNode node in nodes)
            {
                action(node);
                ForEachNode(node.Nodes, action);
            }
        }

        private TreeListNode FindNode(object tag)
        {
            TreeListNode found = null;
            // The whole tree is always walked. The null check keeps the first match in visiting
            // order.
            ForEachNode(treeList.Nodes, node => { if (found == null && Equals(node.Tag, tag)) found = node; });
            return found;
        }

        private void FocusObject(object tag)
        {
            var node = FindNode(tag);
            if (node != null)
            {
                treeList.FocusedNode = node;
            }
        }

        /// <summary>
        /// Raises NodeSelected when another object is focused; rebuilding the nodes around the
        /// same object raises nothing.
        /// </summary>
        private void OnNodeFocused(TreeListNode node)
        {
            if (loading)
                return;
            var tag = node?.Tag;
            MailFolder = tag as MailFolder;
            // For a mail folder, Resource becomes the file that holds it. Commands such as
            // RestartIndexing and OpenLocation then act on that file.
            Resource = tag is MailFolder folder ? folder.FileResource : tag as Resource;
            // The project comes from the tag itself, else from the resource, else from the mail
            // folder. For a null tag all three become null.
            Project = tag as Project ?? Resource?.Project ?? MailFolder?.Project;
            UpdateCommands();
            // The selection properties and command states are refreshed above even when the object
            // is unchanged, because a rebuild may have changed them.
            if (ReferenceEquals(tag, lastSelected))
                return;
            lastSelected = tag;
            NodeSelected?.Invoke(this, new NodeSelectedEventArgs { Subject = tag });
        }

        private void UpdateCommands()
        {
            var tag = Selection;
            // Deleting and renaming act only on a focused project node.
            removeProjectButton.Enabled = renameMenuItem.Enabled = tag is Project;
            // Uses the derived Project, so adding works from any node under a project.
            addFileButton.Enabled = addFolderButton.Enabled = Project != null;
            // Only resources the project holds itself can be removed; the watcher would find nested
            // ones on disk again.
            removeResourceButton.Enabled = tag is Resource res && res.Project != null && res.Project.Resources != null && res.Project.Resources.Contains(res);
            restartMenuItem.Enabled = Project != null;
            // Also enabled for a mail folder, since Resource then holds its file.
            openLocationMenuItem.Enabled = Resource != null;
        }

        #endregion

        #region Commands

        /// <summary>Asks for a name and creates a project; returns it, or null when cancelled.</summary>
        public Project NewProject()
        {
            using (var dialog = new NewProjectDialog())
            {
                // A cancelled dialog creates nothing and returns null. AddFiles, AddFolder and
                // HadleOpeningFilesFromWindows then stop.
                if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
                    return null;
                try
                {
                    // A rejected name throws ArgumentException, whose message is shown. No project
                    // is created and null is returned.
                    var project = ProjectManager.Instance.CreateIndexingProject(dialog.ProjectName);
                    // Set after creation, from the dialog's checkbox value.
                    project.IndexAttachments = dialog.IndexAttachments;
                    LoadProjects();
                    FocusObject(project);
                    return project;
                }
                catch (ArgumentException ex)
                {
                    ShowError(ex.Message);
                    return null;
                }
            }
        }

        public void RenameProject()
        {
            if (!(Selection is Project project))
                return;
            using (var dialog = new NewProjectDialog())
            {
                dialog.ProjectName = project.ProjectName;
                // Nothing happens on cancel or when the name is unchanged, compared
                // case-sensitively.
                if (dialog.ShowDialog(FindForm(), false) != DialogResult.OK || dialog.ProjectName == project.ProjectName)
                    return;
                // Names count as equal after trimming and lower-casing, so "Inbox " clashes with
                // "inbox". The renamed project itself is left out of the check.
                if (ProjectManager.Instance.Projects.Any(p => p != project && p.ProjectName.ToLower().Trim() == dialog.ProjectName.ToLower().Trim()))
                {
                    ShowError(Localizer.Project_with_the_same_name_already_exists_);
                    return;
                }
                project.ProjectName = dialog.ProjectName;
                // Flags the project list as changed, since a rename goes through no ProjectManager
                // method.
                ProjectManager.Instance.Projects.Changed = true;
                LoadProjects();
            }
        }

        public void DeleteProject()
        {
            if (!(Selection is Project project))
                return;
            if (MessageBox.Show(FindForm(), string.Format(Localizer.Are_you_sure_you_want_to_delete_project__0__, project.ProjectName), Localizer.Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // Removal is by Uid. After the rebuild the deleted project's node is gone, so focus
            // falls on whatever node the tree list focuses.
            ProjectManager.Instance.RemoveProject(project.Uid);
            LoadProjects();
            OnNodeFocused(treeList.FocusedNode);
        }

        public void AddFiles()
        {
            // With no project selected the user is first asked to create one. Cancelling that ends
            // the command.
            var project = Project ?? NewProject();
            if (project == null)
                return;
            // Opens in the last folder used, if Settings has one.
            using (var dialog = new OpenFileDialog { Multiselect = true, InitialDirectory = Settings?.Folder_Path })
            {
                // The filter is one entry: the localized text, then "|", then the allowed
                // extensions as patterns joined by ";". For example ".eml" and ".msg" give
                // "*.eml;*.msg".
                dialog.Filter = Localizer.IndexingProjectsTree_openFileDialog1_Filter + "|" + string.Join(";", Project.AllowedExts.Select(x => "*" + x));
                if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
                    return;
                AddPaths(project, dialog.FileNames);
            }
        }

        public void AddFolder()
        {
            var project = Project ?? NewProject();
            if (project == null)
                return;
            using (var dialog = new FolderBrowserDialog { SelectedPath = Settings?.Folder_Path })
            {
                if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
                    return;
                AddPaths(project, new[] { dialog.SelectedPath });
            }
        }

        /// <summary>
        /// Adds files and folders to a project. A single message file (.eml, .msg, .emlx) may be
        /// added through its folder instead, when the user agrees.
        /// </summary>
        public void AddPaths(Project project, IEnumerable<string> paths)
        {
            // The object to focus once everything is added: the result for the last path that gave
            // one.
            object last = null;
            foreach (var path in paths)
            {
                try
                {
                    // The remembered folder follows each path: a folder itself, or a file's parent
                    // directory.
                    if (Settings != null)
                        Settings.Folder_Path = Directory.Exists(path) ? path : System.IO.Path.GetDirectoryName(path);
                    if (Directory.Exists(path))
                    {
                        last = ProjectManager.Instance.AddDirectoryToProject(project.Uid, path);
                    }
                    else if (FileResource.FromPath(path, project).SingleMailFile &&
                             MessageBox.Show(FindForm(), Localizer.To_add_a_message_file_to_the_project + Environment.NewLine + Localizer.Do_you_want_to_add_the_parent_directory, Localizer.Adding_individual_messages, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        last = ProjectManager.Instance.AddDirectoryToProject(project.Uid, System.IO.Path.GetDirectoryName(path));
                    }
                    else
                    {
                        // When AddFileToProject returns null, the earlier result is kept, so focus
                        // does not go back to nothing.
                        last = ProjectManager.Instance.AddFileToProject(project.Uid, path) ?? last;
                    }
                }
                catch (Exception ex) when (ex is ArgumentException || ex is ResourceAlreadyExistsInProjectException || ex is IOException || ex is UnauthorizedAccessException)
                {
                    ShowError(ex.Message);
                }
            }
            // One rebuild after all paths rather than one per path.
            LoadProjects();
            if (last != null)
                FocusObject(last);
        }

        /// <summary>Takes a top-level folder or file out of its project and its mails out of the index.</summary>
        public void RemoveResource()
        {
            // The enabled check repeats the rule from UpdateCommands, because this public method
            // can be called without the button.
            if (!(Selection is Resource res) || !removeResourceButton.Enabled)
                return;
            if (MessageBox.Show(FindForm(), string.Format(Localizer.Are_you_sure_you_want_to_delete__0__, res.Name), Localizer.Confirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // The file's mails leave the index before the resource leaves the project.
            if (res is FileResource file)
            {
                Indexer.Instance.RemoveFromIndex(file);
            }
            else
            {
                var cancel = false;
                (res as DirectoryResource).ForEachInAllFiles(Indexer.Instance.RemoveFromIndex, ref cancel);
            }
            // Project membership changes by Uid. Focus then moves to the project, because the
            // removed resource's node no longer exists.
            ProjectManager.Instance.RemoveResourceFromProject(res.Project.Uid, res);
            LoadProjects();
            FocusObject(res.Project);
        }

        /// <summary>Queues the selected project's, folder's or file's files to be indexed again.</summary>
        public void RestartIndexing()
        {
            var files = new List<FileResource>();
            // A project is taken from Selection, but folders and files come from the derived
            // Resource. A selected mail folder therefore queues its file.
            if (Selection is Project project)
                files = project.AllFiles ?? files;
            else if (Resource is DirectoryResource dir)
                files = dir.AllFiles ?? files;
            else if (Resource is FileResource file)
                files.Add(file);
            // Files missing on disk are skipped. For the rest, the current write time and length
            // are passed just as the watcher passes them.
            foreach (var file in files.Where(f => File.Exists(f.Path)))
            {
                var info = new FileInfo(file.Path);
                Indexer.Instance.Reindex(file, info.LastWriteTime, info.Length);
            }
            // Refreshed at once rather than waiting for the timer, so the queued statuses show
            // without delay.
            RefreshStatuses();
        }

        public void OpenLocation()
        {
            if (Resource == null)
                return;
            try
            {
                // On Unix the directory is opened: the resource itself for a folder, or a file's
                // parent directory. Elsewhere explorer opens with the item selected. Paths are
                // quoted so spaces survive.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    Process.Start("xdg-open", "\"" + (Resource.IsDirectory ? Resource.Path : System.IO.Path.GetDirectoryName(Resource.Path)) + "\"");
                else
                    Process.Start("explorer", string.Format("/e, /select, \"{0}\"", Resource.Path));
            }
            catch (Exception ex)
            {
                // A failed process start is shown as an error instead of being thrown.
                ShowError(ex.Message);
            }
        }

        public void Sort()
        {
            // Only turns sorting on. Nothing in this control turns it off again.
            sortAlphabetically = true;
            LoadProjects();
        }

        private void ToggleSubfolders()
        {
            DisplaySearchSubFoldersChanged?.Invoke(this, new NodeSelectedEventArgs { Subject = Selection });
        }

        private void ImportFromThisComputer()
        {
            using (var wizard = new ImportFilesFromMyComputerWizard())
            {
                // The wizard's additions only flag a rebuild. The LoadProjects after the dialog
                // closes shows them.
                wizard.ProjectAdded += (s, e) => structureChanged = true;
                wizard.FileAdded += (s, e) => structureChanged = true;
                wizard.ShowDialog(FindForm());
            }
            LoadProjects();
        }

        private void ImportFromDrives(bool network)
        {
            using (var dialog = new ImportFilesFromAttachedDrivesDialog { NetworkDrives = network })
            {
                dialog.ProjectAdded += (s, e) => structureChanged = true;
                dialog.FileAdded += (s, e) => structureChanged = true;
                dialog.ShowDialog(FindForm());
            }
            LoadProjects();
        }

        private void ShowErrorReport(FileResource res)
        {
            if (res == null || !res.HasErrors)
                return;
            // Opened without blocking, owned by the host form, and only for a file that has
            // errors.
            var report = new ErrorReport { FileResource = res };
            // Item clicks in the report come out through this control's own event.
            report.ErrorReportItemClicked += (s, e) => ErrorReportItemClicked?.Invoke(this, e);
            report.Show(FindForm());
        }

        /// <summary>
        /// Mail files opened from the system go into the selected project, or into a new one when
        /// none is selected, and the first of them is selected.
        /// </summary>
        public void HadleOpeningFilesFromWindows(ICollection<string> paths)
        {
            var project = Project ?? NewProject();
            if (project == null)
                return;
            // Finds the first path, in the collection's order, that already belongs to the
            // project, comparing paths without regard to case. AllFiles may be null, which counts
            // as no match.
            var existing = paths.Select(p => project.AllFiles?.FirstOrDefault(f => string.Equals(f.Path, p, StringComparison.OrdinalIgnoreCase))).FirstOrDefault(f => f != null);
            // If any path is already present, its node is focused and nothing is added. For
            // example, with p1 new and p2 present, p2 is focused and p1 is not added.
            if (existing == null)
                AddPaths(project, paths.Where(p => project.AllFiles == null || !project.AllFiles.Any(f => string.Equals(f.Path, p, StringComparison.OrdinalIgnoreCase))));
            else
                FocusObject(existing);
        }

        private void ShowError(string text)
        {
            MessageBox.Show(FindForm(), text, Localizer.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is stopped first so no tick refreshes a control that is being
                // disposed.
                refreshTimer.Stop();
                refreshTimer.Dispose();
                // The singletons would otherwise keep calling this control's handlers and keep it
                // referenced after it is disposed.
                UnwireIndexing();
            }
            base.Dispose(disposing);
        }
    }
}
