namespace RalnoVan.View
{
    using System.Drawing;
    using System.Windows.Forms;

    public partial class WifiTableView
    {
        /// <summary>
        /// A data cell of the graph column: the cell's background, and for a graphed row a short line
        /// across the cell in the row's colour and dash style, the way the row is drawn in the graph.
        /// </summary>
        private void RenderGraphColumnCell(DataGridViewCellPaintingEventArgs e)
        {
            e.PaintBackground(e.CellBounds, true);
            e.Handled = true;
            var row = ItsDataGridView.Rows[e.RowIndex].DataBoundItem as WifiTableRow;
            if (row == null || !row.ItsGraphFlag)
            {
                return;
            }

            Rectangle rect = e.CellBounds;
            int y = rect.Top + rect.Height / 2;
            var color = Color.FromArgb(row.ItsColor.A, row.ItsColor.R, row.ItsColor.G, row.ItsColor.B);
            using (var pen = new Pen(color, 2f) { DashStyle = row.ItsDashStyle })
            {
                e.Graphics.DrawLine(pen, rect.Left + 4, y, rect.Right - 4, y);
            }
        }
    }
}
