/*
 * Exported status view. MEF assigns the imported view model as its DataContext so the XAML can
 * bind to it.
 */
using System.ComponentModel.Composition;
using RalnoVan.NetworksPresenter.Office.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    /// <summary>
    /// Interaction logic for WiSpyStatusView.xaml
    /// </summary>
    [Export]
    public partial class WiSpyStatusView
    {
        [Import]
        internal WiSpyStatusViewModel ViewModel { set { DataContext = value; } }
    }
}
