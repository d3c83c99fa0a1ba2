/*
 * Grid column whose cell template is SparkLineCell, so its cells draw int[] values as spark lines.
 */
using System.Windows.Forms;

namespace RalnoVan.View
{
    public class SparkLineColumn : DataGridViewColumn
    {
        public SparkLineColumn()
            : base()
        {
            this.CellTemplate = new SparkLineCell();
        }
    }
}
