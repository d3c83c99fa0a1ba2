using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Events;

namespace RalnoVan.WiFiAnalytics.Services
{
    /// <summary>
    /// Imported by the ProUIComposers so that composition creates it with them. When a scanner has
    /// been over a channel (the live packet scanner) or its whole set of channels (a capture file, a
    /// snapshot, the WLAN Pi Go scanner), it announces the ESSID collection: first that it is about
    /// to be updated (the analysis runs), then the networks it holds.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class WiFiAnalyticsService
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IWiFiCollections _wiFiCollections;

        [ImportingConstructor]
        public WiFiAnalyticsService(IEventAggregator eventAggregator, IWiFiCollections wiFiCollections)
        {
            _eventAggregator = eventAggregator;
            _wiFiCollections = wiFiCollections;
            _eventAggregator.GetEvent<ChannelScanCompletedEvent>().Subscribe(scan => PublishEssidCollection(), true);
            _eventAggregator.GetEvent<ChannelSetScanCompletedEvent>().Subscribe(scan => PublishEssidCollection(), true);
        }

        private void PublishEssidCollection()
        {
            _eventAggregator.GetEvent<PreEssidCollectionUpdatedEvent>().Publish(EventArgs.Empty);
            _eventAggregator.GetEvent<EssidCollectionUpdatedEvent>().Publish(_wiFiCollections.ItsEssidCollection.Values);
        }
    }
}
