using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Office.ViewModels;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
    public partial class WSXRecordingMenu
    {
        [ImportingConstructor]
        public WSXRecordingMenu(WSXRecordingMenuViewModel viewModel)
        {
            ItsViewModel = viewModel;
            ItsStartRecordingMenuItem = new MGMenuItem("Start", 1) { ItsCommand = ItsViewModel.ItsStartCommand };
            ItsStopRecordingMenuItem = new MGMenuItem("Stop and Save...", 2) { ItsCommand = ItsViewModel.ItsStopCommand };
            ItsStartMenuItem = ItsStartRecordingMenuItem;
            ItsStopMenuItem = ItsStopRecordingMenuItem;

            // Each item is enabled while its command can run: Start until recording starts, Stop while it records.
            ItsViewModel.ItsStartCommand.CanExecuteChanged += (sender, args) => UpdateEnabledFlags();
            ItsViewModel.ItsStopCommand.CanExecuteChanged += (sender, args) => UpdateEnabledFlags();
            UpdateEnabledFlags();
        }

        private void UpdateEnabledFlags()
        {
            ItsStartRecordingMenuItem.ItsEnabledFlag = ItsViewModel.ItsStartCommand.CanExecute(null);
            ItsStopRecordingMenuItem.ItsEnabledFlag = ItsViewModel.ItsStopCommand.CanExecute(null);
        }
    }
}
