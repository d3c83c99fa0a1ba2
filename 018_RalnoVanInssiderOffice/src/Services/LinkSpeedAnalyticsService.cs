/*
 * Declares a MEF-exported service holding three data-rate template names, an event aggregator, an
 * analytics logger, a flag and two nullable rates.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Leanalytics.Interfaces;

namespace RalnoVan.Inssider.Office.Services
{
    [Export]
    public class LinkSpeedAnalyticsService
    {
        // Rate-Tuning Templates
        private const string minLinkRateTemplate = "current-data-rate-min";
        private const string maxLinkRateTemplate = "current-data-rate-max";
        private const string unacceptedLinkRateTemplate = "unaccepted-link-speed-seen";

        private readonly IEventAggregator _eventAggregator;
        private readonly ILeanalyticsLogger _logger;

        bool _rateTuningLogged;
        /// <summary>
        /// Nullable doubles start as null, so null tells "no rate recorded" apart from a rate of
        /// zero.
        /// </summary>
        double? _minRateLogged;
        double? _maxRateLogged;
    }
}
