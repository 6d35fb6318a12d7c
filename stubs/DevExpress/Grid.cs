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
            set { dataSource = value; RefreshColumns(); base.DataSource = value; }
        }
        public void BeginInit() { initCount++; }
        public void EndInit() { if (initCount > 0) initCount--; RefreshColumns(); }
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
        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            (mainView as GridView)?.RaiseSelectionChanged();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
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
    }
    public class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowIndicator { get; set; } = true;
        public bool ColumnAutoWidth { get; set; } = true;
        public bool ShowColumnHeaders { get; set; } = true;
    }

    /// <summary>The rows and columns of the grid control: rows are the data source's items, handles their indexes.</summary>
    public class GridView : DevExpress.XtraGrid.Views.Base.ColumnView
    {
        public GridView() { }
        public GridView(GridControl grid) { GridControl = grid; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public event EventHandler DoubleClick;
        public event EventHandler Click;
        public event EventHandler SelectionChanged;

        internal void RaiseDoubleClick(DXMouseEventArgs e) { DoubleClick?.Invoke(this, e); }
        internal void RaiseClick(DXMouseEventArgs e) { Click?.Invoke(this, e); }
        internal void RaiseSelectionChanged() { SelectionChanged?.Invoke(this, EventArgs.Empty); }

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
        public GridHitInfo CalcHitInfo(Point pt)
        {
            var info = new GridHitInfo();
            if (GridControl == null) return info;
            var hit = GridControl.HitTest(pt.X, pt.Y);
            info.RowHandle = hit.RowIndex;
            info.InRow = hit.RowIndex >= 0;
            info.InRowCell = hit.Type == DataGridViewHitTestType.Cell;
            if (hit.ColumnIndex >= 0 && hit.ColumnIndex < GridControl.Columns.Count) info.Column = GridControl.Columns[hit.ColumnIndex].Tag as GridColumn;
            return info;
        }
        public void BestFitColumns() { GridControl?.AutoResizeColumns(); }
        public void RefreshData() { if (GridControl != null) { var ds = GridControl.DataSource; GridControl.DataSource = null; GridControl.DataSource = ds; } }
        public void ClearSelection() { GridControl?.ClearSelection(); }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        public bool InRow { get; internal set; }
        public bool InRowCell { get; internal set; }
        public int RowHandle { get; internal set; } = -1;
        public GridColumn Column { get; internal set; }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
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
        public void Add(GridColumn c) { list.Add(c); view.GridControl?.RefreshColumns(); }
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
