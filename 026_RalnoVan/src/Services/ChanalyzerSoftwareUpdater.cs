/*
 * Gates every update action on the current licensing state and lazily builds a single
 * ChanalyzerMagpie to run it. Check, ForceCheck and SwitchChannel each call CreateMacForLicense
 * first. Only when that call returns true is _magpie used, and the instance is created on the
 * first call that passes.
 */
using System.ComponentModel.Composition;
using MagpieUpdater.Services;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Interface;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.Chrome.Helper;

namespace RalnoVan.Services
{
    [Export]
    public class ChanalyzerSoftwareUpdater
    {
        [NotNull] 
        private readonly IChanalyzerAuthenticationService _chanalyzerLicenseService;
        private readonly MagpieAnalyticsLogger _magpieAnalyticsLogger;
        private readonly IAppSettingsAccessor _appSettingsAccessor;
        /// <summary>
        /// Null until the first call that passes the license gate. Later calls refresh its license
        /// and user instead of rebuilding it.
        /// </summary>
        protected ChanalyzerMagpie _magpie;
        private readonly string _itsUpdateXmlUrl;

        [ImportingConstructor]
        public ChanalyzerSoftwareUpdater(
            [NotNull] IChanalyzerAuthenticationService chanalyzerLicenseService,
            [NotNull] ChanalyzerAppInfo appInfo,
            [NotNull] IAppSettingsAccessor sa, 
            [NotNull] MagpieAnalyticsLogger magpieAnalyticsLogger)
        {
            _magpieAnalyticsLogger = magpieAnalyticsLogger;
            _appSettingsAccessor = sa;
            _itsUpdateXmlUrl = appInfo.GetUpdateUrl();
            _chanalyzerLicenseService = chanalyzerLicenseService;
        }

        /// <summary>
        /// Returns false when there is neither user nor license, for an unpaid user, or for a
        /// license that disallows updates. A paid user with no license passes, and so does a
        /// permitted license with no user.
        /// </summary>
        private bool CreateMacForLicense()
        {
            // No license at all, so our magpie is useless.
            if (_chanalyzerLicenseService.ItsUser == null && _chanalyzerLicenseService.ItsLicense == null)
            {
                return false;
            }

            // Users without a paid subscription get no updates.
            if (_chanalyzerLicenseService.ItsUser != null && !_chanalyzerLicenseService.ItsUser.ItsPaidUserFlag)
            {
                return false;
            }

            // No updates allowed for this license.
            if (_chanalyzerLicenseService.ItsLicense != null && !_chanalyzerLicenseService.ItsLicense.AllowsAppUpdates())
            {
                return false;
            }

            if (_magpie != null)
            {
                // Drop in new license and user objects...
                _magpie.ItsLicense = _chanalyzerLicenseService.ItsLicense;
                _magpie.ItsUser = _chanalyzerLicenseService.ItsUser;
                return true;
            }

            // Read through ReadDefaultSetting from the update check frequency setting and passed
            // to AppInfo as its throttle length.
            int thrtleLength = _appSettingsAccessor.ReadDefaultSetting<int>(SettingPath.UPDATE_CHECK_FREQUENCY);
            var appinfo = new MagpieUpdater.Services.AppInfo(_itsUpdateXmlUrl, thrtleLength)
            {
                DisableMagpieBranding = true,
                InteropWithWinForm = true
            };

            appinfo.SetAppIcon(SettingPath.CHANALYZER_APP_ICON_URL, SettingPath.CHANALYZER_APP_PRODUCT_NAME);
            _magpie = new ChanalyzerMagpie(appinfo, _magpieAnalyticsLogger)
            {
                ItsLicense = _chanalyzerLicenseService.ItsLicense,
                ItsUser = _chanalyzerLicenseService.ItsUser
            };

            return true;
        }


        /// <summary>
        /// When the gate fails, nothing happens and no message is shown.
        /// </summary>
        public void Check()
        {
            if (CreateMacForLicense( ))
            {
                _magpie.CheckInBackground();
            }
        }

        public virtual void ForceCheck()
        {
            if (CreateMacForLicense( ))
            {
                _magpie.ForceCheckInBackground();
            }
        }

        public virtual void SwitchChannel(int channel)
        {
            if (CreateMacForLicense( ))
            {
                _magpie.SwitchSubscribedChannel( channel );
                // Logged only when the gate passes. When it fails, the channel is neither switched
                // nor logged.
                _magpieAnalyticsLogger.LogUserSwitchesChannel(channel);
            }
        }
    }
}
