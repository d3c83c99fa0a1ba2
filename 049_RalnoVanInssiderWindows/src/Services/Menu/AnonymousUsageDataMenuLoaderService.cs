/*
 * MEF-exported menu loader that adds an "Anonymous Usage Statistics" entry whose command calls the
 * injected confirmer's ConfirmOptIn. Load is the only entry point and delegates to AddMenuItem,
 * and both services arrive through the importing constructor.
 */
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Interfaces;
using System.ComponentModel.Composition;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
    [Export(typeof(IMenuLoaderService))]
    public class AnonymousUsageDataMenuLoaderService : IMenuLoaderService
    {
        readonly IMenuService ItsMenuService;
        readonly OptInStatusConfirmer ItsOptInStatusConfirmer;

        public const string CONFIRMED_OPT_IN_SETTINGS_KEY = "confirmedOptIn";

        public int ItsTopLevelPreferredPosition { get { return -1; } }

        [ImportingConstructor]
        public AnonymousUsageDataMenuLoaderService(IMenuService menuService, OptInStatusConfirmer optInStatusConfirmer)
        {
            ItsMenuService = menuService;
            ItsOptInStatusConfirmer = optInStatusConfirmer;
        }

        public void Load()
        {
            AddMenuItem();
        }

        protected void AddMenuItem()
        {
            var helpMenu = ItsMenuService.ItsMenuFactory.HelpMenuItem;

            MGMenuItem confirmOptInMenu = new MGMenuItem("Anonymous Usage Statistics", 20);
            confirmOptInMenu.ItsCommand = new MGCommand(ItsOptInStatusConfirmer.ConfirmOptIn);
            // The item is placed under the Help item taken from the menu factory, not at the top
            // level.
            ItsMenuService.AddMenuItem(confirmOptInMenu, helpMenu);
        }
    }
}
