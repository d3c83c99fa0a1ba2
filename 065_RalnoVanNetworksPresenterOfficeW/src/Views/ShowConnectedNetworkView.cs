/*
 * Exported view; its MEF-imported view model becomes the DataContext when assigned.
 */
using System.ComponentModel.Composition;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    [Export]
    public partial class ShowConnectedNetworkView
    {
        [Import]
        internal ShowConnectedNetworkViewModel ViewModel { set { DataContext = value; } }
    }
}
