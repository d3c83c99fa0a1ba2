/*
 * A user control whose view model MEF injects and assigns as its DataContext, so XAML bindings
 * resolve against VersionViewModel.
 */
using RalnoVan.NetworksPresenter.Office.Windows.ViewModels;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    [Export]
    public class VersionView : UserControl
    {
        [Import]
        internal VersionViewModel ViewModel { set { DataContext = value; } }

        private bool _isInitialized;
    }
}
