// Stand-in for DevExpress.XtraGrid (GridControl, GridView, GridColumn, GridHitInfo): a DataGridView that shows
// the rows of its DataSource in the view's visible columns (bound by FieldName).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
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
        public static void RegisterXtraGridSkins() { }
    }

    public class ViewCollection : CollectionBase
    {
        public BaseView this[int index] { get { return (BaseView)List[index]; } }
        public int Add(BaseView view) { return List.Add(view); }
        public void AddRange(BaseView[] views) { foreach (var v in views) List.Add(v); }
    }

    /// <summary>The grid: a DataGridView whose columns come from the main view's columns.</summary>
    public class GridControl : DataGridView, ISupportInitialize
    {
        BaseView mainView;
        object dataSource;
        int initCount;
        public GridControl()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            RowHeadersVisible = false;
            BackgroundColor = SystemColors.Window;
        }
        public BaseView MainView
        {
            get { return mainView; }
            set { mainView = value; if (value != null) value.GridControl = this; RefreshColumns(); }
        }
        public BaseView DefaultView { get { return mainView; } }
        public ViewCollection ViewCollection { get; } = new ViewCollection();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public new object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; RefreshColumns(); base.DataSource = value; (mainView as GridView)?.OnDataSourceChanged(); }
        }
        public bool UseEmbeddedNavigator { get; set; }
        public void BeginInit() { initCount++; }
        public void EndInit() { if (initCount > 0) initCount--; RefreshColumns(); }
        public void RefreshDataSource() { var ds = dataSource; base.DataSource = null; base.DataSource = ds; }
        public void ForceInitialize() { RefreshColumns(); }
        public void BeginUpdate() { SuspendLayout(); }
        public void EndUpdate() { ResumeLayout(); }

        internal void RefreshColumns()
        {
            var view = mainView as GridView;
            if (initCount > 0 || view == null) return;
            Columns.Clear();
            foreach (var c in view.Columns.VisibleColumns())
            {
                var col = new DataGridViewTextBoxColumn
                {
                    DataPropertyName = c.FieldName,
                    HeaderText = c.Caption ?? c.FieldName,
                    Name = c.Name ?? c.FieldName,
                    ReadOnly = !view.OptionsBehavior.Editable || !c.OptionsColumn.AllowEdit,
                    Tag = c,
                    AutoSizeMode = view.OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnMode.Fill : DataGridViewAutoSizeColumnMode.NotSet,
                };
                if (c.Width > 0 && !view.OptionsView.ColumnAutoWidth) col.Width = c.Width;
                Columns.Add(col);
            }
            ReadOnly = !view.OptionsBehavior.Editable;
            ColumnHeadersVisible = view.OptionsView.ShowColumnHeaders;
            RowHeadersVisible = view.OptionsView.ShowIndicator;
        }

        protected override void OnCellMouseDoubleClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnCellMouseDoubleClick(e);
        }
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            (mainView as GridView)?.RaiseDoubleClick(new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta));
        }
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            (mainView as GridView)?.RaiseClick(new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta));
        }
        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            (mainView as GridView)?.OnFocusedRowChanged();
        }
        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            (mainView as GridView)?.RaiseSelectionChanged();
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
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowIncrementalSearch { get; set; }
        public bool AutoPopulateColumns { get; set; } = true;
    }
    public class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowIndicator { get; set; } = true;
        public bool ColumnAutoWidth { get; set; } = true;
        public bool ShowColumnHeaders { get; set; } = true;
        public bool ShowHorizontalLines { get; set; } = true;
        public bool ShowVerticalLines { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool RowAutoHeight { get; set; }
    }
    public class GridOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
    }

    /// <summary>The rows and columns of the grid control: rows are the data source's items, handles their indexes.</summary>
    public class GridView : DevExpress.XtraGrid.Views.Base.ColumnView
    {
        int lastFocused = -1;
        public GridView() { }
        public GridView(GridControl grid) { GridControl = grid; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public event EventHandler DoubleClick;
        public event EventHandler Click;
        public event EventHandler SelectionChanged;
        public event DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler FocusedRowChanged;

        internal void RaiseDoubleClick(DXMouseEventArgs e) { DoubleClick?.Invoke(this, e); }
        internal void RaiseClick(DXMouseEventArgs e) { Click?.Invoke(this, e); }
        internal void RaiseSelectionChanged() { SelectionChanged?.Invoke(this, EventArgs.Empty); }
        internal void OnDataSourceChanged() { OnFocusedRowChanged(); }
        internal void OnFocusedRowChanged()
        {
            int now = FocusedRowHandle;
            if (now == lastFocused) return;
            int prev = lastFocused; lastFocused = now;
            FocusedRowChanged?.Invoke(this, new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(prev, now));
        }

        IList Rows
        {
            get
            {
                object ds = GridControl?.DataSource;
                var src = ds as IListSource;
                return src != null ? src.GetList() : ds as IList;
            }
        }
        public int RowCount { get { return Rows?.Count ?? 0; } }
        public int DataRowCount { get { return RowCount; } }
        public object GetRow(int rowHandle) { var r = Rows; return r != null && rowHandle >= 0 && rowHandle < r.Count ? r[rowHandle] : null; }
        public object GetFocusedRow() { return GetRow(FocusedRowHandle); }
        public int FocusedRowHandle
        {
            get { return GridControl?.CurrentCell == null ? -1 : GridControl.CurrentCell.RowIndex; }
            set { if (GridControl != null && value >= 0 && value < GridControl.Rows.Count && GridControl.Columns.Count > 0) GridControl.CurrentCell = GridControl.Rows[value].Cells[0]; }
        }
        public int[] GetSelectedRows()
        {
            var r = new List<int>();
            if (GridControl != null) foreach (DataGridViewRow row in GridControl.SelectedRows) r.Add(row.Index);
            r.Sort();
            return r.ToArray();
        }
        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            object row = GetRow(rowHandle);
            if (row == null) return null;
            var p = TypeDescriptor.GetProperties(row)[fieldName];
            return p?.GetValue(row);
        }
        public object GetRowCellValue(int rowHandle, GridColumn column) { return GetRowCellValue(rowHandle, column.FieldName); }
        public GridHitInfo CalcHitInfo(Point pt)
        {
            var info = new GridHitInfo();
            if (GridControl == null) return info;
            var hit = GridControl.HitTest(pt.X, pt.Y);
            info.RowHandle = hit.RowIndex;
            info.InRow = hit.RowIndex >= 0;
            info.InRowCell = hit.Type == DataGridViewHitTestType.Cell;
            info.InColumn = hit.Type == DataGridViewHitTestType.ColumnHeader;
            if (hit.ColumnIndex >= 0 && hit.ColumnIndex < GridControl.Columns.Count) info.Column = GridControl.Columns[hit.ColumnIndex].Tag as GridColumn;
            return info;
        }
        public void PopulateColumns()
        {
            var r = Rows;
            if (r == null || r.Count == 0) return;
            Columns.Clear();
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(r[0]))
                Columns.Add(new GridColumn { FieldName = p.Name, Caption = p.DisplayName, Name = "col" + p.Name, Visible = true });
            GridControl?.RefreshColumns();
        }
        public void BestFitColumns() { GridControl?.AutoResizeColumns(); }
        public void RefreshData() { GridControl?.RefreshDataSource(); }
        public void ClearSelection() { GridControl?.ClearSelection(); }
        public void SelectRow(int rowHandle) { if (GridControl != null && rowHandle >= 0 && rowHandle < GridControl.Rows.Count) GridControl.Rows[rowHandle].Selected = true; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        public bool InRow { get; internal set; }
        public bool InRowCell { get; internal set; }
        public bool InColumn { get; internal set; }
        public int RowHandle { get; internal set; } = -1;
        public GridColumn Column { get; internal set; }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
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
        public RepositoryItem ColumnEdit { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public DevExpress.Data.ColumnSortOrder SortOrder { get; set; }
        public DevExpress.Data.UnboundColumnType UnboundType { get; set; }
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
        public GridColumn ColumnByName(string name) { return list.Find(c => c.Name == name); }
        public void Add(GridColumn c) { list.Add(c); view.GridControl?.RefreshColumns(); }
        public GridColumn AddField(string fieldName) { var c = new GridColumn { FieldName = fieldName, Caption = fieldName }; Add(c); return c; }
        public GridColumn AddVisible(string fieldName) { var c = new GridColumn { FieldName = fieldName, Caption = fieldName, Visible = true }; Add(c); return c; }
        public void AddRange(GridColumn[] columns) { list.AddRange(columns); view.GridControl?.RefreshColumns(); }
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

namespace DevExpress.XtraGrid.Repository { internal class Ns { } }
namespace DevExpress.XtraGrid.Views.Layout { internal class Ns { } }
