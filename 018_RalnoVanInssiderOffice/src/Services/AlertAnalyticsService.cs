/*
 * Declares a service that holds seven warning IDs and seven matching learn-more button IDs. It
 * also keeps an event aggregator, an analytics logger and fourteen boolean flags, two for each ID
 * pair.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Leanalytics.Interfaces;
using RalnoVan.WiFi;

namespace RalnoVan.Inssider.Office.Services
{
    /// <summary>
    /// The MEF Export attribute lets a composition container supply this class, by its own type,
    /// wherever that type is imported.
    /// </summary>
    [Export]
    public class AlertAnalyticsService
    {
        // Warning IDs
        const string insecureNetworkWarning = "warnings-security-open";
        /// <summary>
        /// Each warning ID shares its suffix with the learn-more button ID in the same position
        /// below, which is how the two lists line up.
        /// </summary>
        const string wepNetworkWarning = "warnings-security-wep";
        const string signalLowNetworkWarning = "warnings-signal-low";
        const string configVsNetworkSecurityWarning = "warnings-configuration-mismatch-security";
        const string configVsNetworkRateWarning = "warnings-configuration-mismatch-minimum-rates";
        const string configVsNetworkLegacyWarning = "warnings-configuration-legacy-data-rate";
        const string configVsNetworkChannelWarning = "warnings-configuration-non-standard-channel";

        // Learn More Button IDs
        const string insecureNetworkLearnMoreButton = "warnings-learn-more-security-open";
        const string wepNetworkLearnMoreButton = "warnings-learn-more-security-wep";
        const string signalLowNetworkLearnMoreButton = "warnings-learn-more-signal-low";
        const string configVsNetworkSecurityLearnMoreButton = "warnings-learn-more-configuration-mismatch-security";
        const string configVsNetworkRateLearnMoreButton = "warnings-learn-more-configuration-mismatch-minimum-rates";
        const string configVsNetworkLegacyLearnMoreButton = "warnings-learn-more-configuration-legacy-data-rate";
        const string configVsNetworkChannelLearnMoreButton = "warnings-learn-more-configuration-non-standard-channel";

        readonly IEventAggregator _eventAggregator;
        readonly ILeanalyticsLogger _logger;

        /// <summary>
        /// These flags start false, the C# default for bool fields. Their names give one
        /// already-logged flag and one learn-more flag for each of the seven pairs.
        /// </summary>
        bool _alreadyOpenLogged;
        bool _alreadyWepLogged;
        bool _alreadySignalLogged;
        bool _alreadyInsecureMismatchLogged;
        bool _alreadyRatesMismatchLogged;
        bool _alreadyLegacyLogged;
        bool _alreadyChannelLogged;
        bool _openLearnMore;
        bool _wepLearnMore;
        bool _signalLearnMore;
        bool _insecureMismatchLearnMore;
        bool _ratesMismatchLearnMore;
        bool _legacyLearnMore;
        bool _channelLearnMore;
    }
}
