using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraPrinting;
using Zaltenor.Forms;
using Zaltenor.Mail;
using Zaltenor.Toys;

namespace Zaltenor.MV.Ribbon
{
    /// <summary>
    /// The mail module of the main window: the explorer tree of the file system and mail
    /// containers, the mail list (a grid that groups, sorts, filters and selects) and the viewer
    /// pane that shows the chosen mail. Choosing a folder in the tree lists its mails; focusing a
    /// row raises MailChose, a double click or Enter raises MailOpen, Delete raises MailDelete.
    /// The list and the viewer can be laid out one above the other or side by side (RotateLayout)
    /// and swapped (FlipLayout); the layout and the list's columns are saved at exit (SaveLayout)
    /// and restored when the module is created.
    /// </summary>
    public class Mail : BaseModule
    {
        /// <summary>Files in AppContext.SettingsPath that keep the module's layout between runs.</summary>
        internal const string LayoutFileName = "MailLayout.xml";
        internal const string GridLayoutFileName = "MailGridLayout.xml";

        private readonly MailHeaderTable headers = new MailHeaderTable();
        private readonly LayoutControl layoutControl;
        private readonly SplitContainer treeSplit;
        private readonly Panel mailPanel;
        private readonly Splitter viewerSplitter;
        private bool sideBySide;
        private bool flipped;
        private int restoredTreeWidth = -1;
        private int restoredViewerSize = -1;
        private readonly GridControl gridControl;
        private readonly GridView gridView;
        private readonly LabelControl statusLabel;
        private readonly ucMailViewer mailViewer;
        private readonly ExplorerTreeControl explorerTree;

        private ResultsDisplayMode displayMode = ResultsDisplayMode.None;
        private IdentifyingMailsMessageCase messageCase;
        private bool showMessageCase;

        public event EventHandler<MailListChoseArgs> MailChose;

        public event EventHandler<MailListChoseArgs> MailOpen;

        public event EventHandler<MailListDeleteArgs> MailDelete;

        /// <summary>The viewer pane's zoom factor changed (1.0 is 100 %).</summary>
        public event EventHandler<double> MailViewerZoomChanged;

        public Mail()
        {
            explorerTree = new ExplorerTreeControl(AppContext.Settings.OpenPSTWithExplorerTree);
            explorerTree.Dock = DockStyle.Fill;
            explorerTree.SelectTimeout = AppContext.Settings.WaitBeforeExploreTimeout;
            // The start lists the command-line paths or the last folder (ActionAppPostStart), not
            // the tree's root.
            explorerTree.SelectedRootAtStart = false;
            explorerTree.PathSelected += OnExplorerPathSelected;
            explorerTree.EnumerateBarItem.ItemClick += OnEnumerateFolderClick;

            gridControl = new GridControl();
            gridView = new GridView();
            gridControl.Dock = DockStyle.Fill;
            gridControl.MainView = gridView;
            gridControl.ViewCollection.Add(gridView);
            gridView.GridControl = gridControl;
            gridView.OptionsBehavior.Editable = false;
            gridView.OptionsSelection.MultiSelect = true;
            gridView.Columns.AddRange(new GridColumn[] {
                NewColumn("HasAttachments", Localizer.Form_MailList_IconColumn, 0, 30),
                NewColumn("From", Localizer.Form_SearchMail_From, 1, 180),
                NewColumn("Subject", Localizer.Form_SearchMail_Subject, 2, 300),
                NewColumn("To", Localizer.Form_SearchMail_To, 3, 180),
                NewColumn("SubmitTime", Localizer.Form_SearchMail_Date, 4, 130)
            });
            gridControl.DataSource = headers.BindingList;
            gridView.FocusedRowChanged += (s, e) => OnFocusedMailChanged();
            gridView.DoubleClick += (s, e) => RaiseMailOpen();
            gridView.KeyDown += (s, e) => HandleListKey(e);
            gridView.MouseUp += OnGridMouseUp;
            headers.Changed += (s, e) => UpdateStatusMessage();

            statusLabel = new LabelControl();
            statusLabel.Dock = DockStyle.Top;
            statusLabel.AutoSizeMode = LabelAutoSizeMode.Vertical;
            Panel listPanel = new Panel();
            listPanel.Dock = DockStyle.Fill;
            listPanel.Controls.Add(gridControl);
            listPanel.Controls.Add(statusLabel);

            mailViewer = new ucMailViewer();
            mailViewer.WebViewZoomChanged += (s, zoom) =>
            {
                if (MailViewerZoomChanged != null)
                    MailViewerZoomChanged(this, zoom);
            };

            // The tree on the left; beside it the list above the viewer. LayoutControl.Items[0] is
            // the list and viewer, Items[1] the explorer tree (the item a restricted GUI hides).
            // The viewer and a splitter are docked at one edge of the mail panel, the list fills the
            // rest; rotating and flipping only change that edge, so no control changes its parent.
            mailViewer.Size = new System.Drawing.Size(450, 300);
            viewerSplitter = new Splitter();
            mailPanel = new Panel();
            mailPanel.Dock = DockStyle.Fill;
            mailPanel.Controls.Add(listPanel);
            mailPanel.Controls.Add(viewerSplitter);
            mailPanel.Controls.Add(mailViewer);
            ApplyViewerDock();
            treeSplit = new SplitContainer();
            treeSplit.Size = new System.Drawing.Size(1000, 600);
            treeSplit.FixedPanel = FixedPanel.Panel1;
            treeSplit.SplitterDistance = 250;
            treeSplit.Dock = DockStyle.Fill;
            treeSplit.Panel1.Controls.Add(explorerTree);
            treeSplit.Panel2.Controls.Add(mailPanel);
            layoutControl = new LayoutControl();
            layoutControl.Dock = DockStyle.Fill;
            layoutControl.Controls.Add(treeSplit);
            layoutControl.Items.Add(new LayoutControlItem { Control = mailPanel, TextVisible = false });
            layoutControl.Items.Add(new PanelLayoutItem(treeSplit, explorerTree));
            Controls.Add(layoutControl);

            RestoreLayout();
        }

        private static GridColumn NewColumn(string fieldName, string caption, int visibleIndex, int width)
        {
            GridColumn column = new GridColumn();
            column.FieldName = fieldName;
            column.Caption = caption;
            column.Visible = true;
            column.VisibleIndex = visibleIndex;
            column.Width = width;
            return column;
        }

        #region List

        /// <summary>The mails listed.</summary>
        public IMailTable Headers
        {
            get { return headers; }
        }

        public GridView GridView
        {
            get { return gridView; }
        }

        public LayoutControl LayoutControl
        {
            get { return layoutControl; }
        }

        /// <summary>The menu shown on a right click in the list.</summary>
        public PopupMenu PopupMenu { get; set; }

        public override IPrintable PrintableComponent
        {
            get { return gridControl; }
        }

        public override IPrintable ExportComponent
        {
            get { return gridControl; }
        }

        /// <summary>The number of selected mails in the list.</summary>
        public int SelectionCount
        {
            get { return CollectSelection().Count; }
        }

        /// <summary>Adds the selected mails, in list order, to the collection.</summary>
        public void SelectionCollect(ICollection<MailHeader> coll)
        {
            foreach (MailHeader header in CollectSelection())
                coll.Add(header);
        }

        public Task SelectionCollectAsync(ICollection<MailHeader> coll)
        {
            SelectionCollect(coll);
            return Task.FromResult(0);
        }

        public void ClearSelection()
        {
            gridView.ClearSelection();
        }

        private List<MailHeader> CollectSelection()
        {
            List<MailHeader> selection = new List<MailHeader>();
            foreach (int rowHandle in gridView.GetSelectedRows())
            {
                // Group rows carry no mail.
                MailHeader header = gridView.GetRow(rowHandle) as MailHeader;
                if (header != null)
                    selection.Add(header);
            }
            return selection;
        }

        private MailHeader FocusedMail
        {
            get { return gridView.GetFocusedRow() as MailHeader; }
        }

        private void OnFocusedMailChanged()
        {
            if (MailChose != null)
                MailChose(this, new MailListChoseArgs(FocusedMail));
        }

        private void RaiseMailOpen()
        {
            MailHeader mail = FocusedMail;
            if (mail != null && MailOpen != null)
                MailOpen(this, new MailListChoseArgs(mail));
        }

        private void OnGridMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && PopupMenu != null)
                PopupMenu.ShowPopup(Control.MousePosition);
        }

        /// <summary>
        /// Keys of the list: Enter opens the focused mail, Delete asks to delete the selection
        /// (Shift+Delete without the recycle bin), Ctrl+C copies it, Ctrl+A selects all.
        /// </summary>
        private void HandleListKey(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && e.Modifiers == Keys.None)
            {
                RaiseMailOpen();
            }
            else if (e.KeyCode == Keys.Delete)
            {
                if (MailDelete != null)
                    MailDelete(this, new MailListDeleteArgs(!e.Shift));
            }
            else if (e.KeyCode == Keys.C && e.Control)
            {
                CopyToClipboard();
            }
            else if (e.KeyCode == Keys.A && e.Control)
            {
                gridView.SelectAll();
            }
            else
            {
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Keys pressed in the main window reach the list only while it has the focus.
        /// </summary>
        public override void SendKeyDown(KeyEventArgs e)
        {
            if (gridControl.ContainsFocus)
                HandleListKey(e);
        }

        /// <summary>
        /// Copies the selected mails to the clipboard, unless copying mails is turned off: one
        /// text line per mail (sender, subject, recipients, date, tab-separated) and, for mails that
        /// are files of their own, the files, so they can be pasted into a folder.
        /// </summary>
        public void CopyToClipboard()
        {
            if (!AppContext.Settings.CopyPasteEmails)
                return;
            List<MailHeader> selection = CollectSelection();
            if (selection.Count == 0)
                return;
            StringBuilder text = new StringBuilder();
            StringCollection files = new StringCollection();
            foreach (MailHeader header in selection)
            {
                text.Append(header.From).Append('\t')
                    .Append(header.Subject).Append('\t')
                    .Append(header.To).Append('\t')
                    .Append(header.SubmitTime).AppendLine();
                string path = header.SourcePath;
                if (!string.IsNullOrEmpty(path) && File.Exists(path) && !Zaltenor.Mail.Helper.IsMailContainer(path) && !files.Contains(path))
                    files.Add(path);
            }
            DataObject data = new DataObject();
            data.SetText(text.ToString());
            if (files.Count > 0)
                data.SetFileDropList(files);
            Clipboard.SetDataObject(data, true);
        }

        /// <summary>Prints the list as the grid shows it.</summary>
        public void PrintGrid()
        {
            gridControl.Print();
        }

        public void ShowGridPrintPreview()
        {
            if (!gridControl.IsPrintingAvailable)
            {
                XtraMessageBox.Show(Localizer.Mail_ShowGridPrintPreview_The__DevExpress_XtraPrinting__library_is_not_found, Localizer.Mail_ShowGridPrintPreview_Error);
                return;
            }
            gridControl.ShowPrintPreview();
        }

        #endregion

        #region Status line

        /// <summary>The number of mails the listing or search found in all.</summary>
        public int Total { get; set; }

        /// <summary>The state of the enumeration filling the list; the status line shows it.</summary>
        public IdentifyingMailsMessageCase MessageCase
        {
            get { return messageCase; }
            set
            {
                messageCase = value;
                showMessageCase = true;
                displayMode = ResultsDisplayMode.None;
            }
        }

        /// <summary>What the list shows, for the status line; None clears it.</summary>
        public void SetDisplayMode(ResultsDisplayMode mode)
        {
            displayMode = mode;
            showMessageCase = false;
        }

        /// <summary>Writes the status line above the list from the display mode or the enumeration state.</summary>
        public void UpdateStatusMessage()
        {
            string message;
            switch (displayMode)
            {
                case ResultsDisplayMode.NoResults:
                    message = Localizer.Mail_UpdateStatusMessage_Nothing_found;
                    break;
                case ResultsDisplayMode.Results:
                    message = string.Format(Localizer.Mail_UpdateStatusMessage_Displaying__0__search_results, Total);
                    break;
                case ResultsDisplayMode.ResultsLimited:
                    message = string.Format(Localizer.Mail_UpdateStatusMessage_Displaying_top__0__search_results, headers.Count);
                    break;
                case ResultsDisplayMode.All:
                case ResultsDisplayMode.AllLimited:
                    message = string.Format(Localizer.Mail_UpdateStatusMessage_Displaying__0__of__1__total_email_messages, headers.Count, Total);
                    break;
                default:
                    if (!showMessageCase)
                        message = string.Empty;
                    else if (messageCase == IdentifyingMailsMessageCase.EnumerationInProgress)
                        message = Localizer.Mail_UpdateStatusMessage_Searching_index;
                    else
                        message = string.Format(Localizer.Mail_UpdateStatusMessage_Displaying__0__of__1__total_email_messages, headers.Count, Total);
                    break;
            }
            statusLabel.Text = message;
            statusLabel.Visible = !string.IsNullOrEmpty(message);
        }

        #endregion

        #region Viewer

        /// <summary>Shows the mail in the viewer pane; null shows the blank page.</summary>
        public void ShowMailItem(IMailItem mailItem)
        {
            mailViewer.ShowMail(mailItem);
        }

        /// <summary>Shows the current mail again (after a view setting changed).</summary>
        public void RefreshMessage()
        {
            mailViewer.ShowMail(mailViewer.MailItem);
        }

        public void ZoomMailViewer(double zoom)
        {
            mailViewer.Zoom(zoom);
        }

        public double ZoomFactor
        {
            get { return mailViewer.ZoomFactor; }
        }

        /// <summary>Opens the find bar of the viewer pane.</summary>
        public void ShowSearchDialog()
        {
            mailViewer.ShowSearchDialog();
        }

        public void HideSearch()
        {
            mailViewer.HideSearch();
        }

        #endregion

        #region Layout

        /// <summary>An item whose visibility also folds its split panel away.</summary>
        private sealed class PanelLayoutItem : LayoutControlItem
        {
            private readonly SplitContainer split;

            internal PanelLayoutItem(SplitContainer split, Control control)
            {
                this.split = split;
                Control = control;
                TextVisible = false;
            }

            protected override void OnVisibilityChanged()
            {
                base.OnVisibilityChanged();
                split.Panel1Collapsed = Visibility == LayoutVisibility.Never || Visibility == LayoutVisibility.OnlyInCustomization;
            }
        }

        /// <summary>Puts the list and the viewer side by side, or back one above the other.</summary>
        public void RotateLayout()
        {
            sideBySide = !sideBySide;
            ApplyViewerDock();
            if (sideBySide)
                mailViewer.Width = mailPanel.Width / 2;
            else
                mailViewer.Height = mailPanel.Height / 2;
        }

        /// <summary>Swaps the places of the list and the viewer.</summary>
        public void FlipLayout()
        {
            flipped = !flipped;
            ApplyViewerDock();
        }

        /// <summary>The viewer below the list (or beside it, at its right), or above (at its left) when flipped.</summary>
        private void ApplyViewerDock()
        {
            DockStyle dock = sideBySide ? (flipped ? DockStyle.Left : DockStyle.Right) : (flipped ? DockStyle.Top : DockStyle.Bottom);
            mailViewer.Dock = dock;
            viewerSplitter.Dock = dock;
        }

        /// <summary>Saves the layout and the list's columns and view options for the next run.</summary>
        public void SaveLayout()
        {
            using (new GlobalLocker())
            {
                try
                {
                    new XElement("MailLayout",
                        new XAttribute("SideBySide", sideBySide),
                        new XAttribute("Flipped", flipped),
                        new XAttribute("TreeWidth", treeSplit.SplitterDistance),
                        new XAttribute("ViewerSize", sideBySide ? mailViewer.Width : mailViewer.Height))
                        .Save(Path.Combine(AppContext.SettingsPath, LayoutFileName));
                    gridView.SaveLayoutToXml(Path.Combine(AppContext.SettingsPath, GridLayoutFileName));
                }
                catch (Exception ex)
                {
                    Tracer.TraceException(ex, false, ErrorLevel.High);
                }
            }
        }

        /// <summary>
        /// A missing or unreadable layout file leaves the built-in layout. The sizes are applied
        /// when the module is first shown, at its real size.
        /// </summary>
        private void RestoreLayout()
        {
            using (new GlobalLocker())
            {
                try
                {
                    string gridPath = Path.Combine(AppContext.SettingsPath, GridLayoutFileName);
                    if (File.Exists(gridPath))
                        gridView.RestoreLayoutFromXml(gridPath);
                    string layoutPath = Path.Combine(AppContext.SettingsPath, LayoutFileName);
                    if (File.Exists(layoutPath))
                    {
                        XElement layout = XElement.Load(layoutPath);
                        sideBySide = (bool)layout.Attribute("SideBySide");
                        flipped = (bool)layout.Attribute("Flipped");
                        ApplyViewerDock();
                        restoredTreeWidth = (int)layout.Attribute("TreeWidth");
                        restoredViewerSize = (int)layout.Attribute("ViewerSize");
                    }
                }
                catch (Exception ex)
                {
                    Tracer.TraceException(ex, false, ErrorLevel.High);
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (restoredTreeWidth > treeSplit.Panel1MinSize && restoredTreeWidth < treeSplit.Width - treeSplit.Panel2MinSize)
                treeSplit.SplitterDistance = restoredTreeWidth;
            int length = sideBySide ? mailPanel.Width : mailPanel.Height;
            if (restoredViewerSize > 0 && restoredViewerSize < length - viewerSplitter.MinExtra)
            {
                if (sideBySide)
                    mailViewer.Width = restoredViewerSize;
                else
                    mailViewer.Height = restoredViewerSize;
            }
        }

        #endregion

        #region Explorer tree

        /// <summary>
        /// A folder or a mail container chosen in the tree replaces the list with its mails, read
        /// in the background (with the subfolders when the tree's "read all folders" is checked).
        /// </summary>
        private void OnExplorerPathSelected(object sender, PathSelectArgs e)
        {
            OpenFolder(e.Path);
        }

        private void OnEnumerateFolderClick(object sender, ItemClickEventArgs e)
        {
            OpenFolder(explorerTree.SelectedFolder);
        }

        private void OpenFolder(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;
            AppContext.Settings.LastOpenFolder = path;
            headers.Clear();
            AppContext.Viewer.ScheduleJob(new Zaltenor.MV.Jobs.OpenFolder(path, explorerTree.RecursiveBarItem.Checked));
        }

        #endregion
    }
}
