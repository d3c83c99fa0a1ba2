/*
 * Code-behind for a table of other BSSIDs, with a button that copies the view model's clipboard
 * text for that table. The view model is imported by MEF and becomes the DataContext once imports
 * are satisfied. The copy command falls back to the DataContext while the import is unset.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;

namespace RalnoVan.NetworksPresenter.Windows.Views {
    /// <summary>
    /// Interaction logic for RadioGroupMembersTableView.xaml
    /// </summary>
    [Export]
    public partial class RadioGroupMembersTableView : UserControl, IPartImportsSatisfiedNotification {
        /// <summary>
        /// Initializes a new instance of the <see cref="RadioGroupMembersTableView"/> class.
        /// </summary>
        public RadioGroupMembersTableView() {
            InitializeComponent();
            // Wired right after InitializeComponent, once the named button exists; the view model
            // is only looked up when the command runs.
            ClipboardButton.Command = new DelegateCommand(CopyCurrentNetworksListToClipboard);
        }

        [Import] private BssidDetailsViewModel _bssidDetailsViewModel;

        public void OnImportsSatisfied() {
            DataContext = _bssidDetailsViewModel;
        }

        private void CopyCurrentNetworksListToClipboard() {
            // Uses the imported field, or else the DataContext cast, and stores the result back in
            // the field so later copies reuse it; if neither holds a BssidDetailsViewModel,
            // nothing is copied.
            var detailsVM = _bssidDetailsViewModel = _bssidDetailsViewModel ?? DataContext as BssidDetailsViewModel;
            if (detailsVM != null) {
                ClipboardCopier.Copy(detailsVM.ItsContentsForOtherBssidsClipboard, OtherBssidsTable);
            }
        }
    }
}
