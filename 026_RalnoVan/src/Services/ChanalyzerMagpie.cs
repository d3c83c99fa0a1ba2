/*
 * Extends the Magpie updater so that updates reach only eligible users. When a download is
 * requested for an ineligible channel, a renewal-required dialog is shown instead. When the
 * preferences window opens with an ineligible channel, the app's logo dictionary is added and the
 * event is logged. Eligibility depends on ItsLicense and ItsUser, which the owner sets before
 * checks run.
 */
using System.Threading.Tasks;
using System.Windows;
using MagpieUpdater.Interfaces;
using MagpieUpdater.Models;
using MagpieUpdater.Services;
using MagpieUpdater.Views;
using RalnoVan.Infrastructure.Properties;
using Constants = RalnoVan.Chrome.Constants;
using File = RalnoVan.Chrome.File;
using Channel = MagpieUpdater.Models.Channel;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Provisioning.Models;
using RalnoVan.View;
using RalnoVan.ViewModel;

namespace RalnoVan.Services
{
    using License = RalnoVan.LicenseModule.Models.License;
    using Constants = RalnoVan.Chrome.Constants;
    public class ChanalyzerMagpie : MagpieUpdater.Services.Magpie
    {
        private readonly MagpieAnalyticsLogger _magpieAnalyticsLogger;
        private License _itsLicense;
        private User _itsUser;

        internal License ItsLicense
        {
            get { return _itsLicense; }
            set { _itsLicense = value; }
        }
        internal User ItsUser
        {
            get { return _itsUser; }
            set { _itsUser = value; }
        }

        public ChanalyzerMagpie(AppInfo appInfo, 
            [NotNull] MagpieAnalyticsLogger analyticsLogger) 
            : base(appInfo, null, analyticsLogger)
        {
            _magpieAnalyticsLogger = analyticsLogger;
        }

        protected override void OnWindowWillBeDisplayed([NotNull] Window window, Channel channel = null)
        {
            // Returns early unless a channel is given, the window is the preferences window and
            // the channel is not eligible.
            if (channel == null ||
                window.Name != Constants.PreferencesWindowName || IsUpdateEligible( channel ))
            {
                return;
            }

            window.AddCustomResource(Constants.RalnoVanLogoDictionaryName, File.ChanalyzerLogoDictionary);

            _magpieAnalyticsLogger.LogIneligibleUpdateAvailable(channel);
        }

        /// <summary>
        /// A user takes precedence: with a channel, eligibility is the user's paid flag. Without a
        /// user, the license must not be MetaCare-expired as of the channel's build date. No
        /// channel means not eligible.
        /// </summary>
        private bool IsUpdateEligible([CanBeNull] Channel channel)
        {
            if (ItsUser != null)
            {
                return (channel != null) ? ItsUser.ItsPaidUserFlag : false;
            }
            if (channel != null)
            {
                return !LicenseExtensions.MetaCareExpired(ItsLicense, channel.BuildDate);
            }
            return false;
        }

        protected override Task ShowDownloadWindow([CanBeNull] Channel channel)
        {
            return (IsUpdateEligible( channel )) ? base.ShowDownloadWindow( channel ) : ShowMetaCareRenewalRequiredMessage();
        }

        protected virtual Task ShowMetaCareRenewalRequiredMessage()
        {
            var model = new MetaCareExpiredMessageWindowViewModel(ItsLicense, _magpieAnalyticsLogger);
            var popup = new MetaCareExpiredMessageWindow()
            {
                DataContext = model
            };
            // The dialog is modal. Its result is wrapped in an already-completed task, so awaiting
            // callers resume only after it closes.
            popup.SetOwnerToTopMostWinForm((System.Windows.Forms.Form)null);
            popup.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var result = popup.ShowDialog();
            return Task.FromResult(result);
        }
    }
}
