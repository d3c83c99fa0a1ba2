/*
 * MEF exports this view and, after injecting its view model, sets it as the data context;
 * hyperlink clicks go through the host's navigation service.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Navigation;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    [Export]
    public partial class SiteOnRampartView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        SiteOnRampartViewModel _viewModel = null;

        public SiteOnRampartView()
        {
            InitializeComponent();
        }

        private void DoRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Uri destination = e.Uri;
            // This yields null outside a navigation host, so the link is then ignored; the string
            // travels as navigation state.
            NavigationService.GetNavigationService(this)?.Navigate(destination, "SnapshotSidebar");
        }

        public void OnImportsSatisfied()
        {
            this.DataContext = _viewModel;
        }
    }
}
