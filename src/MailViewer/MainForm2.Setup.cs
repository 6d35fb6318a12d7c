/*
 * Sets up the main mail viewer window and drives its status bar and ribbon items. The constructor
 * loads projects first and returns before building any controls if loading fails and the user
 * declines a reset; otherwise it builds the components, tags and hints the ribbon items, and
 * subscribes to project, indexing, zoom and save events. Init then wires the status bar: action
 * manager events feed SetActionStatus, which sets the action caption, image and progress bar,
 * while SetStatusInfoText and a timer show a temporary message that later falls back to the
 * default text. Ribbon button clicks reach the current module through each item's tag, and the
 * internal Set...Enabled methods switch groups of items on or off.
 */
using App.Localization;
using Licensing;

namespace MailViewer
{
    internal partial class MainForm2 : Zaltenor.Forms.RibbonBaseForm, Zaltenor.MV.Interfaces.IViewerStatus, Zaltenor.MV.Interfaces.IViewer, Zaltenor.Mail.IAppModule
    {
        /// <summary>
        /// Sets the navigation group captions and the two titles on the combined
        /// projects-and-search control. The texts come from two localizers: the viewer's own and
        /// the indexer's.
        /// </summary>
        private void ApplyNavBarCaptions() {
            mailNavGroup.Caption = Zaltenor.MV.Localizer.Form_ExplorerTree_Caption;
            advancedSearchGroup.Caption = Zaltenor.MV.Localizer.BarItemLoc_AdvancedSearchMail;
            indexingProjectsNavGroup.Caption = MailIndexer.Localizer.Index_Emails;
            projectsAndSearch.SearchControlTitle = Zaltenor.MV.Localizer.BarItemLoc_AdvancedSearchMail;
            projectsAndSearch.IndexingProjectsTreeControlTitle = MailIndexer.Localizer.Index_Emails;
        }

        /// <summary>
        /// The action caption shares pageSetupItem with UpdateItemCountStatus, so whichever of the
        /// two writes last decides what the item shows. Assigning the caption it already has
        /// changes nothing.
        /// </summary>
        public string StatusActionText {
            get { return pageSetupItem.Caption; }
            set {
                if (value != pageSetupItem.Caption)
                    pageSetupItem.Caption = value;
            }
        }

        /// <summary>
        /// The image is compared by reference. Any different reference, including null when a glyph
        /// is set, goes through ImageHelper.AdaptToSize with GridColumnCount and GridRowCount
        /// before it is stored. Assigning the same image object again does nothing.
        /// </summary>
        public System.Drawing.Image StatusActionImage {
            get { return pageSetupItem.Glyph; }
            set {
                if ((object)value != (object)pageSetupItem.Glyph)
                    pageSetupItem.Glyph = Zaltenor.Toys.ImageHelper.AdaptToSize(value, GridColumnCount, GridRowCount);
            }
        }

        /// <summary>
        /// Shows moreItem and hides the progress editor. This is the same idle state that
        /// SetProgressStatus produces when no progress is running.
        /// </summary>
        private void ResetProgressVisibility() {
            moreItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            progressEditItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
        }

        /// <summary>
        /// The progress editor is shown only while 0 &lt; step &lt; total. For example, (100, 40)
        /// hides moreItem and shows the bar at 40 of 100, while (100, 100) and (0, 0) go back to
        /// moreItem. The maximum and value are written in every case, even when the bar is hidden.
        /// </summary>
        public void SetProgressStatus(long total, long step) {
            if (total <= 0L || step >= total) {
                moreItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                progressEditItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }
            else {
                moreItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                progressEditItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            }
            // The cast to int truncates a long total. Values above int.MaxValue do not keep their
            // size here.
            progressBar.Maximum = (int)total;
            progressEditItem.EditValue = step;
        }

        /// <summary>
        /// A temporary text goes into infoStatusText. RefreshStatusCaption shows it and starts the
        /// timer, and the timer later clears it. A permanent text instead resets infoStatusText and
        /// becomes defaultStatusText, which is shown whenever no temporary text is present. The
        /// timer is stopped first so that a new call restarts the countdown rather than letting an
        /// earlier tick clear the new text early.
        /// </summary>
        public void SetStatusInfoText(string text, bool temporary) {
            statusTimer.Stop();
            if (temporary) {
                infoStatusText = text;
            }
            else {
                infoStatusText = StringTable.GetText44();
                defaultStatusText = text;
            }
            RefreshStatusCaption();
        }

        /// <summary>
        /// A null status resets the action caption and hides the progress bar. Otherwise the
        /// status's text, total and step are applied.
        /// </summary>
        public void SetProgressStatus(Zaltenor.Toys.ProgressStatus status) {
            if (status == null) {
                StatusActionText = StringTable.GetText44();
                SetProgressStatus(0L, 0L);
                return;
            }
            StatusActionText = status.Text;
            SetProgressStatus(status.Total, status.Step);
        }

        /// <summary>
        /// An action that is null or not started clears the caption, the image and the progress. A
        /// running action shows its progress text when that text is non-empty, otherwise its title,
        /// together with its image and its total and step.
        /// </summary>
        public void SetActionStatus(Zaltenor.Toys.Action action) {
            if (action == null || !action.Started) {
                StatusActionText = StringTable.GetText44();
                StatusActionImage = null;
                SetProgressStatus(0L, 0L);
                return;
            }
            if (!string.IsNullOrEmpty(action.Progress.Text))
                StatusActionText = action.Progress.Text;
            else StatusActionText = action.Title;
            StatusActionImage = action.Image;
            SetProgressStatus(action.Progress.Total, action.Progress.Step);
        }

        /// <summary>
        /// Called from Init. The timer's interval comes from the WaitBeforeInfoClearTimeout
        /// setting. The three ActionManager events are static, so each call to this method adds
        /// another set of handlers. The final calls put the action area and both status texts into
        /// their starting state through the normal setters.
        /// </summary>
        private void InitStatusHandlers() {
            statusTimer.Tick += new System.EventHandler(OnStatusTimerTick);
            statusTimer.Interval = Zaltenor.MV.AppContext.Settings.WaitBeforeInfoClearTimeout;
            progressBar.ShowTitle = true;
            progressBar.PercentView = true;
            Zaltenor.Toys.ActionManager.EventActionStarted += new System.EventHandler<Zaltenor.Toys.ActionEventArgs>(OnActionStarted);
            Zaltenor.Toys.ActionManager.EventActionStoped += new System.EventHandler<Zaltenor.Toys.ActionEventArgs>(OnActionStopped);
            Zaltenor.Toys.ActionManager.EventReportProgress += new System.EventHandler<Zaltenor.Toys.ActionEventArgs>(OnActionReportProgress);
            // Resetting through the public setters keeps the cached caption, glyph and progress
            // visibility consistent with the controls.
            StatusActionText = StringTable.GetText44();
            StatusActionImage = null;
            SetProgressStatus(0L, 0L);
            // The permanent call sets defaultStatusText. The temporary call then sets
            // infoStatusText and refreshes the caption, which can start the timer.
            SetStatusInfoText(StringTable.GetText44(), false);
            SetStatusInfoText(StringTable.GetText44(), true);
        }

        /// <summary>
        /// Fires once per countdown. It stops the timer, resets the temporary text and refreshes
        /// the caption, so the display falls back to defaultStatusText or the base text.
        /// </summary>
        private void OnStatusTimerTick(object sender, System.EventArgs e) {
            statusTimer.Stop();
            infoStatusText = StringTable.GetText44();
            RefreshStatusCaption();
        }

        /// <summary>
        /// Chooses the caption in priority order: the temporary text, then the default text, then
        /// the base string. The timer is started only when the temporary text is shown. The caption
        /// is written only when it actually changes.
        /// </summary>
        private void RefreshStatusCaption() {
            string caption;
            if (!string.IsNullOrEmpty(infoStatusText)) {
                caption = infoStatusText;
                statusTimer.Start();
            } else if (!string.IsNullOrEmpty(defaultStatusText)) {
                caption = defaultStatusText;
            } else {
                caption = StringTable.GetText44();
            }
            if (caption != progressStatusItem.Caption) {
                progressStatusItem.Caption = caption;
            }
        }

        /// <summary>
        /// Every action handler rereads ActionManager.CurrentAction instead of using the event
        /// arguments, so the status always reflects whichever action is current at that moment.
        /// During progress reports it also calls Context.Yield after the update.
        /// </summary>
        private void OnActionReportProgress(object sender, Zaltenor.Toys.ActionEventArgs e) {
            SetActionStatus(Zaltenor.Toys.ActionManager.CurrentAction);
            Zaltenor.Toys.Context.Yield();
        }

        private void OnActionStopped(object sender, Zaltenor.Toys.ActionEventArgs e) {
            SetActionStatus(Zaltenor.Toys.ActionManager.CurrentAction);
        }

        private void OnActionStarted(object sender, Zaltenor.Toys.ActionEventArgs e) {
            SetActionStatus(Zaltenor.Toys.ActionManager.CurrentAction);
        }

        /// <summary>
        /// Hands out projectsTree as the handler that opens files passed in from Windows.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public MailIndexer.UI.IOpenFileFromWindowsHandler GetOpenFileHandler() { return projectsTree;
        }

        /// <summary>
        /// The loading flag is stored in the isLayoutLoaded field. TryLoadProjects sets it to true
        /// before closing the form.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public bool GetIsLoading() { return isLayoutLoaded;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public void SetIsLoading(bool value) { isLayoutLoaded = value;
        }

        /// <summary>
        /// Runs only while a temporary status text is displayed. Its Tick handler and Interval are
        /// set in InitStatusHandlers.
        /// </summary>
        private System.Windows.Forms.Timer statusTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Temporary status text. When non-empty, it takes priority over defaultStatusText in
        /// RefreshStatusCaption.
        /// </summary>
        private string infoStatusText = StringTable.GetText44();

        /// <summary>
        /// Permanent status text, set by SetStatusInfoText with temporary = false.
        /// </summary>
        private string defaultStatusText = StringTable.GetText44();

        /// <summary>
        /// Collects the layout items flipLayoutItem, rotateLayoutItem and layoutGallery.
        /// ConfigureRibbonItems fills it.
        /// </summary>
        private System.Collections.Generic.List<DevExpress.XtraBars.BarItem> barItemList = new System.Collections.Generic.List<DevExpress.XtraBars.BarItem>();

        private string searchQueryText = string.Empty;

        private string lastSearchText = string.Empty;

        private global::Licensing.ResultsState currentViewMode = global::Licensing.ResultsState.Initial;

        /// <summary>
        /// The order matters. Projects must load before InitializeComponent; if TryLoadProjects
        /// returns false, the constructor returns with no controls built, the loading flag set and
        /// Close already requested. Ribbon items are configured before modulesNavigator exists, and
        /// the mail group is activated only after the zoom handler is attached.
        /// </summary>
        public MainForm2() {
            readerManagerDialog = new Zaltenor.MV.Ribbon.ReaderManagerDiag();
            mailSearcher = new Zaltenor.MailDex.BackgroundActions.MailSearcher();
            ApplyFontSettings();
            if (!TryLoadProjects())
                return;
            InitializeComponent();
            PrepareLayout();
            ApplyNavGroupTag();
            // Fills layoutGallery with the available skins.
            DevExpress.XtraBars.Helpers.SkinHelper.InitSkinGallery(layoutGallery);
            ConfigureRibbonItems();
            modulesNavigator = new Zaltenor.MV.Ribbon.ModulesNavigator(ribbonControl, navPanel);
            zoomEditItem.EditValueChanged += new System.EventHandler(OnZoomComboChanged);
            modulesNavigator.ChangeGroup(mailNavGroup, this);
            ResetViewerLayout();
            OnInitialized();
            LoadSearchHistory();
            DisableSearchItems();
            // Localization updates re-run MainFormLoad only outside the designer. The FormClosed
            // handler removes an equal delegate, which detaches the same handler from the static
            // event.
            if (!base.DesignMode) Zaltenor.Toys.LocalizerContext.EventUpdate += new System.EventHandler(MainFormLoad);
            FormClosed += delegate { Zaltenor.Toys.LocalizerContext.EventUpdate -= new System.EventHandler(MainFormLoad); };
            projectsTree.Settings = (MailIndexer.UI.ISettings)new global::Licensing.SettingsAdapter(Zaltenor.MV.Properties.Settings.Default);
            projectsTree.NodeSelected += new System.EventHandler<MailIndexer.UI.NodeSelectedEventArgs>(ResourceNodeSelected);
            projectsTree.DisplaySearchSubFoldersChanged += new System.EventHandler<MailIndexer.UI.NodeSelectedEventArgs>(ProjectNodeSelected);
            projectsTree.ErrorReportItemClicked += new System.EventHandler<MailIndexer.UI.IndexingErrorDisplayWrapper>(OpenIndexedMessage);
            projectsTree.IncludeMailFolderSubfolders = Zaltenor.MV.AppContext.Settings.IncludeMailFolderSubfolders;
            MailIndexer.ProjectManagement.ProjectManager.Instance.Projects.ProjectRemoving += new MailIndexer.ProjectManagement.Projects.ProjectRemovingEventHandler(OnProjectRemoving);
            MailIndexer.ProjectManagement.ProjectManager.Instance.Projects.ProjectResourceRemoved += new MailIndexer.ProjectManagement.ResourceRemovedEventHandler(OnResourceRemoved);
            MailIndexer.ProjectManagement.ProjectManager.Instance.ProjectResourceRemoving += new MailIndexer.ProjectManagement.ResourceRemovingEventHandler(OnResourceRemoving);
            // Starts the cleanup routine on its own thread. The constructor does not wait for it
            // to finish.
            System.Threading.Thread cleanupThread = new System.Threading.Thread(new System.Threading.ThreadStart(global::Licensing.ApplicationCleanup.GetInstance().Run));
            cleanupThread.Start();
            readerHost = new global::Licensing.MailViewerZoomController();
            // The zoom controller is attached to the attachments tab and to the form's component
            // container. Its save requests are answered by OnSaveFileRequested.
            readerHost.Attach(attachmentsTab, components);
            readerHost.SubscribeSaveRequested(new System.EventHandler<global::Licensing.SaveRequestEventArgs>(OnSaveFileRequested));
            saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Filter = StringTable.CachedString1478();
            saveFileDialog.Title = StringTable.CachedString1479();
            // Adding the dialog to components ties its disposal to the form's container.
            // OnSaveFileRequested replaces this filter on each request.
            components.Add((System.ComponentModel.IComponent)saveFileDialog);
            MailIndexer.Indexing.Indexer.Instance.IndexingComplete += new System.Action<object, MailIndexer.Operation>(OnIndexingComplete);
            viewState = new AsyncAction(RefreshSelectionAsync);
            projectsAndSearch.HideSearch();
            exportSubjectDialog = new Zaltenor.MV.Forms.DialogExportSubjectSelection();
            // Zoom changes from both the mail ribbon and the attachment reader feed back into
            // zoomEditItem through OnZoomChanged.
            GetMailRibbon().MailViewerZoomChanged += new System.EventHandler<double>(OnZoomChanged);
            readerHost.SubscribeZoomChanged(new System.EventHandler<double>(OnZoomChanged));
            attachmentsTab.PageVisible = false;
            // The check item starts in sync with the grid's current indicator setting.
            showIndicatorItem.Checked = GetMailRibbon().GridView.OptionsView.ShowIndicator;
        }

        /// <summary>
        /// Compares by reference. If the resource being removed is the one the running search
        /// targets, the search is cancelled and reset before removal goes ahead.
        /// </summary>
        private void OnResourceRemoving(object sender, MailIndexer.ProjectManagement.ResourceRemovingEventEventArgs e) {
            if (searchRunner != null && searchRunner.GetResource() == (object)e.Resource) {
                ResetSearchCancellation();
            }
        }

        /// <summary>
        /// The filter depends on whether a message or another file is being saved. OK returns the
        /// chosen file name to the requester; any other dialog result marks the request cancelled.
        /// </summary>
        private void OnSaveFileRequested(object sender, global::Licensing.SaveRequestEventArgs e) {
            if (e.IsMessage()) {
                saveFileDialog.Filter = StringTable.CachedString1480();
            }
            else {
                saveFileDialog.Filter = StringTable.CachedString1481();
            }
            if (saveFileDialog.ShowDialog((System.Windows.Forms.IWin32Window)this) == System.Windows.Forms.DialogResult.OK) {
                e.SetFileName(saveFileDialog.FileName);
            }
            else {
                e.SetCancelled(true);
            }
        }

        /// <summary>
        /// Converts a zoom factor to the editor's scale, which is ten times larger: a zoom of 1.5
        /// shows as 15.
        /// </summary>
        private void OnZoomChanged(object sender, double zoom) {
            zoomEditItem.EditValue = zoom * 10d;
        }

        /// <summary>
        /// Converts the editor value back to a factor with one decimal place. An int 15 gives 15 /
        /// 10f = 1.5; a double 12.34 gives 1.234, which rounds to 1.2. The zoom goes to the
        /// attachment reader when the attachments tab is selected, otherwise to the mail viewer.
        /// Nothing happens while isInitialized is true.
        /// </summary>
        private void OnZoomComboChanged(object sender, System.EventArgs e) {
            if (isInitialized)
                return;
            double zoom = zoomEditItem.EditValue.GetType() == typeof(int) ? System.Math.Round((double)((int)zoomEditItem.EditValue / 10f), 1) : System.Math.Round((double)zoomEditItem.EditValue / 10d, 1);
            if (contentTabs.SelectedTabPage == attachmentsTab) {
                readerHost.SetZoom(zoom);
                return;
            }
            GetMailRibbon().ZoomMailViewer(zoom);
        }

        /// <summary>
        /// Converts a percentage to a factor, for example 150 to 1.5, and applies it only to the
        /// attachment reader.
        /// </summary>
        private void OnZoomRequested(object sender, Zaltenor.MV.Ribbon.ZoomEventArgs e) {
            double zoom = e.Value / 100f;
            readerHost.SetZoom(zoom);
        }

        /// <summary>
        /// Only UnableToLoadProjectsFileException is caught; other exceptions propagate to the
        /// constructor. After a logged failure the user chooses, with No as the default. Yes
        /// deletes all project files and index directories and starts empty projects, and loading
        /// counts as successful. No sets the loading flag, closes the form and returns false.
        /// </summary>
        private bool TryLoadProjects() {
            try {
                MailIndexer.ProjectManagement.ProjectManager.Instance.LoadProjects();
                return true;
            }
            catch (MailIndexer.ProjectManagement.UnableToLoadProjectsFileException ex) {
                Log.Debug(ex);
                if (System.Windows.Forms.MessageBox.Show(ParentForm, ex.Message, Zaltenor.MV.Localizer.Error, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes) {
                    MailIndexer.ProjectManagement.ProjectManager.Instance.DeleteAllProjectFilesAndIndexDirectories();
                    MailIndexer.ProjectManagement.ProjectManager.Instance.NewProjects();
                    return true;
                }
                SetIsLoading(true);
                Close();
                return false;
            }
        }

        /// <summary>
        /// If the running job is an indexing file list processor for the removed resource, the
        /// worker is disposed and the viewer's mail list is cleared. The cast to ICollection gives
        /// access to Clear.
        /// </summary>
        private void OnResourceRemoved(object sender, MailIndexer.ProjectManagement.ResourceRemovedEventEventArgs e) {
            if (currentJob is Zaltenor.MV.Jobs.IndexingFileListProcessor && (object)(currentJob as Zaltenor.MV.Jobs.IndexingFileListProcessor).Resource == (object)e.Resource) {
                DisposeWorker();
                ((System.Collections.Generic.ICollection<Zaltenor.Mail.MailHeader>)Zaltenor.MV.AppContext.Viewer.MailList).Clear();
            }
        }

        /// <summary>
        /// Does the same check as OnResourceRemoved, but matches by project and runs while the
        /// project is still being removed.
        /// </summary>
        private void OnProjectRemoving(object sender, MailIndexer.ProjectManagement.ProjectRemovingEventArgs e) {
            if (currentJob is Zaltenor.MV.Jobs.IndexingFileListProcessor && (object)(currentJob as Zaltenor.MV.Jobs.IndexingFileListProcessor).Project == (object)e.Project) {
                DisposeWorker();
                ((System.Collections.Generic.ICollection<Zaltenor.Mail.MailHeader>)Zaltenor.MV.AppContext.Viewer.MailList).Clear();
            }
        }

        private void PrepareLayout() {
        }

        /// <summary>
        /// Message 74 is handled here and not passed to the base class. Its LParam is read as a
        /// CopyDataStruct, and lpData is read as a null-terminated UTF-16 path that is opened like
        /// a command-line argument. Every other message goes through the normal processing.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m) {
            if (m.Msg == 74) {
                string path = System.Runtime.InteropServices.Marshal.PtrToStringUni(((Zaltenor.MV.Win32.CopyDataStruct)System.Runtime.InteropServices.Marshal.PtrToStructure(m.LParam, typeof(Zaltenor.MV.Win32.CopyDataStruct))).lpData);
                OpenPathsFromCommandLine(path);
                return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Opens a single path as if it came from the command line and another application. For
        /// file formats 3 and 4, the window is maximized first and TopMost is set and then cleared,
        /// which raises the window above others without leaving it pinned on top.
        /// </summary>
        public void OpenPathsFromCommandLine(string path) {
            string[] paths = new string[]{path};
            Zaltenor.Mail.MailFileFormat format = Zaltenor.Mail.Helper.GetFileTypeByExtension(paths[0]);
            if (format == (Zaltenor.Mail.MailFileFormat)3 || format == (Zaltenor.Mail.MailFileFormat)4) {
                WindowState = System.Windows.Forms.FormWindowState.Maximized;
                TopMost = true;
                TopMost = false;
            }
            new Zaltenor.MV.Actions.ActionOpenPaths(paths, projectsTree){OpenFromCommandLine = true, OpenFromAnotherApp = true}.Run();
        }

        /// <summary>
        /// Creates the font at the default size multiplied by the system text scale factor. With a
        /// default size of 8.25 and a factor of 1.25, for example, the new font is 10.3125. The
        /// font is applied to the form and set as the library-wide default. An exception from any
        /// step ends the method silently, and anything already applied stays in place.
        /// </summary>
        private void ApplyFontSettings() {
            try {
                Windows.UI.ViewManagement.UISettings uiSettings = new Windows.UI.ViewManagement.UISettings();
                string fontName = Zaltenor.MV.AppContext.Settings.FontFamilyName;
                // Without a configured font, the alternative family is used only if creating it
                // yields the same family name; the font is then sized by the system text scale
                // factor.
                if (string.IsNullOrEmpty(fontName) && new System.Drawing.Font(StringTable.CachedString1482(), DevExpress.Utils.AppearanceObject.DefaultFont.Size).Name == StringTable.CachedString1482()) {
                    fontName = StringTable.CachedString1482();
                }
                if (!string.IsNullOrEmpty(fontName)) {
                    System.Drawing.Font font = new System.Drawing.Font(fontName, DevExpress.Utils.AppearanceObject.DefaultFont.Size * (float)uiSettings.TextScaleFactor);
                    base.Appearance.Font = font;
                    DevExpress.Utils.AppearanceObject.DefaultFont = font;
                }
            } catch {
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        public System.Windows.Forms.Form AsForm() { return this;
        }

        /// <summary>
        /// The getter returns the last header that was shown. The setter shows the busy cursor
        /// while it works and restores the previous cursor in finally, even when an exception
        /// occurs. A null value passes a null item to the ribbon and leaves currentMailHeader
        /// unchanged. Exceptions are traced, not rethrown.
        /// </summary>
        public Zaltenor.Mail.MailHeader ShownMail {
            get { return currentMailHeader;
            }

            set {
                System.Windows.Forms.Cursor previousCursor = System.Windows.Forms.Cursor.Current;
                try {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.AppStarting;
                    Zaltenor.Mail.IMailItem mailItem = null;
                    if (value != null) {
                        mailItem = new Zaltenor.MV.Mail.MessageMailItem(value);
                        currentMailHeader = value;
                    }
                    if (GetMailRibbon() != null)
                    {
                        GetMailRibbon().ShowMailItem(mailItem);
                    }
                }
                catch (System.Exception ex) {
                    Zaltenor.Toys.Tracer.TraceException(ex, (Zaltenor.Toys.ErrorLevel)1);
                }
                finally {
                    System.Windows.Forms.Cursor.Current = previousCursor;
                }
            }
        }

        public Zaltenor.MV.Interfaces.IViewerStatus ViewerStatus {
            get { return this;
            }
        }

        /// <summary>
        /// Headers are exposed only while the current module is the Mail module. Any other module
        /// yields null, so callers must handle a missing list.
        /// </summary>
        public Zaltenor.Mail.IMailTable MailList {
            get {
                if (modulesNavigator.CurrentModule is Zaltenor.MV.Ribbon.Mail) {
                    return (modulesNavigator.CurrentModule as Zaltenor.MV.Ribbon.Mail).Headers;
                }
                return null;
            }
        }

        public void SetExplorerFolderPosition(string folder, bool showItem) {
        }

        public void RestoreLastFolderPosition() {
        }

        /// <summary>
        /// Runs after construction. It installs the system print dialog runner, attaches the view
        /// context menu to the mail ribbon, sets the title and then wires the status handlers and
        /// the mail-related subscriptions in sequence.
        /// </summary>
        public void Init() {
            DevExpress.XtraPrinting.Preview.PrintDialogRunner.Instance = new DevExpress.XtraPrinting.Preview.SystemPrintDialogRunner();
            GetMailRibbon().PopupMenu = viewContextMenu;
            UpdateWindowTitle();
            InitStatusHandlers();
            ApplyPlainTextState();
            SubscribeMailEvents();
            SubscribeVisibilityChanged();
            LoadExportProfiles();
        }

        /// <summary>
        /// Builds the title from the base string, then the shown mail's subject if there is one,
        /// then a separator if the text so far is non-empty, and finally the assembly's title
        /// attribute.
        /// </summary>
        private void UpdateWindowTitle() {
            string title = StringTable.GetText44();
            if (currentMailHeader != null) {
                title += currentMailHeader.Subject;
            }
            if (!string.IsNullOrEmpty(title)) {
                title += StringTable.CachedString1483();
            }
            title += System.Reflection.CustomAttributeExtensions.GetCustomAttribute<System.Reflection.AssemblyTitleAttribute>(System.Reflection.Assembly.GetAssembly(base.GetType())).Title;
            Text = title;
        }

        private void ResetViewerLayout() {
        }

        private void OnDetailsChanged(object sender, System.EventArgs e) {
        }

        private void OnDetailsRefreshed(object sender, System.EventArgs e) {
        }

        private void OnGroupExpanding(object sender, DevExpress.XtraNavBar.NavBarGroupCancelEventArgs e) {
        }

        private void OnGroupCollapsing(object sender, DevExpress.XtraNavBar.NavBarGroupCancelEventArgs e) {
        }

        private void OnRibbonItemClicked(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
        }

        /// <summary>
        /// Sets the available height to the navigation client height minus two group header
        /// heights; for example, 600 − 2 × 30 = 540. The count starts at −1 for Busy, 1 for Idle
        /// and 0 otherwise, and each expanded group adds one. Idle with two expanded groups gives
        /// 3, so the target group gets 540 / 3 = 180. Busy with one expanded group gives 0, so the
        /// method stops before any height is applied.
        /// </summary>
        private void LayoutNavGroups(DevExpress.XtraNavBar.NavBarControl navBar, DevExpress.XtraNavBar.NavBarGroup group, GroupPosition position) {
            GroupHeightCapture capture = new GroupHeightCapture();
            DevExpress.XtraNavBar.ViewInfo.NavBarViewInfo viewInfo = navBar.GetViewInfo();
            DevExpress.XtraNavBar.ViewInfo.NavGroupInfoArgs groupInfo = viewInfo.GetGroupInfo(group);
            // A group that has no layout info yet stops the method before anything is measured.
            if (groupInfo == null)
                return;
            capture.ClientHeight = viewInfo.Client.Height - 2 * groupInfo.Bounds.Height;
            switch (position) {
                case GroupPosition.Busy:
                    capture.GroupCount = -1;
                    break;
                case GroupPosition.Idle:
                    capture.GroupCount = 1;
                    break;
                default:
                    capture.GroupCount = 0;
                    break;
            }
            System.Collections.Generic.List<DevExpress.XtraNavBar.NavBarGroup> expandedGroups = new System.Collections.Generic.List<DevExpress.XtraNavBar.NavBarGroup>();
            foreach (DevExpress.XtraNavBar.ViewInfo.NavGroupInfoArgs info in viewInfo.Groups) {
                if (info.Group.Expanded) {
                    expandedGroups.Add(info.Group);
                    capture.GroupCount = capture.GroupCount + 1;
                }
            }
            if (capture.GroupCount <= 0)
                return;
            expandedGroups.ForEach(new System.Action<DevExpress.XtraNavBar.NavBarGroup>(capture.ApplyGroupHeight));
            if (position == GroupPosition.Idle) {
                group.GroupClientHeight = capture.ClientHeight / capture.GroupCount;
            }
        }

        /// <summary>
        /// Items set through ConfigureButtonItem send clicks to OnSecondaryItemClicked, which
        /// forwards their tag to the current module. The check item gets a tag and hint but no
        /// click handler. The flag buttons are tagged with FlagStatus values so that
        /// SetFlagItemsEnabled can match them. The gallery code indexes fixed positions, so the
        /// first group must hold at least four theme items and eight font items.
        /// </summary>
        private void ConfigureRibbonItems() {
            ConfigureButtonItem(rotateLayoutItem, StringTable.CachedString1484(), ResourceStrings.GetText249());
            ConfigureButtonItem(flipLayoutItem, StringTable.CachedString1485(), ResourceStrings.GetText103());
            ConfigureCheckItem(showIndicatorItem, StringTable.CachedString1486(), ResourceStrings.GetText268());
            ConfigureButtonItem(indexRebuildItem, StringTable.CachedString1487(), ResourceStrings.GetText56());
            ConfigureButtonItem(replyButton, StringTable.GetText204(), ResourceStrings.GetText246());
            ConfigureButtonItem(replyAllButton, StringTable.CachedString988(), ResourceStrings.GetText245());
            ConfigureButtonItem(forwardButton, StringTable.GetText207(), ResourceStrings.GetText105());
            ConfigureButtonItem(forwardSecondaryButton, StringTable.CachedString399(), ResourceStrings.GetText105());
            ConfigureButtonItem(indexStartItem, StringTable.CachedString1488(), ResourceStrings.GetText308());
            ConfigureButtonItem(saveAttachmentItem, StringTable.CachedString1489(), ResourceStrings.GetText21());

            // Tag-only buttons: these get the click handler with an empty hint.
            BindButtonTag(openAttachmentItem, StringTable.GetText321());
            BindButtonTag(deleteAttachmentItem, StringTable.CachedString606());
            BindButtonTag(markReadItem, StringTable.GetText314());
            BindButtonTag(markUnreadItem, StringTable.CachedString607());
            BindButtonTag(filterColumnItem, StringTable.CachedString608());

            ConfigureButtonItem(newMailItem, StringTable.CachedString1490(), ResourceStrings.GetText168());
            ConfigureButtonItem(newFolderItem, StringTable.CachedString1491(), ResourceStrings.GetText67());
            ConfigureButtonItem(closeItem, StringTable.CachedString1492(), ResourceStrings.GetText55());
            ConfigureButtonItem(optionsItem, StringTable.CachedString1493(), ResourceStrings.GetText242());
            ConfigureButtonItem(exportPdfItem, StringTable.CachedString1494(), ResourceStrings.GetText165());
            ConfigureButtonItem(exportHtmlItem, StringTable.CachedString1495(), ResourceStrings.GetText64());
            ConfigureButtonItem(exportTextItem, StringTable.CachedString1496(), ResourceStrings.GetText53());
            ConfigureButtonItem(exportImageItem, StringTable.CachedString1497(), ResourceStrings.GetText176());
            ConfigureButtonItem(exportXmlItem, StringTable.CachedString1498(), ResourceStrings.GetText70());
            ConfigureButtonItem(exportCsvItem, StringTable.CachedString1499(), ResourceStrings.GetText57());

            ConfigureButtonItem(boldItem, Zaltenor.MV.Ribbon.FlagStatus.Today, ResourceStrings.GetText101());
            ConfigureButtonItem(italicItem, Zaltenor.MV.Ribbon.FlagStatus.Tomorrow, ResourceStrings.GetText102());
            ConfigureButtonItem(underlineItem, Zaltenor.MV.Ribbon.FlagStatus.ThisWeek, ResourceStrings.GetText100());
            ConfigureButtonItem(alignLeftItem, Zaltenor.MV.Ribbon.FlagStatus.NextWeek, ResourceStrings.GetText98());
            ConfigureButtonItem(alignCenterItem, Zaltenor.MV.Ribbon.FlagStatus.NoDate, ResourceStrings.GetText99());
            ConfigureButtonItem(alignRightItem, Zaltenor.MV.Ribbon.FlagStatus.Custom, ResourceStrings.GetText97());

            DevExpress.XtraBars.Ribbon.GalleryItemCollection themeItems = themeGallery.Gallery.Groups[0].Items;
            SetGalleryItemData(themeItems[0], StringTable.CachedString1500(), ResourceStrings.GetText35());
            SetGalleryItemData(themeItems[1], StringTable.CachedString1501(), ResourceStrings.GetText32());
            SetGalleryItemData(themeItems[2], StringTable.CachedString1502(), ResourceStrings.GetText4741());
            SetGalleryItemData(themeItems[3], StringTable.CachedString1503(), ResourceStrings.GetText34());

            DevExpress.XtraBars.Ribbon.GalleryItemCollection fontItems = fontGallery.Gallery.Groups[0].Items;
            SetGalleryItemData(fontItems[0], StringTable.CachedString1504(), ResourceStrings.GetText279());
            SetGalleryItemData(fontItems[1], StringTable.CachedString1505(), ResourceStrings.GetText290());
            SetGalleryItemData(fontItems[2], StringTable.CachedString1506(), ResourceStrings.GetText277());
            SetGalleryItemData(fontItems[3], StringTable.CachedString1507(), ResourceStrings.GetText289());
            SetGalleryItemData(fontItems[4], StringTable.CachedString1508(), ResourceStrings.GetText281());
            SetGalleryItemData(fontItems[5], StringTable.CachedString1509(), ResourceStrings.GetText280());
            SetGalleryItemData(fontItems[6], StringTable.CachedString1510(), ResourceStrings.GetText282());
            SetGalleryItemData(fontItems[7], StringTable.CachedString1511(), ResourceStrings.GetText278());

            indexStopItem.Hint = ResourceStrings.GetText232();
            saveAttachmentItem.Hint = ResourceStrings.GetText259();

            // These five buttons are handed to FilterColumnsManager, which is stored in
            // FilterColumns.
            System.Collections.Generic.List<DevExpress.XtraBars.BarButtonItem> filterItems = new System.Collections.Generic.List<DevExpress.XtraBars.BarButtonItem>();
            filterItems.Add(openAttachmentItem);
            filterItems.Add(deleteAttachmentItem);
            filterItems.Add(markReadItem);
            filterItems.Add(markUnreadItem);
            filterItems.Add(filterColumnItem);
            FilterColumns = new Zaltenor.MV.Ribbon.FilterColumnsManager(filterItems);

            barItemList.Add(flipLayoutItem);
            barItemList.Add(rotateLayoutItem);
            barItemList.Add(layoutGallery);
            // The layout gallery is also placed on the ribbon's toolbar, in addition to being
            // collected in barItemList.
            ribbonControl.Toolbar.ItemLinks.Add(layoutGallery);
        }

        private void SetGalleryItemData(DevExpress.XtraBars.Ribbon.GalleryItem item, string tag, string hint) {
            item.Tag = tag;
            item.Hint = hint;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal DevExpress.XtraBars.Ribbon.Gallery.InRibbonGallery GetFilterGallery() { return fontGallery.Gallery;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal DevExpress.XtraBars.PopupMenu GetContextMenu() { return trayContextMenu;
        }

        private void BindButtonTag(DevExpress.XtraBars.BarButtonItem item, object tag) {
            ConfigureButtonItem(item, tag, string.Empty);
        }

        private void ConfigureCheckItem(DevExpress.XtraBars.BarCheckItem item, object tag, string hint) {
            item.Hint = hint;
            item.Tag = tag;
        }

        /// <summary>
        /// Each call adds the click handler again, so configuring the same item twice makes one
        /// click send two commands.
        /// </summary>
        private void ConfigureButtonItem(DevExpress.XtraBars.BarButtonItem item, object tag, string hint) {
            item.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(OnSecondaryItemClicked);
            item.Hint = hint;
            item.Tag = tag;
        }

        private void ApplyNavGroupTag() {
            mailNavGroup.Tag = new Zaltenor.MV.Ribbon.NavBarGroupTagObject(StringTable.CachedString377(), typeof(Zaltenor.MV.Ribbon.Mail));
        }

        public void OnViewShown() {
        }

        public void OnViewHidden() {
        }

        /// <summary>
        /// Switches the three index commands together: rebuild, start and stop.
        /// </summary>
        internal void SetSearchItemsEnabled(bool enabled) {
            indexRebuildItem.Enabled = enabled;
            indexStartItem.Enabled = enabled;
            indexStopItem.Enabled = enabled;
        }

        /// <summary>
        /// The reply and forward buttons are enabled only when enabled is true and the current data
        /// source is of the Inbox type, which OnDataSourceChanged records in mailTypeSelector.
        /// </summary>
        internal void SetInboxItemsEnabled(bool enabled, bool unused) {
            replyButton.Enabled = enabled && mailTypeSelector == Zaltenor.MV.Ribbon.MailType.Inbox;
            replyAllButton.Enabled = enabled && mailTypeSelector == Zaltenor.MV.Ribbon.MailType.Inbox;
            forwardButton.Enabled = enabled && mailTypeSelector == Zaltenor.MV.Ribbon.MailType.Inbox;
            forwardSecondaryButton.Enabled = enabled && mailTypeSelector == Zaltenor.MV.Ribbon.MailType.Inbox;
        }

        internal void SetIndexItemsEnabled(bool enabled) {
            closeItem.Enabled = enabled;
            newFolderItem.Enabled = enabled;
            optionsItem.Enabled = enabled;
        }

        internal void SetExportItemsEnabled(bool enabled) {
            exportTextItem.Enabled = enabled;
            exportHtmlItem.Enabled = enabled;
        }

        internal void SetSelectionItemsEnabled(bool enabled) {
            rotateLayoutItem.Enabled = enabled;
            flipLayoutItem.Enabled = enabled;
        }

        /// <summary>
        /// Enables or disables the six flag buttons and shows as pressed only the one whose tag
        /// equals flagStatus. For example, ThisWeek presses only underlineItem. The CSV and XML
        /// export items follow the same enabled state.
        /// </summary>
        internal void SetFlagItemsEnabled(bool enabled, Zaltenor.MV.Ribbon.FlagStatus flagStatus) {
            System.Collections.Generic.List<DevExpress.XtraBars.BarButtonItem> flagItems = new System.Collections.Generic.List<DevExpress.XtraBars.BarButtonItem>();
            flagItems.Add(boldItem);
            flagItems.Add(italicItem);
            flagItems.Add(underlineItem);
            flagItems.Add(alignLeftItem);
            flagItems.Add(alignCenterItem);
            flagItems.Add(alignRightItem);
            foreach (DevExpress.XtraBars.BarButtonItem item in flagItems) {
                item.Enabled = enabled;
                item.Down = flagStatus.Equals(item.Tag);
            }
            exportCsvItem.Enabled = enabled;
            exportXmlItem.Enabled = enabled;
        }

        internal void SetZoomEnabled(bool enabled) {
            zoomEditItem.Enabled = enabled;
        }

        internal void AssignDropDownMenu(DevExpress.XtraBars.PopupMenu menu) {
            indexStopItem.DropDownControl = menu;
        }

        internal void ShowContextMenu(System.Drawing.Point location) {
            viewContextMenu.ShowPopup(location);
        }

        /// <summary>
        /// A null count empties the count caption; otherwise the count is formatted into it.
        /// HtmlText is rebuilt either way from the current module's header and footer.
        /// </summary>
        internal void UpdateItemCountStatus(System.Nullable<int> count) {
            if (!count.HasValue) {
                pageSetupItem.Caption = string.Empty;
            }
            else {
                pageSetupItem.Caption = string.Format(ResourceStrings.GetText120(), count.Value);
            }
            HtmlText = string.Format(StringTable.CachedString659(), BuildHtmlHeader(), BuildHtmlFooter());
        }

        /// <summary>
        /// The module name is shown plain when the current module has no part name, otherwise
        /// through a format string.
        /// </summary>
        private string BuildHtmlHeader() {
            if (string.IsNullOrEmpty(modulesNavigator.CurrentModule.PartName))
                return GetModuleName();
            return string.Format(StringTable.CachedString1512(), GetModuleName());
        }

        /// <summary>
        /// Returns null when there is no part name. string.Format then renders that placeholder as
        /// empty text.
        /// </summary>
        private string BuildHtmlFooter() {
            if (string.IsNullOrEmpty(modulesNavigator.CurrentModule.PartName))
                return null;
            return string.Format(StringTable.CachedString1513(), modulesNavigator.CurrentModule.PartName);
        }

        /// <summary>
        /// Every navigation group must carry a NavBarGroupTagObject tag, or the cast fails.
        /// ApplyNavGroupTag sets one on mailNavGroup.
        /// </summary>
        private void OnGroupChanged(object sender, DevExpress.XtraNavBar.NavBarGroupEventArgs e) {
            object groupTag = GetNavBarGroupTag((Zaltenor.MV.Ribbon.NavBarGroupTagObject)e.Group.Tag);
            modulesNavigator.ChangeGroup(e.Group, groupTag);
        }

        /// <summary>
        /// Formats the clicked item's tag, either a string or a FlagStatus value, into a command
        /// string for the current module.
        /// </summary>
        private void OnSecondaryItemClicked(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            modulesNavigator.CurrentModule.ButtonClick(string.Format(StringTable.CachedString604(), e.Item.Tag));
        }

        /// <summary>
        /// Records the list type so the reply and forward buttons can check it, passes the change
        /// to the current module and then refreshes the item count from the new list.
        /// </summary>
        private void OnDataSourceChanged(object sender, Zaltenor.MV.Ribbon.DataSourceChangedEventArgs e) {
            mailTypeSelector = e.Type;
            modulesNavigator.CurrentModule.MessagesDataChanged(e);
            UpdateItemCountStatus(new System.Nullable<int>(e.List.Count));
        }
    }
}
