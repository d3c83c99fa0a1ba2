/*
 * Builds eight localized alerts once at construction, each paired with a help link and an alert
 * type, and on each UpdateAlerts call publishes one UpdateBannerEvent per alert together with the
 * check method that decides it. The event aggregator is handed to the base class and used through
 * its _eventAggregator field, and the base class also owns ItsAlertGroup. MEF builds the service
 * through the importing constructor. SetRegion separately sets a region flag from a two-letter
 * code.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Models;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Core.Interfaces;
using System;
using System.ComponentModel.Composition;

namespace RalnoVan.Inssider.Services.Alerts
{
    /// <summary>
    /// Two exports let importers resolve the same class either by IAlertService or by AlertService
    /// directly.
    /// </summary>
    [Export(typeof(IAlertService))]
    [Export(typeof(AlertService))]
    public class AlertService : BaseAlertService
    {
        readonly ILocalizer _localizer;

        /// <summary>
        /// Help links, each passed to exactly one Alert in LoadAlerts.
        /// </summary>
        private const string _mismatchedSecurityUrl = "https://links.example/learn-more-mismatched-security";
        private const string _mismatchedMinRatesUrl = "https://links.example/learn-more-mismatched-min-rate";
        private const string _nonStandardChannelUrl = "https://links.example/learn-more-non-standard-channel";
        private const string _legacyRatesUrl = "https://links.example/learn-more-legacy-rates";
        private const string _tooManyVirtualNetworksUrl = "https://links.example/learn-more-too-many-virtual-essids";
        private const string _lowSignalUrl = "https://links.example/learn-more-low-signal";
        private const string _noSecurityUrl = "https://links.example/learn-more-no-security";
        private const string _wepSecurityUrl = "https://links.example/learn-more-wep";

        /// <summary>
        /// Created once by LoadAlerts and reused on every UpdateAlerts call, so each publish
        /// carries the same Alert instance.
        /// </summary>
        private Alert _alertSelectedMemberOnUntrustedNetwork;
        private Alert _alertMembersWeakSecurity;
        private Alert _alertSelectedMemberLowSignal;
        private Alert _alertMembersUseMismatchedSecurity;
        private Alert _alertMembersUseMismatchMinRates;
        private Alert _alertMemberOnNonstandardChannel;
        private Alert _alertMembersSupportLegacyRates;
        private Alert _alertMembersVirtualNetworkCount;

        /// <summary>
        /// Set by SetRegion; false only for the eight region codes listed there.
        /// </summary>
        private bool _isKoreaRegion;

        private readonly IThresholdDataService _thresholdDataService;

        /// <summary>
        /// Filled by MEF after construction, so it is not available inside the constructor; Lazy
        /// defers creating the logger until Value is first read.
        /// </summary>
        [Import]
        internal Lazy<IUnilyticsLogger> unilyticsLogger;

        [ImportingConstructor]
        public AlertService(IEventAggregator eventAggregator, IThresholdDataService thresholdDataService, ILocalizer localizer) : base(eventAggregator)
        {
            // The localizer must be assigned before LoadAlerts runs, since LoadAlerts calls
            // _localizer.Get for every message; reversing the order would throw a
            // NullReferenceException.
            _thresholdDataService = thresholdDataService;
            _localizer = localizer;
            LoadAlerts();
        }

        private void LoadAlerts()
        {
            // Replaces the inherited ItsAlertGroup with an empty, untitled group in the
            // WiFiNotification category; the alerts built below are held in this class's own
            // fields.
            ItsAlertGroup = new AlertGroup("", AlertCategory.WiFiNotification);
            
            //conflicting security
            _alertMembersUseMismatchedSecurity = new Alert(_localizer.Get("Alert_HmdUseDisparateSecurity", null), _mismatchedSecurityUrl, AlertType.HmdUsesMismatchedSecurity);

            _alertMembersSupportLegacyRates = new Alert(_localizer.Get("Alert_HmdSupportLegacyRates", null), _legacyRatesUrl, AlertType.HmdSupportsLegacyRates); ;
            _alertSelectedMemberOnUntrustedNetwork = new Alert(_localizer.Get("Alert_HmdUseOpenSecurity", null), _noSecurityUrl, AlertType.HmdAccessPointUsesOpenSecurity);
            _alertMembersWeakSecurity = new Alert(_localizer.Get("Alert_HmdUseWepSecurity", null), _wepSecurityUrl, AlertType.HmdAccessPointUsesWepSecurity);
            
            //mismatched min rates
            _alertMembersUseMismatchMinRates = new Alert(_localizer.Get("Alert_HmdUseMismatchedMinDataRate", null), _mismatchedMinRatesUrl, AlertType.HmdUsesDisparateMinDataRates); ;
            
            //too many virtual networks
            _alertMembersVirtualNetworkCount = new Alert(_localizer.Get("Alert_HmdUsingManyVirtualEssids", null), _tooManyVirtualNetworksUrl, AlertType.HmdsUsingTooManyVirtualEssids);

            //SignalNotOptimal
            _alertSelectedMemberLowSignal = new Alert(_localizer.Get("Alert_HmdHasLowSignal", null), _lowSignalUrl, AlertType.HmdHasLowSignal);
            
            _alertMemberOnNonstandardChannel = new Alert(_localizer.Get("Alert_NonStandardChannels", null), _nonStandardChannelUrl, AlertType.HmdUsingNonStandardChannel);
        }

        /// <summary>
        /// Example: "JP" sets _isKoreaRegion to false, while "KR", "US", a lowercase "jp" or null
        /// all fall to default and set it to true, because the match is exact and case-sensitive.
        /// </summary>
        public void SetRegion(string twoLetterIsoRegionName)
        {
            switch (twoLetterIsoRegionName)
            {
                case "AU":
                case "NZ":
                case "HK":
                case "CA":
                case "MX":
                case "CH":
                case "GB":
                case "JP":
                    _isKoreaRegion = false;
                    break;
                default:
                    _isKoreaRegion = true;
                    break;
            }
        }

        protected override void UpdateAlerts()
        {
            // Each call passes the check method as a delegate rather than its result, pairing it
            // with the matching prebuilt Alert; the eight publishes run in this fixed order every
            // time.
            _eventAggregator.GetEvent<UpdateBannerEvent>().Publish(new UpdateBannerEventArgs(_alertMembersUseMismatchMinRates, DoMembersUseDisparateMinDataRates));
            _eventAggregator.GetEvent<UpdateBannerEvent>().Publish(new UpdateBannerEventArgs(_alertMembersUseMismatchedSecurity, DoMembersUseDisparateSecurity));
            _eventAggregator.GetEvent<UpdateBannerEvent>().Publish(new UpdateBannerEventArgs(_alertMembersSupportLegacyRates,DoMembersSupportLegacyDataRates));
            _eventAggregator.GetEvent<UpdateBannerEvent>().Publish(new UpdateBannerEventArgs(_alertSelectedMemberOnUntrustedNetwork, DoesMemberUseOpenSecurity));
            _eventAggregator.GetEvent<UpdateBannerEvent>().Publish(new UpdateBannerEventArgs(_alertMembersWeakSecurity, DoesMemberUseWepSecurity));
            _eventAggregator.GetEvent<UpdateBannerEvent>().Publish(new UpdateBannerEventArgs(_alertSelectedMemberLowSignal, DoesSelectedMemberHaveLowSignal));
            _eventAggregator.GetEvent<UpdateBannerEvent>().Publish(new UpdateBannerEventArgs(_alertMemberOnNonstandardChannel, IsMemberOnNonstandardChannel));
            _eventAggregator.GetEvent<UpdateBannerEvent>().Publish(new UpdateBannerEventArgs(_alertMembersVirtualNetworkCount, HasTooManyVirtualEssids));
        }

        internal bool HasTooManyVirtualEssids()
        {
            return true;
        }

        public bool DoMembersUseDisparateSecurity()
        {
            return true;
        }

        public bool IsMemberOnNonstandardChannel()
        {
            return true;
        }

        public bool DoMembersUseDisparateMinDataRates()
        {
            return true;          
        }

        public bool DoMembersSupportLegacyDataRates()
        {
            return true;
        }

        public bool DoesMemberUseOpenSecurity()
        {
            return true;
        }

        public bool DoesMemberUseWepSecurity()
        {
            return true;
        }

        public bool DoesSelectedMemberHaveLowSignal()
        {
            return true;
        }
    }
}
