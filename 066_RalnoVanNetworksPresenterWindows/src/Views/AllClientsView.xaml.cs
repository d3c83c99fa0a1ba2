/*
 * A WPF user control, exported through MEF, that displays a clients table and a LAN devices table
 * with a search box. MEF fills the two imported view models after construction, and
 * OnImportsSatisfied then sets the data contexts. Clipboard buttons wired in the constructor take
 * preformatted text from the view model and place it on the clipboard.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using RalnoVan.Inssider;
using RalnoVan.WiFi;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for AllClientsView.xaml
    /// </summary>
    [Export]
    public partial class AllClientsView : UserControl, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// MEF sets this after the constructor has run, so it is still null during
        /// InitializeComponent.
        /// </summary>
        [Import]
        private AllClientsViewModel _allClientsViewModel = null;
        [Import]
        private SearchViewModel _searchViewModel = null;

        public AllClientsView()
        {
            InitializeComponent();

            // DataContext is read when the button is clicked, so a click before the imports are
            // satisfied finds no view model and does nothing.
            ClientsTableClipboardButton.Click += delegate { CopyClientsTableToClipboard(); };
            LanDevicesTableClipboardButton.Click += delegate { CopyLanDevicesTableToClipboard(); };
        }

        public void OnImportsSatisfied()
        {
            DataContext = _allClientsViewModel;
            // The search box gets its own context, overriding the one it would inherit from the
            // control.
            SearchBox.DataContext = _searchViewModel;
        }

        private void CopyClientsTableToClipboard()
        {
            var allClientsViewModel = DataContext as AllClientsViewModel;
            if (allClientsViewModel != null)
                CopyDataGridToClipboard(() => Clipboard.SetText(allClientsViewModel.ItsContentsForClientsClipboard), ClientsTable);
        }

        private void CopyLanDevicesTableToClipboard()
        {
            var allClientsViewModel = DataContext as AllClientsViewModel;
            if (allClientsViewModel != null)
                CopyDataGridToClipboard(() => Clipboard.SetText(allClientsViewModel.ItsContentsForLanDevicesClipboard), LanDevicesTable);
        }

        /// <summary>
        /// A null action is skipped, and the action itself writes to the clipboard.
        /// </summary>
        private void CopyDataGridToClipboard(Action contentsForClipboard, DataGrid tableToCopy)
        {
            if (contentsForClipboard != null)
                contentsForClipboard(); //call the view model function
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            RequirementsView.HandleRequestNavigateForRequirementsPage(e, "ClientsView");
        }
    }
}
