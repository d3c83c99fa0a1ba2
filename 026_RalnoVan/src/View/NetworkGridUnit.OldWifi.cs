using System.Windows.Forms;

namespace RalnoVan.View
{
    using Settings = RalnoVan.Properties.Settings;

    /// <summary>
    /// The networks table's graph-tick handlers, which its constructor and cell painting name: a click on a tick
    /// turns that network's graph on or off, remembers it among the checked networks and leaves the header box
    /// indeterminate (each network its own tick); a tick cell is painted as the grid paints it.
    /// </summary>
    public sealed partial class NetworkGridUnit
    {
        private void WifiTableDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || !NetworksGridView.Columns[e.ColumnIndex].DataPropertyName.Equals(CheckColumn))
                return;

            WifiTableRow row = MyWifiTableData[e.RowIndex];
            row.Graph = !row.Graph;
            if (row.Graph)
                Settings.Default.CheckedWifi.Add(row.MacAddress.MyValue);
            else
                Settings.Default.CheckedWifi.Remove(row.MacAddress.MyValue);
            MyHeaderCheckBox.CheckState = CheckState.Indeterminate;
            ApCheckedEvent.Raise(this, new ApCheckedEventArgs(row));
            NetworksGridView.InvalidateCell(e.ColumnIndex, e.RowIndex);
        }

        private void PaintCheckBoxCell(DataGridViewCellPaintingEventArgs e)
        {
            e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
            e.Handled = true;
        }
    }
}
