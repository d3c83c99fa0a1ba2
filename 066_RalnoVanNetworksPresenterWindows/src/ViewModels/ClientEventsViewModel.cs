/*
 * Keeps a list of client Wi-Fi events for the selected network and exposes it through a
 * CollectionViewSource that is filtered by search text. Aggregator events drive the list. Added
 * client events matching the current client go in at the front, and scanning-state, time-frame and
 * capture-range changes rebuild the list through ChangeEventScanState. Only the PingSweep state
 * loads events and sets the client; any other state clears the client, which stops later
 * additions. Selecting an item or running the command publishes a PacketFlowRequestEvent, and
 * every change to the collection is made under one shared lock.
 */
namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    using System;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Windows.Data;
    using RalnoVan.Inssider.Events;
    using RalnoVan.Inssider.Windows.Events;
    using RalnoVan.Infrastructure;
    using RalnoVan.Infrastructure.Events;
    using RalnoVan.NetworksPresenter.Windows.Helpers.Converters;
    using RalnoVan.Tonic.Common.Events;
    using RalnoVan.Tonic.Common.Interfaces;
    using RalnoVan.WiFi.Core.Enums;
    using RalnoVan.WiFi.Core.Events;
    using RalnoVan.WiFi.Core.Interfaces;
    using RalnoVan.WiFi.Core.Models;
    using RalnoVan.WiFiAnalytics.Models;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using TimeFrameUpdatedEvent = RalnoVan.Inssider.Events.TimeFrameUpdatedEvent;
    using WiFiEventType = RalnoVan.WiFi.Core.Enums.WiFiEvents;

    /// <summary>
    /// ItsClientEventsViewModel holds all of the cients that are detected for the selected network.
    /// </summary>
    [Export]
    public class ClientEventsViewModel : IDisposable
    {
        private TimeSpan itsTimeFrame;
        private readonly IEventAggregator itsEventAggregator;
        private readonly ScanningStateModel itsScanningStateModel;
        private readonly IPacketListService itsPacketListService;
        /// <summary>
        /// Backing store for the view source. It is ordered newest-first for live additions and in
        /// the service's order after a rebuild.
        /// </summary>
        private ObservableCollection<ClientWiFiEventMetaData> itsAllConnectedEvents;
        /// <summary>
        /// Client whose events are collected. It is null outside PingSweep, which makes AddPackets
        /// and RefreshPacketsWithCurrentClient do nothing.
        /// </summary>
        private IClientDetails itsClient;
        private readonly ICaptureNavigationWindowService itsCaptureNavigatorWindowService;
        /// <summary>
        /// Stored lowercased so that HandleFilter can match without regard to case; null or empty
        /// shows every item.
        /// </summary>
        private string itsCurrentClientSearchText;
        /// <summary>
        /// Guards every mutation of itsAllConnectedEvents. Monitor locks are reentrant, so the
        /// nested lock in RefreshClientEvents does not deadlock.
        /// </summary>
        private readonly object itsCurrentItemLocker = new object();
        public CollectionViewSource ItsEventsCollectionViewSource { get; private set; }

        /// <summary>
        /// Gets or sets ClientPacketFlowCommand. Command that gets invoked when requesting that a client's packet flow be generated.
        /// </summary>
        public DelegateCommand<ClientWiFiEventMetaData> ItsPacketFlowRequestCommand { get; private set; }

        [ImportingConstructor]
        public ClientEventsViewModel(IEventAggregator eventAggregator, ScanningStateModel scanningStateModel, ICaptureNavigationWindowService captureNavigatorWindowService, IPacketListService packetListService)
        {
            this.itsEventAggregator = eventAggregator;
            this.itsScanningStateModel = scanningStateModel;
            this.itsCaptureNavigatorWindowService = captureNavigatorWindowService;
            this.itsPacketListService = packetListService;

            // Must run before SubscribeToEvents, which attaches handlers to
            // ItsEventsCollectionViewSource and its View; these do not exist until CreateCommands
            // builds them.
            this.CreateCommands();
            this.SubscribeToEvents();
        }

        private void CreateCommands()
        {
            this.ItsPacketFlowRequestCommand = new DelegateCommand<ClientWiFiEventMetaData>(this.RequestPacketFlow);
            this.itsAllConnectedEvents = new ObservableCollection<ClientWiFiEventMetaData>();
            this.ItsEventsCollectionViewSource = new CollectionViewSource
            {
                Source = this.itsAllConnectedEvents
            };
        }

        private void SubscribeToEvents()
        {
            this.itsEventAggregator.GetEvent<WiFiEventAddedEvent>().Subscribe(this.AddPackets);
            this.itsEventAggregator.GetEvent<CaptureSelectorTimeRangeChangedEvent>().Subscribe(this.ChangeTimeRange);
            this.ItsEventsCollectionViewSource.Filter += this.HandleFilter;
            this.ItsEventsCollectionViewSource.View.CurrentChanged += this.HandleCurrentChanged;
            this.itsEventAggregator.GetEvent<TimeFrameUpdatedEvent>().Subscribe(this.UpdateTimeFrame);
            this.itsEventAggregator.GetEvent<PacketListUpdatedEvent>().Subscribe(this.RefreshPacketsWithCurrentClient);
            this.itsEventAggregator.GetEvent<ScanningStateChangedEvent>().Subscribe(this.UpdatePacketsForScanState);
            this.itsEventAggregator.GetEvent<SearchUpdatedEvent>().Subscribe(this.FilterSearchedWiFiEvents);
        }

        private void FilterSearchedWiFiEvents(string text)
        {
            // The search text must not be null here because ToLower is called on it directly.
            // Refresh then re-runs HandleFilter for every item.
            this.itsCurrentClientSearchText = text.ToLower();
            this.ItsEventsCollectionViewSource.View.Refresh();
        }

        private void HandleFilter(object sender, FilterEventArgs args)
        {
            // With no search text, Accepted keeps its default of true, so every item is shown.
            if (string.IsNullOrEmpty(this.itsCurrentClientSearchText)) {
                return;
            }

            // Items of any other type are always hidden while a search is active.
            if (!(args.Item is ClientWiFiEventMetaData itemModel)) {
                args.Accepted = false;
                return;
            }
                
            // The search matches the converter's text description of the event rather than any
            // single property, so both sides are lowercased before the substring test.
            var selectedClientDescription = WiFiEventsToStringConverter.ConvertToString(itemModel.ConnectedModel);
            if (selectedClientDescription != null &&
                selectedClientDescription.ToLower().Contains(this.itsCurrentClientSearchText)) {
                return;
            }

            args.Accepted = false;
        }

        private void HandleCurrentChanged(object sender, EventArgs e)
        {
            // Moving the view's current item has the same effect as running
            // ItsPacketFlowRequestCommand on that item.
            var selectedEvent = this.ItsEventsCollectionViewSource.View.CurrentItem as ClientWiFiEventMetaData;
            if (selectedEvent != null) {
                this.itsEventAggregator.GetEvent<PacketFlowRequestEvent>().Publish(selectedEvent);
            }
        }

        private void ChangeTimeRange(CaptureSelectorTimeRangeChangedEventArgs obj)
        {
            // A change in the capture range only triggers a rebuild, which re-reads the start and
            // end times that ClientOutOfTimeFrame checks.
            this.ChangeEventScanState(this.itsScanningStateModel.ScanningState);
        }

        private void RefreshPacketsWithCurrentClient(EventArgs _)
        {
            if (this.itsClient == null) {
                return;
            }

            lock (this.itsCurrentItemLocker)
            {
                // DeferRefresh holds back view updates until the trim completes, so the view
                // refreshes once instead of once for each removal.
                using (this.ItsEventsCollectionViewSource.DeferRefresh())
                {
                    this.RefreshClientEvents();
                }
            }
        }

        private void UpdateTimeFrame(TimeSpan timeFrame)
        {
            // Stores the span, then rebuilds the list for the current scanning state.
            this.itsTimeFrame = timeFrame;
            this.ChangeEventScanState(this.itsScanningStateModel.ScanningState);
        }

        private void RefreshClientEvents()
        {
            // This condition limits the number of items in the collection to 50, removing the oldest ones.
            // This eliminates issues around things slowing down as the collection grows. 
            if (this.itsAllConnectedEvents.Count > 50) {
                lock (this.itsCurrentItemLocker)
                {
                    // Disconnection events are never trimmed, so the count can stay above 50.
                    // Reverse buffers the filtered items before the loop, so removing from the
                    // collection while looping is allowed. For example, with 53 items where the
                    // last one is a disconnection, the loop walks from the tail, skips that
                    // disconnection and removes the three non-disconnection items just before it.
                    var eventsToRemove = itsAllConnectedEvents.Where(p => p.EventType != WiFiEventType.Disconnection).Reverse();
                    foreach (var currentEvent in eventsToRemove)
                    {
                        if (this.itsAllConnectedEvents.Count > 50) {
                            this.itsAllConnectedEvents.Remove(currentEvent);
                        }
                    }
                }
            }
        }

        private void AddPackets(BaseWiFiEventMetaData packet)
        {
            if (!packet.IsClient)
            {
                return;
            }
            // An event matches when any of its BSSID entries has the same Database as the current
            // client. A live event is not checked against the capture time window.
            if (this.itsClient == null || !packet.BssidDetails.Any(x => this.AreSameClient(x as IClientDetails)))
            {
                return;
            }

            lock (this.itsCurrentItemLocker)
            {
                // Insertion at index 0 keeps the newest live event at the top.
                this.itsAllConnectedEvents.Insert(0, (ClientWiFiEventMetaData)packet);
            }
        }

        private void UpdatePacketsForScanState(ScanningState state)
        {
            this.ChangeEventScanState(state);
        }

        private void RequestPacketFlow(ClientWiFiEventMetaData connection)
        {
            this.itsEventAggregator.GetEvent<PacketFlowRequestEvent>().Publish(connection);
        }

        /// <summary>
        /// Rebuilds the list from the packet list service in PingSweep. Any other state drops the
        /// client but leaves the existing items in place.
        /// </summary>
        private void ChangeEventScanState(ScanningState state)
        {
            switch (state)
            {
                case ScanningState.PingSweep:
                    lock (this.itsCurrentItemLocker)
                    {
                        this.itsAllConnectedEvents.Clear();
                    }
                    // Reads the selected network again on every rebuild, so a change of selection
                    // takes effect at the next rebuild.
                    this.itsClient = this.itsScanningStateModel.ItsSelectedNetwork;

                    List<BaseWiFiEventMetaData> allPackets = this.itsPacketListService.GetNetworkConnectedEvents(this.itsClient);
                    using (this.ItsEventsCollectionViewSource.DeferRefresh())
                    {
                        foreach (var packet in allPackets)
                        {
                            // The lock is taken for each packet rather than for the whole loop, so
                            // a concurrent AddPackets can insert between iterations.
                            lock (this.itsCurrentItemLocker)
                            {
                                if (!packet.IsClient)
                                {
                                    continue;
                                }

                                if (!this.ClientOutOfTimeFrame(packet))
                                {
                                    itsAllConnectedEvents.Add((ClientWiFiEventMetaData)packet);
                                }
                            }
                        }
                    }
                    break;
                default:
                    // Updates are interrupted
                    this.itsClient = null;
                    break;
            }
        }

        private bool ClientOutOfTimeFrame(BaseWiFiEventMetaData packet)
        {
            // An event with no BSSID details is always treated as outside the window.
            if (!packet.BssidDetails.Any()) {
                return true;
            }

            var sinceStart = packet.TimeStamp - this.itsCaptureNavigatorWindowService.GetStartTime();
            // The cast truncates toward zero, which allows just under two seconds of slack. An
            // event 1.5 s before the start gives (int)-1.5 = -1 and is kept, while one 2.3 s
            // before gives -2 and is excluded.
            if ((int)sinceStart.TotalSeconds < -1) {
                return true;
            }

            var sinceEnd = packet.TimeStamp - this.itsCaptureNavigatorWindowService.GetEndTime();
            // The end bound has the same slack: 1.9 s after the end truncates to 1 and is kept,
            // while 2.0 s after gives 2 and is excluded.
            return (int)sinceEnd.TotalSeconds > 1;
        }

        /// <summary>
        /// Stop listening for events. This method is present to remove the I dosposable compiler warning.
        /// </summary>
        public void Dispose()
        {
            // Detaches only the search filter handler from the view source.
            this.ItsEventsCollectionViewSource.Filter -= this.HandleFilter;
        }

        private bool AreSameClient(IClientDetails other)
        {
            // Clients are treated as the same by comparing their Database values, not by
            // reference.
            return other.Database == this.itsClient.Database;
        }
    }
}
