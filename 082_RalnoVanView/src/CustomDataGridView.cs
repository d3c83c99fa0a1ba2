/*
 * A DataGridView with no added behavior, set up for the plain ControlDesigner.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RalnoVan.View
{
    [Designer(typeof (ControlDesigner))]
    public class CustomDataGridView : DataGridView {}
}
