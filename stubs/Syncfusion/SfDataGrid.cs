// Stand-in for the Syncfusion library's SfDataGrid: a DataGridView, which does the grid work, with
// the members that Form1 sets mapped onto its own or kept as plain properties.
using System;
using System.Windows.Forms;

namespace Syncfusion.WinForms.DataGrid.Enums
{
    public enum AutoSizeColumnsMode { AllCells }
}

namespace Syncfusion.WinForms.DataGrid
{
    public class SfDataGrid : DataGridView
    {
        public bool AllowFiltering { get; set; }
        public bool AllowGrouping { get; set; }
        public bool AutoFitGroupDropAreaItem { get; set; }
        public bool ShowErrorIcon { get; set; }
        public bool ShowGroupDropArea { get; set; }
        public bool ShowSortNumbers { get; set; }

        public bool AllowDraggingColumns { get => AllowUserToOrderColumns; set => AllowUserToOrderColumns = value; }
        public bool AllowResizingColumns { get => AllowUserToResizeColumns; set => AllowUserToResizeColumns = value; }
        public bool ShowRowHeader { get => RowHeadersVisible; set => RowHeadersVisible = value; }

        private DataGridViewAutoSizeColumnsMode sizing = DataGridViewAutoSizeColumnsMode.None;

        // Mono's DataGridView fails to paint when its own AutoSizeColumnsMode is on while a data
        // source is bound, so the columns are sized once after each binding instead.
        public new Enums.AutoSizeColumnsMode AutoSizeColumnsMode
        {
            set => sizing = (DataGridViewAutoSizeColumnsMode)Enum.Parse(typeof(DataGridViewAutoSizeColumnsMode), value.ToString());
        }

        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            base.OnDataBindingComplete(e);
            if (sizing != DataGridViewAutoSizeColumnsMode.None) AutoResizeColumns(sizing);
        }
    }
}
