using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RalnoVan.View
{
    /// <summary>Custom, Design visible data grid view.</summary>
    [Designer(typeof(ControlDesigner))]
    public class CustomDataGridView : DataGridView
    {
    }
}
