using System.ComponentModel.Composition;
using RalnoVan.Html;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider;
using RalnoVan.Monolith.Windows.Resources;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Windows.Services;
using RalnoVan.Tonic.Common.Interfaces;

namespace RalnoVan.Monolith.Windows.ViewModels
{
    public partial class StatusBarCallToActionViewModel
    {
        /// <summary>
        /// The status bar's call to action: a purchase link, shown while the program's licence answer says the
        /// account's licence or payment is not active.
        /// </summary>
        [ImportingConstructor]
        public StatusBarCallToActionViewModel(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor, ITokenRepository tokenRepository, User user, IAuthService authService)
        {
            PURCHASE_NOW = "Purchase now";
            PURCHASE_URL = ProMagicStrings.UPGRADE_CTA_URL;
            _eventAggregator = eventAggregator;
            _appSettingsAccessor = appSettingsAccessor;
            _tokenRepository = tokenRepository;
            _user = user;

            ItsCtaMessage = PURCHASE_NOW;
            ItsCtaUri = PURCHASE_URL;
            ItsShowCtaUri = !authService.IsLicensePaymentActive();
            _navigateCtaCommand = new DelegateCommand(() => LinkHelper.OpenLink(ItsCtaUri, "StatusBar", ProMagicStrings.ApplicationInfo.TONIC_PRODUCT_NAME));
            ItsNavigateCtaCommand = _navigateCtaCommand;
        }
    }
}
