/*
 * Listens on the event aggregator for raw scan batches and for changes to the Wi-Fi data window,
 * and republishes them on two outgoing events: one for the access point store and one for export.
 * Window edits, clears and resizes each become an ApStoreEventArgs holding a network list, a zero
 * span, a clear flag and the current time. Raw batches go to export unchanged, after the first
 * batch with a connected network has set the connected BSSID once and announced it. The four
 * tokens taken while subscribing are what Dispose later uses to unsubscribe.
 */
namespace RalnoVan.Local.Wifi
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using RalnoVan.Model;
    using DataWindowAlteredEventArgs = RalnoVan.Model.Events.DataWindowAlteredEventArgs;
    using RalnoVan.Infrastructure.Events;
    using RalnoVan.Local.Wifi.Event;
    using RalnoVan.Model.Events;
    using RalnoVan.Model.Interface;
    using RalnoVan.UnilyticsLogger.Enumerations;
    using RalnoVan.UnilyticsLogger.Interfaces;
    using RalnoVan.WiFi;
    using RalnoVan.WiFi.App;
    using RalnoVan.WiFi.Enums;
    using RalnoVan.WiFi.Events;
    using RalnoVan.WiFi.Interfaces;
    using RalnoVan.WiFi.Models;
    using RalnoVan.WiFi.Windows.Events;

    [Export(typeof(IWiFiDataDirector))]
    public class ChanalyzerWiFiDataDirector : IWiFiDataDirector, IDisposable
    {
        #region Fields

        private IMacAddress _connectedMac;
        private readonly IEventAggregator _eventAggregator;
        private readonly IUnilyticsLogger _unilyticsLogger;

        private SubscriptionToken _rawNetworkDataAvailableEventToken;
        private SubscriptionToken _wifiDataAlteredEventToken;
        private SubscriptionToken _wifiDataWindowAlteredEventToken;
        private SubscriptionToken _wifiDataWindowClearEventToken;

        #endregion

        /// <summary>
        /// Subscriptions start inside the constructor, so events reach the handlers as soon as the
        /// export is composed.
        /// </summary>
        [ImportingConstructor]
        public ChanalyzerWiFiDataDirector(IEventAggregator eventAggregator, IUnilyticsLogger unilyticsLogger)
        {
            _eventAggregator = eventAggregator;
            SubscribeToLocalEvents();
            _unilyticsLogger = unilyticsLogger;
        }

        /// <summary>
        /// Unsubscribes by the tokens saved in SubscribeToLocalEvents, so none of the four handlers
        /// is called after disposal.
        /// </summary>
        public void Dispose()
        {
            _eventAggregator.GetEvent<RawNetworkDataAvailableEvent>().Unsubscribe(_rawNetworkDataAvailableEventToken);
            _eventAggregator.GetEvent<WifiDataWindowClearEvent>().Unsubscribe(_wifiDataWindowClearEventToken);
            _eventAggregator.GetEvent<WifiDataWindowAlteredEvent>().Unsubscribe(_wifiDataWindowAlteredEventToken);
            _eventAggregator.GetEvent<WifiDataAlteredEvent>().Unsubscribe(_wifiDataAlteredEventToken);
        }

        #region Local Methods

        private void SubscribeToLocalEvents()
        {
            // Each handler runs on the publishing thread, and false lets the aggregator hold only
            // a weak reference to this director.
            _rawNetworkDataAvailableEventToken =
                _eventAggregator.GetEvent<RawNetworkDataAvailableEvent>()
                    .Subscribe(OnRawNetworkDataAvailableEvent, ThreadOption.PublisherThread, false);

            _wifiDataWindowAlteredEventToken =
                _eventAggregator.GetEvent<WifiDataWindowAlteredEvent>()
                    .Subscribe(OnWifiDataWindowAlteredEvent, ThreadOption.PublisherThread, false);

            _wifiDataWindowClearEventToken =
                _eventAggregator.GetEvent<WifiDataWindowClearEvent>()
                    .Subscribe(OnWifiDataWindowClearEvent, ThreadOption.PublisherThread, false);

            _wifiDataAlteredEventToken =
                _eventAggregator.GetEvent<WifiDataAlteredEvent>()
                    .Subscribe(OnWifiDataAlteredEvent, ThreadOption.PublisherThread, false);
        }

        private void OnWifiDataAlteredEvent(DataWindowDataEventArgs<IDataElement> e)
        {
            // Keeps only added elements that are ChanalyzerAccessPoint and takes their raw
            // records; a null AddedData yields an empty list. For example, three added elements of
            // which two are access points give a list of two records.
            IEnumerable<IRawNetworkData> networks = (e.AddedData ?? new List<IDataElement>()).OfType<ChanalyzerAccessPoint>().Select(ap => ap.ItsRawNetworkData);

            // ToList takes a snapshot now, so the store gets a fixed list and the query is not run
            // again later. The window's args carry no span or head here: the store keeps its own
            // cutoff span from the time of arrival, as the pass-through director stamps its batches.
            var eventArgs = new ApStoreEventArgs(networks.ToList(), TimeSpan.Zero, false, DateTime.Now);
            SendDataToApStore(eventArgs);
        }

        private void OnWifiDataWindowClearEvent(DataWindowAlteredEventArgs e)
        {
            // A clear sends an empty network list with the clear flag, so the store empties its
            // data for that window.
            var eventArgs = new ApStoreEventArgs(new List<IRawNetworkData>(), TimeSpan.Zero, true, DateTime.Now);
            SendDataToApStore(eventArgs);
        }

        private void OnWifiDataWindowAlteredEvent(DataWindowAlteredEventArgs e)
        {
            // A window change carries no network data, so an empty list is sent, which only drops
            // the access points past the store's cutoff.
            var eventArgs = new ApStoreEventArgs(new List<IRawNetworkData>(), TimeSpan.Zero, false, DateTime.Now);
            SendDataToApStore(eventArgs);
        }

        /// <summary>
        /// Raw scans bypass the store and are passed on only for export.
        /// </summary>
        private void OnRawNetworkDataAvailableEvent(List<IRawNetworkData> e)
        {
            ExportRawNetworkData(e);
        }

        /// <summary>
        /// Public, so other callers can feed the store through the same event the window handlers
        /// use.
        /// </summary>
        public void SendDataToApStore(ApStoreEventArgs args)
        {
            _eventAggregator.GetEvent<RawNetworkDataForApStoreEvent>().Publish(args);
        }

        public void ExportRawNetworkData(List<IRawNetworkData> args)
        {
            // Checked before publishing, so ConnectedMacAddressChangedEvent goes out before export
            // subscribers receive the batch containing the connected network.
            CheckForConnectedMac(args);
            _eventAggregator.GetEvent<RawNetworkDataForExportEvent>().Publish(args);
        }

        private void CheckForConnectedMac(IEnumerable<IRawNetworkData> networks)
        {
            // The first connected BSSID found is kept for the life of the director; once set,
            // later batches are not inspected.
            if (_connectedMac != null) return;

            foreach (var net in networks)
            {
                if (net.ItsConnectedFlag)
                {
                    _connectedMac = net.ItsBssid;

                    _unilyticsLogger.LogAsync(UnilyticsEvent.CONNECTED.ToString());
                    _eventAggregator.GetEvent<ConnectedMacAddressChangedEvent>().Publish(_connectedMac);
                    // Stops at the first flagged entry, so a batch with several connected networks
                    // records only the earliest in list order.
                    return;
                }
            }
        }

        #endregion
    }
}
