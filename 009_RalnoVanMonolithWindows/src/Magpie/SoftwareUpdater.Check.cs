using System.ComponentModel.Composition;
using MagpieUpdater.Services;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Monolith.Windows.Resources;
using RalnoVan.Services;
using RalnoVan.Tonic.Common.Interfaces;

namespace RalnoVan.Monolith.Windows.Magpie
{
    public partial class SoftwareUpdater
    {
        /// <summary>
        /// Days between the updater's own background checks.
        /// </summary>
        private const int THROTTLE_LENGTH_DAYS = 1;

        /// <summary>
        /// The program's licence answer: only a paid, licensed account gets updates.
        /// </summary>
        [Import]
        private IAuthService _authService;

        private global::MagpieUpdater.Services.Magpie _magpie;

        [ImportingConstructor]
        public SoftwareUpdater(MagpieAnalyticsLogger magpieAnalyticsLogger, IAppSettingsAccessor userSettings)
        {
            _magpieAnalyticsLogger = magpieAnalyticsLogger;
            _userSettings = userSettings;
        }

        /// <summary>
        /// False for an account whose licence or payment is not active; otherwise the updater, made once.
        /// </summary>
        private bool CreateMagpieForLicense()
        {
            if (!_authService.IsLicensePaymentActive())
                return false;
            if (_magpie == null)
                _magpie = new global::MagpieUpdater.Services.Magpie(new AppInfo(ProMagicStrings.SPECIAL_UPDATE_URL, THROTTLE_LENGTH_DAYS), null, _magpieAnalyticsLogger);
            return true;
        }

        public void ForceCheck()
        {
            if (CreateMagpieForLicense())
                _magpie.ForceCheckInBackground();
        }

        public void SwitchChannel(int channel)
        {
            if (CreateMagpieForLicense())
            {
                _magpie.SwitchSubscribedChannel(channel);
                _magpieAnalyticsLogger.LogUserSwitchesChannel(channel);
            }
        }
    }
}
