// Stand-in for DevExpress.XtraGrid (GridControl, GridView, GridColumn, GridHitInfo): a control that shows the rows
// of its DataSource in the view's visible columns (bound by FieldName). The view builds the rows shown from the
// DataSource: filtered by the filter row (text contained in a cell, per column), sorted (a header click sorts by that
// column) and grouped by the columns given a GroupIndex (dropped on the group panel), with a group row per value.
// Row handles are the indexes of the rows shown; GetRow gives the data object, or null for a group row.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    public static class GridSkins
    {
        /// <summary>
        /// The body is empty here, so no skins are registered; in DevExpress this call registers
        /// the grid's own skins with the skin manager.
        /// </summary>
        public static void RegisterXtraGridSkins() { }
    }

    public class ViewCollection : CollectionBase
    {
        public BaseView this[int index] { get { return (BaseView)List[index]; } }
        public int Add(BaseView view) { return List.Add(view); }
        public void AddRange(BaseView[] views) { foreach (var v in views) List.Add(v); }
    }

    /// <summary>
    /// The grid: the group panel (shown with OptionsView.ShowGroupPanel) above a DataGridView in virtual mode whose
    /// columns come from the main view's columns and whose rows are the rows the view shows; with
    /// OptionsView.ShowAutoFilterRow its first row is the filter row.
    /// </summary>
    public class GridControl : UserControl, ISupportInitialize, DevExpress.XtraPrinting.IPrintable
    {
        BaseView mainView;
        object dataSource;
        int initCount;
        internal readonly GridTable Table;
        internal readonly FlowLayoutPanel GroupPanel;

        public GridControl()
        {
            Table = new GridTable(this) { Dock = DockStyle.Fill };
            GroupPanel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30, AllowDrop = true, BackColor = SystemColors.ControlLight, Padding = new Padding(4) };
            GroupPanel.DragEnter += (s, e) => { e.Effect = e.Data.GetDataPresent(typeof(GridColumn)) ? DragDropEffects.Move : DragDropEffects.None; };
            GroupPanel.DragDrop += (s, e) => { var c = e.Data.GetData(typeof(GridColumn)) as GridColumn; if (c != null) View?.GroupBy(c); };
            Controls.Add(Table);
            Controls.Add(GroupPanel);
        }

        internal GridView View { get { return mainView as GridView; } }

        public BaseView MainView
        {
            get { return mainView; }
            set { mainView = value; if (value != null) value.GridControl = this; RefreshColumns(); }
        }
        public BaseView DefaultView { get { return mainView; } }
        public ViewCollection ViewCollection { get; } = new ViewCollection();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                var old = dataSource as IBindingList;
                if (old != null) old.ListChanged -= OnListChanged;
                dataSource = value;
                var now = dataSource as IBindingList;
                if (now != null) now.ListChanged += OnListChanged;
                RefreshColumns();
            }
        }
        /// <summary>
        /// Always true here. In DevExpress it is true only when the printing library can be loaded.
        /// Print and ShowPrintPreview here draw the captions and cell text themselves through a
        /// PrintDocument, not through a DevExpress printing system.
        /// </summary>
        public bool IsPrintingAvailable { get { return true; } }
        public void BeginInit() { initCount++; }
        public void EndInit() { if (initCount > 0) initCount--; RefreshColumns(); }
        /// <summary>
        /// Only suspends the control's layout. In DevExpress, BeginUpdate locks the grid's
        /// repainting until the matching EndUpdate.
        /// </summary>
        public void BeginUpdate() { SuspendLayout(); }
        public void EndUpdate() { ResumeLayout(); }

        void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (InvokeRequired) { BeginInvoke(new Action(() => View?.RebuildRows())); return; }
            View?.RebuildRows();
        }

        internal void RefreshColumns()
        {
            var view = View;
            if (initCount > 0 || view == null) return;
            Table.Columns.Clear();
            var props = dataSource != null ? ListBindingHelper.GetListItemProperties(dataSource) : null;
            foreach (var c in view.Columns.VisibleColumns())
            {
                var p = props?[c.FieldName];
                DataGridViewColumn col = p != null && p.PropertyType == typeof(bool) ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                col.HeaderText = c.Caption ?? c.FieldName;
                col.Name = c.Name ?? c.FieldName;
                col.Tag = c;
                col.SortMode = DataGridViewColumnSortMode.Programmatic;
                col.AutoSizeMode = view.OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.NotSet;
                if (c.Width > 0) { col.Width = c.Width; col.FillWeight = c.Width; }
                Table.Columns.Add(col);
            }
            ApplyOptions();
            view.RebuildRows();
        }

        internal void ApplyOptions()
        {
            var view = View;
            if (view == null) return;
            Table.ReadOnly = false;
            Table.ColumnHeadersVisible = view.OptionsView.ShowColumnHeaders;
            Table.RowHeadersVisible = view.OptionsView.ShowIndicator;
            Table.MultiSelect = view.OptionsSelection.MultiSelect;
            GroupPanel.Visible = view.OptionsView.ShowGroupPanel;
            GroupPanel.Controls.Clear();
            foreach (var c in view.GroupedColumns())
            {
                var chip = new Button { Text = (c.Caption ?? c.FieldName) + "  \u00d7", AutoSize = true, Tag = c, FlatStyle = FlatStyle.Flat };
                chip.Click += (s, e) => view.UngroupBy((GridColumn)((Control)s).Tag);
                GroupPanel.Controls.Add(chip);
            }
            if (GroupPanel.Controls.Count == 0)
                GroupPanel.Controls.Add(new Label { Text = "Drag a column header here to group by that column", AutoSize = true, ForeColor = SystemColors.GrayText, Margin = new Padding(3, 6, 3, 3) });
            foreach (DataGridViewColumn col in Table.Columns)
            {
                var c = (GridColumn)col.Tag;
                col.HeaderCell.SortGlyphDirection = c.SortOrder == DevExpress.Data.ColumnSortOrder.Ascending ? SortOrder.Ascending
                    : c.SortOrder == DevExpress.Data.ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
            }
        }

        /// <summary>Prints the rows shown to the default printer.</summary>
        public void Print()
        {
            using (var doc = CreatePrintDocument())
                doc.Print();
        }

        /// <summary>
        /// Shows the rows shown in a preview window, page by page (drawn here, so no printer is needed to see them);
        /// its Print button prints them through the print dialog.
        /// </summary>
        public void ShowPrintPreview()
        {
            using (var form = CreatePreviewForm())
                form.ShowDialog(FindForm());
        }

        internal static readonly Rectangle PreviewPage = new Rectangle(0, 0, 850, 1100);
        internal static readonly Rectangle PreviewMargins = new Rectangle(100, 100, 650, 900);

        /// <summary>Draws the document's pages on Letter-sized bitmaps at 100 dpi.</summary>
        internal List<Bitmap> RenderPages(PrintDocument doc)
        {
            var pages = new List<Bitmap>();
            var onBegin = typeof(PrintDocument).GetMethod("OnBeginPrint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var onPage = typeof(PrintDocument).GetMethod("OnPrintPage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            onBegin.Invoke(doc, new object[] { new PrintEventArgs() });
            bool more = true;
            while (more && pages.Count < 1000)
            {
                var page = new Bitmap(PreviewPage.Width, PreviewPage.Height);
                page.SetResolution(100, 100);
                using (var g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    var e = new PrintPageEventArgs(g, PreviewMargins, PreviewPage, null);
                    onPage.Invoke(doc, new object[] { e });
                    more = e.HasMorePages;
                }
                pages.Add(page);
            }
            return pages;
        }

        internal Form CreatePreviewForm()
        {
            var doc = CreatePrintDocument();
            var pages = RenderPages(doc);
            var form = new Form { Text = Name ?? "Preview", Width = 900, Height = 700, StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false };
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, BackColor = SystemColors.AppWorkspace };
            foreach (var page in pages)
                panel.Controls.Add(new PictureBox { Image = page, SizeMode = PictureBoxSizeMode.AutoSize, Margin = new Padding(10) });
            var print = new Button { Text = "Print", Dock = DockStyle.Top };
            print.Click += (s, e) =>
            {
                try
                {
                    if (DevExpress.XtraPrinting.Preview.PrintDialogRunner.Instance.Run(doc, form) == DialogResult.OK) doc.Print();
                }
                catch (InvalidPrinterException ex) { MessageBox.Show(form, ex.Message, form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            };
            form.Controls.Add(panel);
            form.Controls.Add(print);
            form.Tag = pages.Count;
            form.Disposed += (s, e) => { foreach (var p in pages) p.Dispose(); doc.Dispose(); };
            return form;
        }

        /// <summary>A document that prints the visible columns' captions, then the rows shown, page by page.</summary>
        internal PrintDocument CreatePrintDocument()
        {
            var view = View;
            var doc = new PrintDocument { DocumentName = Name ?? "Grid" };
            int next = 0;
            doc.BeginPrint += (s, e) => next = 0;
            doc.PrintPage += (s, e) =>
            {
                var cols = view.Columns.VisibleColumns();
                var bounds = e.MarginBounds;
                float total = Math.Max(1, cols.Sum(c => Math.Max(c.Width, 20)));
                using (var font = new Font(Font.FontFamily, 8f))
                using (var bold = new Font(font, FontStyle.Bold))
                {
                    float lineHeight = bold.GetHeight(e.Graphics) + 4;
                    float y = bounds.Top;
                    float x = bounds.Left;
                    foreach (var c in cols)
                    {
                        float w = bounds.Width * Math.Max(c.Width, 20) / total;
                        e.Graphics.DrawString(c.Caption ?? c.FieldName, bold, Brushes.Black, new RectangleF(x, y, w, lineHeight));
                        x += w;
                    }
                    y += lineHeight;
                    e.Graphics.DrawLine(Pens.Black, bounds.Left, y - 2, bounds.Right, y - 2);
                    while (next < view.RowCount && y + lineHeight <= bounds.Bottom)
                    {
                        x = bounds.Left;
                        if (view.IsGroupRow(next))
                        {
                            e.Graphics.DrawString(view.GetGroupRowText(next), bold, Brushes.Black, new RectangleF(x, y, bounds.Width, lineHeight));
                        }
                        else
                        {
                            foreach (var c in cols)
                            {
                                float w = bounds.Width * Math.Max(c.Width, 20) / total;
                                e.Graphics.DrawString(view.GetRowCellDisplayText(next, c), font, Brushes.Black, new RectangleF(x, y, w, lineHeight));
                                x += w;
                            }
                        }
                        y += lineHeight;
                        next++;
                    }
                    e.HasMorePages = next < view.RowCount;
                }
            };
            return doc;
        }
    }

    /// <summary>The DataGridView of a GridControl, in virtual mode over the view's rows.</summary>
    internal class GridTable : DataGridView
    {
        readonly GridControl owner;
        Font boldFont;
        Point dragStart = Point.Empty;
        GridColumn dragColumn;

        public GridTable(GridControl owner)
        {
            this.owner = owner;
            VirtualMode = true;
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            BackgroundColor = SystemColors.Window;
        }

        GridView View { get { return owner.View; } }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValueNeeded(e);
            var view = View;
            if (view == null || e.ColumnIndex < 0) return;
            var column = (GridColumn)Columns[e.ColumnIndex].Tag;
            if (view.IsFilterRow(e.RowIndex)) { e.Value = view.GetFilterText(column); return; }
            int handle = view.ToHandle(e.RowIndex);
            if (view.IsGroupRow(handle)) { e.Value = null; return; }
            object value = view.GetRowCellValue(handle, column);
            e.Value = Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn ? value : (object)view.GetRowCellDisplayText(handle, column);
        }

        protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValuePushed(e);
            var view = View;
            if (view != null && view.IsFilterRow(e.RowIndex))
                BeginInvoke(new Action(() => view.SetFilterText((GridColumn)Columns[e.ColumnIndex].Tag, e.Value as string)));
        }

        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            base.OnCellBeginEdit(e);
            var view = View;
            // Only the filter row can be edited (and only as text).
            if (view == null || !view.IsFilterRow(e.RowIndex) || Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn) e.Cancel = true;
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            var view = View;
            if (view == null || e.RowIndex < 0) return;
            if (view.IsFilterRow(e.RowIndex)) { e.CellStyle.BackColor = SystemColors.Info; return; }
            if (view.IsGroupRow(view.ToHandle(e.RowIndex)))
            {
                e.CellStyle.BackColor = SystemColors.ControlLight;
                if (boldFont == null) boldFont = new Font(Font, FontStyle.Bold);
                e.CellStyle.Font = boldFont;
            }
        }

        /// <summary>A group row shows its text across the whole row.</summary>
        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            base.OnRowPostPaint(e);
            var view = View;
            if (view == null || view.IsFilterRow(e.RowIndex)) return;
            int handle = view.ToHandle(e.RowIndex);
            if (!view.IsGroupRow(handle)) return;
            var bounds = e.RowBounds;
            if (RowHeadersVisible) { bounds.X += RowHeadersWidth; bounds.Width -= RowHeadersWidth; }
            bounds.Width -= 1; bounds.Height -= 1;
            if (boldFont == null) boldFont = new Font(Font, FontStyle.Bold);
            using (var back = new SolidBrush(Rows[e.RowIndex].Selected ? SystemColors.Highlight : SystemColors.ControlLight))
                e.Graphics.FillRectangle(back, bounds);
            TextRenderer.DrawText(e.Graphics, view.GetGroupRowText(handle), boldFont, bounds, Rows[e.RowIndex].Selected ? SystemColors.HighlightText : SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);
            if (e.Button == MouseButtons.Left && e.ColumnIndex >= 0)
                View?.SortBy((GridColumn)Columns[e.ColumnIndex].Tag);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            var hit = HitTest(e.X, e.Y);
            dragColumn = e.Button == MouseButtons.Left && hit.Type == DataGridViewHitTestType.ColumnHeader && hit.ColumnIndex >= 0 ? (GridColumn)Columns[hit.ColumnIndex].Tag : null;
            dragStart = e.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // A header dragged out of the header row (onto the group panel) groups by its column.
            if (dragColumn != null && e.Button == MouseButtons.Left && e.Y < 0 && Math.Abs(e.Y - dragStart.Y) > SystemInformation.DragSize.Height)
            {
                var c = dragColumn;
                dragColumn = null;
                DoDragDrop(c, DragDropEffects.Move);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragColumn = null;
            View?.RaiseMouseUp(new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta));
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            var view = View;
            if (view == null) return;
            var hit = HitTest(e.X, e.Y);
            if (hit.RowIndex >= 0 && view.IsGroupRow(view.ToHandle(hit.RowIndex)))
            {
                view.ToggleGroup(view.ToHandle(hit.RowIndex));
                return;
            }
            view.RaiseDoubleClick(new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta));
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            View?.RaiseClick(new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta));
        }

        bool enterRaised;

        // Keys go to the view's KeyDown handlers before the table acts on them, as DevExpress views do. Enter is a
        // dialog key for the table, so it is raised from ProcessDialogKey, once.
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!(e.KeyCode == Keys.Enter && enterRaised) && !IsCurrentCellInEditMode) View?.RaiseKeyDown(e);
            if (!e.Handled) base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            enterRaised = false;
            base.OnKeyUp(e);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if ((keyData & Keys.KeyCode) == Keys.Enter && !IsCurrentCellInEditMode && View != null)
            {
                var e = new KeyEventArgs(keyData);
                enterRaised = true;
                View.RaiseKeyDown(e);
                if (e.Handled) return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            View?.OnFocusedRowChanged();
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            View?.RaiseSelectionChanged();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public GridControl GridControl { get; set; }
        /// <summary>
        /// Empty here, unlike DevExpress, where it holds back the view's updates until EndInit.
        /// Only the GridControl's own BeginInit count delays RefreshColumns, so each column added
        /// to a view between its BeginInit and EndInit rebuilds the table.
        /// </summary>
        public void BeginInit() { }
        public virtual void EndInit() { GridControl?.RefreshColumns(); }
    }

    public class ColumnView : BaseView
    {
        public ColumnView() { Columns = new GridColumnCollection(this); }
        public GridColumnCollection Columns { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsBehavior
    {
        /// <summary>
        /// Neither Editable nor ReadOnly is read by this stub. In DevExpress they decide whether
        /// users can edit cells; here only the filter row can be edited, whatever they are set to.
        /// </summary>
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
    }
    public class GridOptionsView
    {
        internal Action Changed;
        bool showGroupPanel = true, showAutoFilterRow, showIndicator = true;
        public bool ShowGroupPanel { get { return showGroupPanel; } set { showGroupPanel = value; Changed?.Invoke(); } }
        public bool ShowAutoFilterRow { get { return showAutoFilterRow; } set { showAutoFilterRow = value; Changed?.Invoke(); } }
        public bool ShowIndicator { get { return showIndicator; } set { showIndicator = value; Changed?.Invoke(); } }
        public bool ColumnAutoWidth { get; set; } = true;
        public bool ShowColumnHeaders { get; set; } = true;
    }
    public class GridOptionsSelection
    {
        internal Action Changed;
        bool multiSelect;
        public bool MultiSelect { get { return multiSelect; } set { multiSelect = value; Changed?.Invoke(); } }
    }

    /// <summary>
    /// The rows and columns of the grid control. The rows shown are built from the DataSource's items: those whose
    /// cell text contains each column's filter text, sorted by the grouped columns then by the sorted column, with a
    /// group row before each run of equal group values (a double click on a group row collapses or expands it).
    /// </summary>
    public class GridView : DevExpress.XtraGrid.Views.Base.ColumnView
    {
        class ShownRow { public object Row; public int Level = -1; public string Text; public string Key; }

        int lastFocused = -1;
        object lastFocusedRow;
        readonly List<ShownRow> shown = new List<ShownRow>();
        readonly Dictionary<GridColumn, string> filters = new Dictionary<GridColumn, string>();
        readonly HashSet<string> collapsed = new HashSet<string>();

        public GridView()
        {
            OptionsView.Changed = () => { GridControl?.ApplyOptions(); RebuildRows(); };
            OptionsSelection.Changed = () => GridControl?.ApplyOptions();
        }
        public GridView(GridControl grid) : this() { GridControl = grid; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public event EventHandler DoubleClick;
        public event EventHandler Click;
        public event EventHandler SelectionChanged;
        public event KeyEventHandler KeyDown;
        public event MouseEventHandler MouseUp;
        public event DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler FocusedRowChanged;

        internal void RaiseDoubleClick(DXMouseEventArgs e) { DoubleClick?.Invoke(this, e); }
        internal void RaiseClick(DXMouseEventArgs e) { Click?.Invoke(this, e); }
        internal void RaiseSelectionChanged() { SelectionChanged?.Invoke(this, EventArgs.Empty); }
        internal void RaiseKeyDown(KeyEventArgs e) { KeyDown?.Invoke(this, e); }
        internal void RaiseMouseUp(MouseEventArgs e) { MouseUp?.Invoke(this, e); }
        internal void OnDataSourceChanged() { OnFocusedRowChanged(); }
        bool rebuilding;

        /// <summary>Raises FocusedRowChanged when another data row (or another group row) got the focus.</summary>
        internal void OnFocusedRowChanged()
        {
            if (rebuilding) return;
            int now = FocusedRowHandle;
            object row = GetRow(now);
            if (row == lastFocusedRow && (row != null || now == lastFocused)) { lastFocused = now; return; }
            int prev = lastFocused; lastFocused = now; lastFocusedRow = row;
            FocusedRowChanged?.Invoke(this, new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(prev, now));
        }

        IList Source
        {
            get
            {
                object ds = GridControl?.DataSource;
                var src = ds as IListSource;
                return src != null ? src.GetList() : ds as IList;
            }
        }

        GridTable Table { get { return GridControl?.Table; } }
        int FilterRowOffset { get { return OptionsView.ShowAutoFilterRow ? 1 : 0; } }
        internal bool IsFilterRow(int tableRow) { return OptionsView.ShowAutoFilterRow && tableRow == 0; }
        internal int ToHandle(int tableRow) { return tableRow - FilterRowOffset; }
        int ToTableRow(int handle) { return handle + FilterRowOffset; }

        internal List<GridColumn> GroupedColumns()
        {
            var g = new List<GridColumn>();
            foreach (GridColumn c in Columns) if (c.GroupIndex >= 0) g.Add(c);
            g.Sort((a, b) => a.GroupIndex.CompareTo(b.GroupIndex));
            return g;
        }

        bool updating;

        internal void ColumnChanged()
        {
            if (updating) return;
            GridControl?.ApplyOptions();
            RebuildRows();
        }

        void Update(Action change)
        {
            updating = true;
            try { change(); } finally { updating = false; }
            ColumnChanged();
        }

        internal void GroupBy(GridColumn column)
        {
            if (column.GroupIndex >= 0) return;
            Update(() => column.GroupIndex = GroupedColumns().Count);
        }

        internal void UngroupBy(GridColumn column)
        {
            Update(() =>
            {
                column.GroupIndex = -1;
                int i = 0;
                foreach (var c in GroupedColumns()) c.GroupIndex = i++;
            });
        }

        /// <summary>Sorts by the column: ascending first, then the other way on each click; other columns stop sorting.</summary>
        internal void SortBy(GridColumn column)
        {
            var order = column.SortOrder == DevExpress.Data.ColumnSortOrder.Ascending ? DevExpress.Data.ColumnSortOrder.Descending : DevExpress.Data.ColumnSortOrder.Ascending;
            Update(() =>
            {
                foreach (GridColumn c in Columns) if (c.GroupIndex < 0) c.SortOrder = DevExpress.Data.ColumnSortOrder.None;
                column.SortOrder = order;
            });
        }

        internal string GetFilterText(GridColumn column) { string t; return filters.TryGetValue(column, out t) ? t : null; }

        internal void SetFilterText(GridColumn column, string text)
        {
            if (string.IsNullOrEmpty(text)) filters.Remove(column); else filters[column] = text;
            RebuildRows();
        }

        internal void ToggleGroup(int handle)
        {
            var key = shown[handle].Key;
            if (!collapsed.Remove(key)) collapsed.Add(key);
            RebuildRows();
        }

        static object GroupValue(object value) { return value is DateTime ? (object)((DateTime)value).Date : value; }

        static int Compare(object a, object b)
        {
            if (a == null) return b == null ? 0 : -1;
            if (b == null) return 1;
            var ca = a as IComparable;
            if (ca != null && a.GetType() == b.GetType()) return ca.CompareTo(b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>Builds the rows shown from the DataSource and shows them, keeping the focused and selected data rows where it can.</summary>
        internal void RebuildRows()
        {
            var table = Table;
            object focused = GetFocusedRow();
            var selected = new HashSet<object>();
            foreach (int h in GetSelectedRows()) { object r = GetRow(h); if (r != null) selected.Add(r); }
            shown.Clear();
            var source = Source;
            if (source != null)
            {
                var rows = new List<object>();
                foreach (object row in source)
                {
                    bool keep = true;
                    foreach (var f in filters)
                        if (GetDisplayText(row, f.Key).IndexOf(f.Value, StringComparison.CurrentCultureIgnoreCase) < 0) { keep = false; break; }
                    if (keep) rows.Add(row);
                }
                var groups = GroupedColumns();
                var sorts = new List<GridColumn>(groups);
                foreach (GridColumn c in Columns) if (c.GroupIndex < 0 && c.SortOrder != DevExpress.Data.ColumnSortOrder.None) sorts.Add(c);
                if (sorts.Count > 0)
                {
                    var keyed = rows.Select((r, i) => new { r, i, k = sorts.Select(c => c.GroupIndex >= 0 ? GroupValue(GetValue(r, c)) : GetValue(r, c)).ToArray() }).ToList();
                    keyed.Sort((x, y) =>
                    {
                        for (int n = 0; n < sorts.Count; n++)
                        {
                            int r = Compare(x.k[n], y.k[n]);
                            if (sorts[n].SortOrder == DevExpress.Data.ColumnSortOrder.Descending) r = -r;
                            if (r != 0) return r;
                        }
                        return x.i.CompareTo(y.i);
                    });
                    rows = keyed.Select(x => x.r).ToList();
                }
                var values = rows.Select(r => groups.Select(c => GroupValue(GetValue(r, c))).ToArray()).ToList();
                string hiddenUnder = null;
                for (int i = 0; i < rows.Count; i++)
                {
                    int changedLevel = groups.Count;
                    for (int l = 0; l < groups.Count; l++)
                        if (i == 0 || Compare(values[i][l], values[i - 1][l]) != 0) { changedLevel = l; break; }
                    for (int l = changedLevel; l < groups.Count; l++)
                    {
                        int count = 0;
                        for (int j = i; j < rows.Count; j++)
                        {
                            bool same = true;
                            for (int k = 0; k <= l && same; k++) same = Compare(values[j][k], values[i][k]) == 0;
                            if (!same) break;
                            count++;
                        }
                        string key = string.Join("\u0001", values[i].Take(l + 1).Select(v => v == null ? string.Empty : v.ToString()));
                        if (hiddenUnder != null && key.StartsWith(hiddenUnder + "\u0001")) continue;
                        hiddenUnder = null;
                        object value = values[i][l];
                        string text = (groups[l].Caption ?? groups[l].FieldName) + ": " + (value is DateTime ? ((DateTime)value).ToShortDateString() : Convert.ToString(value)) + " (" + count + ")";
                        shown.Add(new ShownRow { Level = l, Text = new string(' ', l * 4) + text, Key = key });
                        if (collapsed.Contains(key)) hiddenUnder = key;
                    }
                    if (hiddenUnder == null) shown.Add(new ShownRow { Row = rows[i] });
                }
            }
            if (table == null) return;
            rebuilding = true;
            try
            {
                table.RowCount = shown.Count + FilterRowOffset;
                if (OptionsView.ShowAutoFilterRow && table.RowCount > 0) table.Rows[0].Frozen = true;
                table.ClearSelection();
                int handle = focused != null ? shown.FindIndex(s => s.Row == focused) : -1;
                if (handle < 0) handle = shown.FindIndex(s => s.Row != null);
                if (handle < 0 && shown.Count > 0) handle = 0;
                if (handle >= 0) FocusedRowHandle = handle;
                if (selected.Count > 0)
                    for (int h = 0; h < shown.Count; h++)
                        if (shown[h].Row != null && selected.Contains(shown[h].Row)) table.Rows[ToTableRow(h)].Selected = true;
            }
            finally { rebuilding = false; }
            table.Invalidate();
            OnFocusedRowChanged();
        }

        object GetValue(object row, GridColumn column)
        {
            if (row == null || column.FieldName == null) return null;
            var p = TypeDescriptor.GetProperties(row)[column.FieldName];
            return p?.GetValue(row);
        }

        string GetDisplayText(object row, GridColumn column)
        {
            object v = GetValue(row, column);
            return v == null ? string.Empty : v.ToString();
        }

        internal bool IsGroupRow(int handle) { return handle >= 0 && handle < shown.Count && shown[handle].Row == null; }
        internal string GetGroupRowText(int handle) { return IsGroupRow(handle) ? shown[handle].Text : null; }

        public int RowCount { get { return shown.Count; } }
        public int DataRowCount { get { return shown.Count(s => s.Row != null); } }
        /// <summary>
        /// Handles here are indexes into the shown rows, so group rows get handles of 0 and up,
        /// mixed in with the data rows. In DevExpress, group rows have negative handles and data
        /// rows have handles of 0 and up.
        /// </summary>
        public object GetRow(int rowHandle) { return rowHandle >= 0 && rowHandle < shown.Count ? shown[rowHandle].Row : null; }
        public object GetFocusedRow() { return GetRow(FocusedRowHandle); }
        public int FocusedRowHandle
        {
            get
            {
                var t = Table;
                // With no current cell, or with the filter row current, this gives -1. DevExpress
                // gives GridControl.InvalidRowHandle (int.MinValue) when no row is focused, and it
                // gives the auto filter row its own handle, GridControl.AutoFilterRowHandle, which
                // can take focus; here the filter row has no handle.
                if (t?.CurrentCell == null || IsFilterRow(t.CurrentCell.RowIndex)) return -1;
                return ToHandle(t.CurrentCell.RowIndex);
            }
            set
            {
                var t = Table;
                int row = ToTableRow(value);
                if (t != null && value >= 0 && row < t.RowCount && t.Columns.Count > 0)
                {
                    try
                    {
                        t.CurrentCell = t.Rows[row].Cells[0];
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // Mono's DataGridView fails to scroll to the cell when no row fits in the
                        // grid (a window too small to show any row); the focus then stays unmoved.
                    }
                    if (!t.Rows[row].Selected) t.Rows[row].Selected = true;
                }
            }
        }
        public int SelectedRowsCount { get { return GetSelectedRows().Length; } }
        public int[] GetSelectedRows()
        {
            var r = new List<int>();
            var t = Table;
            if (t != null) foreach (DataGridViewRow row in t.SelectedRows) if (!IsFilterRow(row.Index)) r.Add(ToHandle(row.Index));
            r.Sort();
            return r.ToArray();
        }
        /// <summary>
        /// Internal here, though DevExpress views expose GetRowCellValue and GetRowCellDisplayText
        /// publicly. The display text is only the value's ToString, with no display format and no
        /// in-place editor formatting, and a group row or an out-of-range handle gives null.
        /// </summary>
        internal object GetRowCellValue(int rowHandle, string fieldName)
        {
            object row = GetRow(rowHandle);
            if (row == null) return null;
            var p = TypeDescriptor.GetProperties(row)[fieldName];
            return p?.GetValue(row);
        }
        internal object GetRowCellValue(int rowHandle, GridColumn column) { return GetRowCellValue(rowHandle, column.FieldName); }
        internal string GetRowCellDisplayText(int rowHandle, GridColumn column) { object v = GetRowCellValue(rowHandle, column); return v == null ? string.Empty : v.ToString(); }
        public GridHitInfo CalcHitInfo(Point pt)
        {
            var info = new GridHitInfo();
            var t = Table;
            if (t == null) return info;
            var hit = t.HitTest(pt.X, pt.Y);
            info.RowHandle = hit.RowIndex >= 0 && !IsFilterRow(hit.RowIndex) ? ToHandle(hit.RowIndex) : -1;
            info.InRow = info.RowHandle >= 0;
            info.InRowCell = info.InRow && hit.Type == DataGridViewHitTestType.Cell;
            if (hit.ColumnIndex >= 0 && hit.ColumnIndex < t.Columns.Count) info.Column = t.Columns[hit.ColumnIndex].Tag as GridColumn;
            return info;
        }
        public void BestFitColumns() { Table?.AutoResizeColumns(); }
        public void RefreshData() { RebuildRows(); }
        public void ClearSelection() { Table?.ClearSelection(); }
        public void SelectAll() { if (OptionsSelection.MultiSelect) { Table?.SelectAll(); if (OptionsView.ShowAutoFilterRow && Table.RowCount > 0) Table.Rows[0].Selected = false; } }

        /// <summary>Writes the columns (order, width, visibility, sorting, grouping) and the view options to an XML file.</summary>
        public void SaveLayoutToXml(string path)
        {
            // The XML written here uses this stub's own GridLayout element, not DevExpress's
            // serialized layout format. A file saved by either one cannot be restored by the
            // other.
            var root = new XElement("GridLayout",
                new XAttribute("ShowGroupPanel", OptionsView.ShowGroupPanel),
                new XAttribute("ShowAutoFilterRow", OptionsView.ShowAutoFilterRow),
                new XAttribute("ShowIndicator", OptionsView.ShowIndicator));
            var t = Table;
            foreach (GridColumn c in Columns)
            {
                if (t != null) foreach (DataGridViewColumn col in t.Columns) if (col.Tag == c) { c.Width = col.Width; c.VisibleIndex = col.DisplayIndex; }
                root.Add(new XElement("Column", new XAttribute("FieldName", c.FieldName ?? string.Empty), new XAttribute("Visible", c.Visible),
                    new XAttribute("VisibleIndex", c.VisibleIndex), new XAttribute("Width", c.Width), new XAttribute("SortOrder", c.SortOrder), new XAttribute("GroupIndex", c.GroupIndex)));
            }
            root.Save(path);
        }

        /// <summary>Reads what SaveLayoutToXml wrote; columns not in the file keep their settings.</summary>
        public void RestoreLayoutFromXml(string path)
        {
            var root = XElement.Load(path);
            updating = true;
            try
            {
                foreach (var e in root.Elements("Column"))
                {
                    var c = Columns[(string)e.Attribute("FieldName")];
                    if (c == null) continue;
                    c.Width = (int)e.Attribute("Width");
                    c.VisibleIndex = (bool)e.Attribute("Visible") ? (int)e.Attribute("VisibleIndex") : -1;
                    c.SortOrder = (DevExpress.Data.ColumnSortOrder)Enum.Parse(typeof(DevExpress.Data.ColumnSortOrder), (string)e.Attribute("SortOrder"));
                    c.GroupIndex = (int)e.Attribute("GroupIndex");
                }
            }
            finally { updating = false; }
            GridControl?.RefreshColumns();
            OptionsView.ShowGroupPanel = (bool)root.Attribute("ShowGroupPanel");
            OptionsView.ShowAutoFilterRow = (bool)root.Attribute("ShowAutoFilterRow");
            OptionsView.ShowIndicator = (bool)root.Attribute("ShowIndicator");
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        public bool InRow { get; internal set; }
        public bool InRowCell { get; internal set; }
        /// <summary>
        /// Defaults to -1 and is -1 off any data or group row. DevExpress uses
        /// GridControl.InvalidRowHandle (int.MinValue) for a point outside rows, and -1 there is
        /// the handle of a group row.
        /// </summary>
        public int RowHandle { get; internal set; } = -1;
        public GridColumn Column { get; internal set; }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        /// <summary>
        /// AllowEdit, AllowSort and ReadOnly are never read by this stub. A header click sorts any
        /// column, and editing is limited to the filter row either way. In DevExpress these options
        /// turn sorting and editing off per column.
        /// </summary>
        public bool AllowSort { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    public class GridColumn : Component
    {
        bool visible;
        int visibleIndex = -1;
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public string Name { get; set; }
        public int Width { get; set; } = 75;
        /// <summary>
        /// Never read here. Cells show text, or check boxes for bool properties, whatever
        /// repository item is assigned; in DevExpress the assigned item becomes the column's
        /// in-place editor.
        /// </summary>
        public RepositoryItem ColumnEdit { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        DevExpress.Data.ColumnSortOrder sortOrder;
        int groupIndex = -1;
        internal DevExpress.XtraGrid.Views.Base.ColumnView View;
        /// <summary>Setting it sorts the rows by this column (with the other sorted and grouped columns).</summary>
        public DevExpress.Data.ColumnSortOrder SortOrder { get { return sortOrder; } set { sortOrder = value; (View as GridView)?.ColumnChanged(); } }
        /// <summary>The column's place among the grouped columns, -1 when the rows are not grouped by it; setting it regroups.</summary>
        public int GroupIndex { get { return groupIndex; } set { groupIndex = value; (View as GridView)?.ColumnChanged(); } }
        public bool Visible { get { return visible; } set { visible = value; if (value && visibleIndex < 0) visibleIndex = int.MaxValue; if (!value) visibleIndex = -1; } }
        public int VisibleIndex { get { return visible ? visibleIndex : -1; } set { visibleIndex = value; visible = value >= 0; } }
        public object Tag { get; set; }
    }

    public class GridColumnCollection : IEnumerable
    {
        readonly List<GridColumn> list = new List<GridColumn>();
        readonly DevExpress.XtraGrid.Views.Base.ColumnView view;
        internal GridColumnCollection(DevExpress.XtraGrid.Views.Base.ColumnView view) { this.view = view; }
        public int Count { get { return list.Count; } }
        public GridColumn this[int index] { get { return list[index]; } }
        public GridColumn this[string fieldName] { get { return list.Find(c => c.FieldName == fieldName); } }
        public GridColumn ColumnByFieldName(string fieldName) { return this[fieldName]; }
        public void Add(GridColumn c) { c.View = view; list.Add(c); view.GridControl?.RefreshColumns(); }
        public void AddRange(GridColumn[] columns) { foreach (var c in columns) c.View = view; list.AddRange(columns); view.GridControl?.RefreshColumns(); }
        public void Remove(GridColumn c) { list.Remove(c); view.GridControl?.RefreshColumns(); }
        public void Clear() { list.Clear(); }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
        internal List<GridColumn> VisibleColumns()
        {
            var v = list.FindAll(c => c.Visible);
            v.Sort((a, b) => a.VisibleIndex.CompareTo(b.VisibleIndex));
            return v;
        }
    }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.XtraGrid.Repository { internal class Ns { } }
namespace DevExpress.XtraGrid.Views.Layout { internal class Ns { } }
