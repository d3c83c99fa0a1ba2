using RalnoVan.Infrastructure.Windows.MenuManager;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Office.Services;
using Lazy = System.Lazy<RalnoVan.Inssider.Windows.ViewModels.SettingsWindowViewModel>;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
    [Export]
    public class SignalThresholdMenu
    {
        /// <summary>
        /// Lazy import puts off building the settings view model until the menu first needs it.
        /// </summary>
        [Import]
        internal Lazy ItsLazySettingsWindowViewModel;

        private readonly IMenuService _menuService;
        private readonly SignalThresholdService _signalThresholdService;

        /// <summary>
        /// Four items created up front, one for each threshold choice in this menu.
        /// </summary>
        private MGMenuItem _firstMenuItem = new MGMenuItem();
        private MGMenuItem _secondMenuItem = new MGMenuItem();
        private MGMenuItem _thirdMenuItem = new MGMenuItem();
        private MGMenuItem _fourthMenuItem = new MGMenuItem();
    }
}
