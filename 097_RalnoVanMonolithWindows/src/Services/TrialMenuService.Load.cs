using System.ComponentModel.Composition;
using RalnoVan.Html;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Monolith.Windows.Resources;
using RalnoVan.Provisioning.Models;
using RalnoVan.Tonic.Common.Interfaces;

namespace RalnoVan.Monolith.Windows.Services
{
    public partial class TrialMenuService
    {
        public const string UPGRADE_MENU_TEXT = "Upgrade";

        /// <summary>
        /// The program's licence answer, read when the menu loads.
        /// </summary>
        [Import]
        private IAuthService _authService;

        [ImportingConstructor]
        public TrialMenuService(IMenuService menuService, User user)
        {
            ItsMenuService = menuService;
            _user = user;
            ItsTopLevelPreferredPosition = 20;
        }

        /// <summary>
        /// An Upgrade item at the top of the menu, leading to the purchase page, for an account whose licence or
        /// payment is not active; a paid, licensed account gets none.
        /// </summary>
        public void Load()
        {
            if (_authService.IsLicensePaymentActive())
                return;

            _trialMenuItem = new TrialMenuItem(UPGRADE_MENU_TEXT, ItsTopLevelPreferredPosition);
            _trialMenuItem.ItsCommand = new MGCommand(() => LinkHelper.OpenLink(ProMagicStrings.UPGRADE_CTA_URL, "TrialMenu", ProMagicStrings.ApplicationInfo.TONIC_PRODUCT_NAME));
            ItsMenuService.Register(_trialMenuItem);
        }
    }
}
