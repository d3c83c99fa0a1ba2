using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Windows.Views;

namespace RalnoVan.Monolith.Windows.Services.Menu
{
    // 049's onboarding names its callers by these keys.
    using MagicStrings = RalnoVan.Inssider.Windows.Resources.MagicStrings;

    public partial class HelpMenuLoaderService
    {
        /// <summary>
        /// Hangs the getting-started tour and About under Help. About builds its view model only when it is first
        /// chosen.
        /// </summary>
        public void Load()
        {
            MGMenuItem helpMenu = _menuService.ItsMenuFactory.HelpMenuItem;

            var onboardingMenuItem = new MGMenuItem("Getting Started", 25);
            onboardingMenuItem.ItsCommand = new MGCommand(() => ItsOnboardingViewer.ShowOnboardingDialog(MagicStrings.OnboardingInvokerType.HELP_MENU));
            _menuService.AddMenuItem(onboardingMenuItem, helpMenu);

            var aboutMenuItem = new MGMenuItem("About", 30);
            aboutMenuItem.ItsCommand = new MGCommand(() => new AboutWindow { DataContext = ItsAboutWindowViewModel.Value }.ShowDialog());
            _menuService.AddMenuItem(aboutMenuItem, helpMenu);
        }
    }
}
