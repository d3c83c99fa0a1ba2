using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Winssider.Views;

namespace RalnoVan.Winssider.Services.Menu
{
    public partial class HelpMenuLoaderService
    {
        /// <summary>
        /// Sorts after File at 0, so Help follows it in the top-level menu.
        /// </summary>
        public int ItsTopLevelPreferredPosition => 10;

        /// <summary>
        /// Hangs About, the help overlay and the usage-data opt-in under Help. The items only show
        /// windows and a setting; none of them touches the licence.
        /// </summary>
        public void Load()
        {
            MGMenuItem helpMenu = _menuService.ItsMenuFactory.HelpMenuItem;

            var aboutMenuItem = new MGMenuItem("About", 30);
            aboutMenuItem.ItsCommand = new MGCommand(() => new AboutWindow { DataContext = _itsAboutWindowViewModel }.ShowDialog());
            _menuService.AddMenuItem(aboutMenuItem, helpMenu);

            var helpOverlayMenuItem = new MGMenuItem("Help Overlay", 25);
            helpOverlayMenuItem.ItsCommand = new MGCommand(() => _itsHelpOverlayViewModel.ItsShowOverlayFlag = true);
            _menuService.AddMenuItem(helpOverlayMenuItem, helpMenu);

            // Checking or unchecking the item hands its state to the opt-in view model, which
            // passes it on to the opt-in state synchronizer.
            var usageDataMenuItem = new MGMenuItem("Send Anonymous Usage Data", 20);
            usageDataMenuItem.ItsCheckableFlag = true;
            usageDataMenuItem.ItsCheckedFlag = _itsCustomerFeedbackViewModel.ItsCollectMetricsFlag;
            usageDataMenuItem.ItsCommand = new MGCommand(() => _itsCustomerFeedbackViewModel.ItsCollectMetricsFlag = usageDataMenuItem.ItsCheckedFlag);
            _menuService.AddMenuItem(usageDataMenuItem, helpMenu);
        }
    }
}
