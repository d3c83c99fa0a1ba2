/*
 * Shows the channels table in a control exported through MEF. The imported view model becomes the
 * DataContext once imports are satisfied, and the clipboard button copies the table.
 */
using System.Windows.Controls;
using System.ComponentModel.Composition;
using RalnoVan.NetworksPresenter.Windows.Services;
using RalnoVan.NetworksPresenter.Office.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for ChannelsTableView.xaml
    /// </summary>
    [Export]
    public partial class ChannelsTableView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        internal ChannelsTableViewModel TableViewModel;
        public ChannelsTableView()
        {
            InitializeComponent();
            // TableViewModel is read when the button is clicked, not here, where MEF has not yet
            // filled it. Its clipboard contents go with the ChannelsTable grid to DataGridCutter.
            ClipboardButton.Click += (sender, e) => DataGridCutter.CutAndCopyToClipboard(TableViewModel.ItsContentsForChannelsTableClipboard, ChannelsTable);
        }
        public void OnImportsSatisfied()
        {
            DataContext = TableViewModel;
        }
    }
}
