/*
 * A MEF-exported view that binds itself to the imported ESSID details view model and its search
 * box to the search view model. A click on the clipboard button copies the members table of the
 * embedded table view to the clipboard.
 */
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.NetworksPresenter.Windows.Services;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using RalnoVan.NetworksPresenter.Windows.Views;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    [Export]
    public partial class EssidDetailsView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        private EssidDetailsViewModel _essidDetailsViewModel;

        [Import]
        private SearchViewModel _searchViewModel;

        public EssidDetailsView()
        {
            InitializeComponent();
            // The handler is attached in the constructor, so a click could arrive before the
            // imports are satisfied.
            ClipboardButton.Click += (sender, e) => Clipboard_Click();
        }

        public void OnImportsSatisfied()
        {
            DataContext = _essidDetailsViewModel;
            SearchBox.DataContext = _searchViewModel;
        }

        private void Clipboard_Click()
        {
            // Falls back to the data context when the import is unset, and skips the copy if
            // neither source yields a view model.
            if (_essidDetailsViewModel == null)
            {
                _essidDetailsViewModel = DataContext as EssidDetailsViewModel;
            }
            if (_essidDetailsViewModel != null)
            {
                ClipboardService.CopyTableToClipboard(_essidDetailsViewModel.ItsContentsForClipboard, EssidDetailsTableView.RadioMembersTable);
            }
        }
    }
}
