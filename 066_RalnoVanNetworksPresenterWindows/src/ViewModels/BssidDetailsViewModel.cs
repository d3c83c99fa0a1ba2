/*
 * Shows one selected BSSID: its metadata, capability flags, clients, sibling BSSIDs of the same
 * radio group, and a per-frame-type airtime chart. Data arrives through event-aggregator
 * subscriptions. Every scanning-state change calls ResetDetails. A change to ScanBssid then loads
 * the BSSID marked in ScanningStateModel, fills the client and radio collections, builds the chart
 * in ClientSummary, and subscribes to scan-cycle, timer and time-range events that keep refreshing
 * them until the next state change. The radio and client collections each have their own lock
 * object, and the frame stats collection is rebuilt with notifications suppressed. Commands edit
 * the model and alias text, publish navigation requests to other BSSIDs or clients, and build
 * tab-separated clipboard text.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.NetworksPresenter.Windows.Services;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using RalnoVan.Local.WiSpy.Services;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// Exported to MEF without a contract name, so importers resolve it by its concrete type; MEF
    /// builds it through the constructor marked with ImportingConstructor.
    /// </summary>
    [Export]
    public class BssidDetailsViewModel : NotificationObject,
        IDisposable
    {
        /// <summary>
        /// Frame-type values passed to the two synthetic "Other" rows built in
        /// ChartChannelAirtimeUtilization. The first row totals the sibling BSSIDs of the radio
        /// group; the second is what remains of the whole channel.
        /// </summary>
        const uint OtherBssidsFrameType = 65292;
        const uint ChannelFrameType = 65293;

        readonly ILaunchEyePaService itsLaunchEyePaService;
        readonly ScanningStateModel itsScanningStateModel;
        readonly IEventAggregator itsEventAggregator;
        readonly IAdministratorService itsAdministratorService;
        readonly IWiFiCollectionsService itsWiFiCollectionsService;

        /// <summary>
        /// Seeded once from the threshold service in the constructor and replaced whenever
        /// PrimarySignalThresholdChangedEvent arrives; it is only stored and raised for binding.
        /// </summary>
        int itsSignalThreshold;
        /// <summary>
        /// Other BSSIDs of the shown BSSID's parent radio group, never including the shown BSSID
        /// itself; guarded by itsRadioCollectionLock.
        /// </summary>
        ObservableCollection<IBssidDetails> itsRadioCollection;
        /// <summary>
        /// Clients of the shown BSSID kept in step by ItsClientsTableFlag; guarded by
        /// itsClientsCollectionLock.
        /// </summary>
        ObservableCollection<IClientDetails> itsClientsCollection;
        bool itsShowRadioTableFlag;
        string itsTitle;
        string itsParentSsid = string.Empty;
        IBssidDetails itsBssidDetails;
        IApRadioDetails itsRadioGroup;
        ChannelDetails itsChannelDetails;
        SubscriptionToken itsWhiteListUpdatedToked;
        /// <summary>
        /// Tokens for the three subscriptions made only while a BSSID is shown; ResetDetails uses
        /// them to unsubscribe before the next state is loaded, so handlers are not registered
        /// twice.
        /// </summary>
        SubscriptionToken itsCentralTimerElapsedToken;
        SubscriptionToken itsTimerUpdatedToken;
        SubscriptionToken itsScanCycleCompletedToken;
            
        /// <summary>
        /// Separate locks for the radio and client collections, because timer and scan handlers
        /// touch the collections while clipboard getters enumerate them.
        /// </summary>
        readonly object itsRadioCollectionLock;
        readonly object itsClientsCollectionLock;

        bool itsShowChannelColumnFlag;
        bool itsHasAirTimeFlag;
        bool itsShowClientsTableFlag;
        bool itsHasSweepDeviceFlag;
        string itsEditableModel;
        bool itsConnectedFlag;
        bool itsEditModelFlag;
        bool itsEditAliasFlag;
        string itsEditableAlias;
        bool itsBssTransitionCapability;
        bool itsNeighborReportCapability;
        bool itsFastRoamingCapability;
        bool itsProtectedManagementFramesCapability;
        bool itsInAdminModeFlag;
        bool itsChannelAirtimeButtonCheckedFlag;

        /// <summary>
        /// Chart rows, cleared and rebuilt as a whole by ClientSummary; its suppression flag stops
        /// per-item notifications during the rebuild.
        /// </summary>
        NotificationSupressedObservableCollection<FrameTypeStatsViewModel> itsFrameTypeStats;
        object itsFrameStatsViewSourceLock;
        /// <summary>
        /// Colors cached per AP name, so a name keeps the same color across chart refreshes until
        /// ResetDetails clears the cache.
        /// </summary>
        Dictionary<string, System.Windows.Media.Color> itsAPColors;
        readonly TimeSpan itsThroughputTime = TimeSpan.FromSeconds(1);
        DateTime itsLastTimestamp;
        /// <summary>
        /// Lower-cased search text used by the client filter; null or empty means every client is
        /// shown.
        /// </summary>
        string itsClientSearchString;
        bool itsIsFilteringClientsFlag;
        bool itsIsFilteringBssidsFlag;
        readonly ActiveSweepDeviceStateSynchronizer itsActiveSweepDeviceStateSynchronizer;
        CollectionViewSource itsFrameStatsViewSource;
        DelegateCommand itsRestartAsAdminCommand;
        DelegateCommand itsLaunchEyePaCommand;
        DelegateCommand itsEditModelCommand;
        DelegateCommand itsUpdateModelCommand;
        DelegateCommand itsRestoreModelCommand;
        DelegateCommand itsEditAliasCommand;
        DelegateCommand itsUpdateAliasCommand;
        DelegateCommand itsRestoreAliasCommand;
        DelegateCommand<IBssidDetails> itsLinkToBssidCommand;
        DelegateCommand<IClientDetails> itsLinkToClientCommand;
        DelegateCommand<MouseButtonEventArgs> itsMouseLeftClickCommand;
        DelegateCommand<string> itsLinkCommand;
        DelegateCommand itsChannelAirtimeButtonCommand;

        /// <summary>
        /// Stores the services, reads the current signal threshold once, then builds commands and
        /// collections before it subscribes to events.
        /// </summary>
        [ImportingConstructor]
        public BssidDetailsViewModel(IEventAggregator eventAggregator,
            IThresholdDataService thresholdDataService,
            IWiFiCollectionsService wiFiCollections,
            ScanningStateModel scanningStateModel,
            IAdministratorService administratorService,
            ActiveSweepDeviceStateSynchronizer activeSweepDeviceStateSynchronizer,
            ILaunchEyePaService launchEyePaService)
        {
            itsEventAggregator = eventAggregator;
            itsLaunchEyePaService = launchEyePaService;
            itsWiFiCollectionsService = wiFiCollections;
            // Assigned through the property so bindings get a change notification for the initial
            // threshold.
            ItsSignalThreshold = thresholdDataService.Threshold();
            itsScanningStateModel = scanningStateModel;
            itsAdministratorService = administratorService;
            itsActiveSweepDeviceStateSynchronizer = activeSweepDeviceStateSynchronizer;
            itsRadioCollectionLock = new object();
            itsClientsCollectionLock = new object();
            itsAPColors = new Dictionary<string, System.Windows.Media.Color>();
            // InitCommands has to run before SubscribeToEvents, because it creates
            // ItsClientsCollectionViewSource and SubscribeToEvents attaches the filter to it; the
            // reverse order would throw a NullReferenceException.
            InitCommands();
            SubscribeToEvents();
        }

        /// <summary>
        /// Detaches the client view filter and the sweep-device PropertyChanged handler that
        /// SubscribeToEvents attached.
        /// </summary>
        public void Dispose()
        {
            ItsClientsCollectionViewSource.Filter -= ItsClientsCollectionViewSourceOnFilter;
            itsActiveSweepDeviceStateSynchronizer.PropertyChanged -= ItsActiveSweepDeviceStateSynchronizerOnPropertyChanged;
        }

        void InitCommands()
        {
            ItsLaunchEyePaCommand = new DelegateCommand(LaunchEyePa);
            ItsEditModelCommand = new DelegateCommand(EditModel);
            ItsUpdateModelCommand = new DelegateCommand(UpdateModel);
            ItsRestoreModelCommand = new DelegateCommand(RestoreModel);
            ItsEditAliasCommand = new DelegateCommand(EditAlias);
            ItsUpdateAliasCommand = new DelegateCommand(UpdateAlias);
            ItsRestoreAliasCommand = new DelegateCommand(RestoreAlias);
            ItsLinkToBssidCommand = new DelegateCommand<IBssidDetails>(ItsLinkToBssidCommandHandler);
            ItsLinkToClientCommand = new DelegateCommand<IClientDetails>(LinkToClientCommand);
            ItsMouseLeftClickCommand = new DelegateCommand<MouseButtonEventArgs>(MouseLeftClickEventHandler);
            ItsRestartAsAdminCommand = new DelegateCommand(RestartAsAdmin);
            ItsLinkCommand = new DelegateCommand<string>(LinkToUri);
            ItsChannelAirtimeButtonCommand = new DelegateCommand(ChannelAirtimeButtonCommandHandler);
            // Administrator status is read once here and is not refreshed later.
            ItsInAdminModeFlag = itsAdministratorService.IsAdministrator();
            itsRadioCollection = new ObservableCollection<IBssidDetails>();
            // Live sorting asks the WPF view to keep its sort order current as item properties
            // change, without rebuilding the source collection.
            ItsRadioBssidCollectionViewSource = new CollectionViewSource { Source = itsRadioCollection, IsLiveSortingRequested = true };
            itsClientsCollection = new ObservableCollection<IClientDetails>();
            ItsClientsCollectionViewSource = new CollectionViewSource { Source = itsClientsCollection, IsLiveSortingRequested = true };
            itsFrameStatsViewSourceLock = new object();
            ItsFrameTypeStats = new NotificationSupressedObservableCollection<FrameTypeStatsViewModel>();
            // The stats view has no live sorting; ClientSummary defers its refresh until the whole
            // rebuild is done.
            ItsFrameStatsViewSource = new CollectionViewSource { Source = itsFrameTypeStats };
            // Channel airtime rows are included in the chart by default.
            ItsChannelAirtimeButtonCheckedFlag = true;
        }

        void SubscribeToEvents()
        {
            // These five subscriptions last for the object's lifetime. The subscriptions tied to a
            // shown BSSID are made in ItsScanningStateChangedEventHandler instead.
            itsEventAggregator.GetEvent<SearchUpdatedEvent>()
                .Subscribe(ItsSearchUpdatedEventHandler);
            itsEventAggregator.GetEvent<ScanningStateChangedEvent>()
                .Subscribe(ItsScanningStateChangedEventHandler, false, null);
            itsEventAggregator.GetEvent<ClearViewsRequestEvent>()
                .Subscribe(ItsClearViewsRequestEventHandler, false, null);
            itsEventAggregator.GetEvent<PrimarySignalThresholdChangedEvent>()
                .Subscribe(ItsPrimarySignalThresholdChangedHandler);
            itsEventAggregator.GetEvent<WiFiCollectionsUpdatedEvent>()
                .Subscribe(WiFiCollectionsUpdatedEventHandler);
            ItsClientsCollectionViewSource.Filter += ItsClientsCollectionViewSourceOnFilter;
            itsActiveSweepDeviceStateSynchronizer.PropertyChanged += ItsActiveSweepDeviceStateSynchronizerOnPropertyChanged;
        }

        /// <summary>
        /// Reacts only when the marked ESSID has dropped out of ItsAllEssids, or when the marked
        /// BSSID has dropped out of ItsAllBssids. A null ESSID counts as not removed, and a null
        /// BSSID counts as present. For example, if the ESSID is still present but the BSSID's MAC
        /// key is gone, control falls through to the scanning-state check.
        /// </summary>
        void WiFiCollectionsUpdatedEventHandler(EventArgs e)
        {
            var essid = itsScanningStateModel.GetItsMarkedEssidDetails();
            var markedBssid = itsScanningStateModel.GetItsMarkedBssidDetails();

            var essidRemoved = essid != null
                               && !itsWiFiCollectionsService.ItsAllEssids.ContainsKey(essid.ItsEssid);

            if (!essidRemoved)
            {
                if (markedBssid == null
                    || itsWiFiCollectionsService.ItsAllBssids.ContainsKey(markedBssid.ItsMacAddress.ItsValue))
                {
                    return;
                }
            }

            // In the ApsAndClients state no request is published, so the current view stays even
            // though its item is gone.
            if (itsScanningStateModel.GetItsScanningState() != ScanningState.ApsAndClients)
            {
                itsEventAggregator.GetEvent<RequestDefaultAppViewEvent>()
                    .Publish(new RequestDefaultAppViewEventArgs
                    {
                        CaptureType = RalnoVan.Tonic.Common.Enums.TonicCaptureType.LiveCapture,
                    });
            }
        }

        /// <summary>
        /// Mirrors the synchronizer's sweep-device state on any property change it reports,
        /// whatever the property name.
        /// </summary>
        void ItsActiveSweepDeviceStateSynchronizerOnPropertyChanged(object o, PropertyChangedEventArgs args)
        {
            ItsHasSweepDeviceFlag = itsActiveSweepDeviceStateSynchronizer.HasActiveSweepDevice;
        }

        /// <summary>
        /// With no search text, e.Accepted keeps its default and every client is accepted.
        /// Otherwise a client is rejected if it is null, unnamed, or its lower-cased name does not
        /// start with the search text. For example, "ab" accepts "AbNode" but rejects "xab".
        /// </summary>
        void ItsClientsCollectionViewSourceOnFilter(object sender, FilterEventArgs e)
        {
            if (String.IsNullOrEmpty(itsClientSearchString))
            {
                return;
            }

            var client = e.Item as IClientDetails;
            if (client == null
                || String.IsNullOrEmpty(client.Name())
                || !client.Name().ToLower().StartsWith(itsClientSearchString))
            {
                e.Accepted = false;
            }
        }

        void ItsSearchUpdatedEventHandler(string search)
        {
            // The search text is lower-cased once here, so the filter can compare it directly with
            // lower-cased names. Refresh then runs the filter again over every client.
            itsClientSearchString = search.ToLower();
            ItsClientsCollectionViewSource.View.Refresh();
        }

        void RestartAsAdmin()
        {
            itsAdministratorService.RestartAsAdmin();
        }

        /// <summary>
        /// EditModel, UpdateModel and RestoreModel form one edit cycle on a buffer: copy the
        /// current model in, write it back and publish, or discard it by reloading. All three need
        /// a shown BSSID.
        /// </summary>
        void EditModel()
        {
            ItsEditableModel = itsBssidDetails.Model();
            ItsEditModelFlag = true;
        }

        void UpdateModel()
        {
            ItsEditModelFlag = false;
            itsBssidDetails.Model(ItsEditableModel);
            // Publishing the changed BSSID lets other listeners pick up the new metadata.
            itsEventAggregator.GetEvent<AccessPointMetaDataChangedEvent>().Publish(itsBssidDetails);
        }

        void RestoreModel()
        {
            ItsEditModelFlag = false;
            ItsEditableModel = itsBssidDetails.Model();
        }

        void EditAlias()
        {
            ItsEditableAlias = itsBssidDetails.Nickname();
            ItsEditAliasFlag = true;
        }

        /// <summary>
        /// Writes the alias, then copies Nickname() rather than the raw text to the parent radio
        /// group, so the group gets whatever name the BSSID reports after the set.
        /// </summary>
        void UpdateAlias()
        {
            ItsEditAliasFlag = false;
            itsBssidDetails.SetItsUserDefinedName(ItsEditableAlias);

            if (itsBssidDetails.ItsParentRadioGroup != null)
            {
                itsBssidDetails.ItsParentRadioGroup.SetItsUserDefinedName(itsBssidDetails.Nickname());
            }

            itsEventAggregator.GetEvent<AccessPointMetaDataChangedEvent>().Publish(itsBssidDetails);
        }

        void RestoreAlias()
        {
            ItsEditAliasFlag = false;
            ItsEditableAlias = itsBssidDetails.Nickname();
        }

        /// <summary>
        /// Null or empty URIs are ignored.
        /// </summary>
        void LinkToUri(string uri)
        {
            if (!String.IsNullOrEmpty(uri))
            {
                uri.NavigateToUri("RadioDetails");
            }
        }

        /// <summary>
        /// Every state change clears the current details first. Only ScanBssid loads a new BSSID;
        /// any other state leaves the view empty and unsubscribed.
        /// </summary>
        void ItsScanningStateChangedEventHandler(ScanningState state)
        {
            ResetDetails();

            if (state != ScanningState.ScanBssid)
            {
                return;
            }

            var markedBssid = itsScanningStateModel.GetItsMarkedBssidDetails();
            ItsBssidDetails = markedBssid;

            ChannelDetails markedChannel;
            // On selection the channel is looked up by center frequency. If no match is found,
            // ItsChannelDetails stays null from ResetDetails.
            itsWiFiCollectionsService.ItsFrequencyToChannelLut
                .ItsTryGetChannel(markedBssid.AsItsIChannelInfo().ItsCenterFrequencyKHz,
                    out markedChannel);

            if (markedChannel != null)
            {
                ItsChannelDetails = markedChannel;
            }

            ItsRadioGroup = markedBssid != null ? markedBssid.ItsParentRadioGroup : null;
            ItsHasAirTimeFlag = itsScanningStateModel.ItsHasAirTimeFlag;

            var details = ItsBssidDetails;

            // The channel column is shown only when the channel width is above Invalid. A null
            // channel info gives a null comparison, which is false.
            ItsShowChannelColumnFlag = details != null &&
                                       details.AsItsIChannelInfo()?.ItsCenterWidthChannelWidth > ChannelWidth.Invalid;

            // Order matters: ItsClientsTableFlag fills itsClientsCollection before ClientSummary
            // reads it, so swapping them would chart only the AP's own traffic on first load.
            UpdateCapabilities();
            ItsClientsTableFlag();
            ClientSummary();

            // Subscribed after the first fill. The tokens are stored so ResetDetails can remove
            // these handlers on the next state change.
            itsScanCycleCompletedToken = itsEventAggregator.GetEvent<ScanCycleCompletedEvent>()
                .Subscribe(ItsScanCycleCompletedEventHandler, true, null);
            itsCentralTimerElapsedToken = itsEventAggregator.GetEvent<CentralTimerElapsedEvent>()
                .Subscribe(ItsCentralTimerElapsedEventHandler, true, null);
            itsTimerUpdatedToken = itsEventAggregator.GetEvent<CaptureSelectorTimeRangeChangedEvent>()
                .Subscribe(ItsTimerUpdatedEventHandler, true, null);
        }

        /// <summary>
        /// Copies the four roaming and protection capability flags from the shown BSSID; it does
        /// nothing when no BSSID is shown.
        /// </summary>
        void UpdateCapabilities()
        {
            if (itsBssidDetails == null)
            {
                return;
            }

            ItsBssTransitionCapability = itsBssidDetails.SupportsBssTransition();
            ItsNeighborReportCapability = itsBssidDetails.SupportsNeighborReport();
            ItsFastRoamingCapability = itsBssidDetails.SupportsFastRoaming();
            ItsProtectedManagementFramesCapability = itsBssidDetails.SupportsProtectedManagementFrames();
        }

        /// <summary>
        /// Clears only the sibling radio list; clients and chart rows stay until the next reset or
        /// refresh.
        /// </summary>
        void ItsClearViewsRequestEventHandler(EventArgs e)
        {
            lock (itsRadioCollectionLock)
            {
                itsRadioCollection.Clear();
            }
        }

        /// <summary>
        /// Drops the per-BSSID subscriptions, empties all three collections under their locks where
        /// they have one, and clears the shown BSSID, channel, airtime flag and color cache.
        /// </summary>
        void ResetDetails()
        {
            if (itsScanCycleCompletedToken != null)
            {
                itsEventAggregator.GetEvent<ScanCycleCompletedEvent>().Unsubscribe(itsScanCycleCompletedToken);
            }

            if (itsCentralTimerElapsedToken != null)
            {
                itsEventAggregator.GetEvent<CentralTimerElapsedEvent>().Unsubscribe(itsCentralTimerElapsedToken);
            }

            if (itsTimerUpdatedToken != null)
            {
                itsEventAggregator.GetEvent<CaptureSelectorTimeRangeChangedEvent>().Unsubscribe(itsTimerUpdatedToken);
            }

            lock (itsRadioCollectionLock)
            {
                itsRadioCollection.Clear();
            }

            lock (itsClientsCollectionLock)
            {
                itsClientsCollection.Clear();
            }

            ItsFrameTypeStats.Clear();

            ItsBssidDetails = null;
            ItsHasAirTimeFlag = false;
            ItsChannelDetails = null;
            // Clearing the cache means the next BSSID's chart gets fresh color assignments.
            itsAPColors.Clear();
        }

        /// <summary>
        /// Refreshes the chart only on even ticks, and only while a BSSID is shown and scanning is
        /// active. For example, ticks 4 and 6 refresh and tick 5 is skipped, which halves the rate.
        /// </summary>
        void ItsCentralTimerElapsedEventHandler(long tick)
        {
            if (ItsBssidDetails == null)
            {
                return;
            }

            if (tick % 2 != 0)
            {
                return;
            }

            if (!itsScanningStateModel.IsScanning)
            {
                return;
            }

            ClientSummary();
        }

        /// <summary>
        /// A changed capture time range refreshes both tables and the chart, whether or not
        /// scanning is active.
        /// </summary>
        void ItsTimerUpdatedEventHandler(CaptureSelectorTimeRangeChangedEventArgs eventArgs)
        {
            ItsClientsTableFlag();
            ClientSummary();
        }

        /// <summary>
        /// After each scan cycle the channel is looked up by channel number, not frequency.
        /// ItsChannelDetails is replaced only when a match is found, and the tables are then
        /// resynced; the chart itself waits for the timer.
        /// </summary>
        void ItsScanCycleCompletedEventHandler(ScanCycleCompletedEventArgs itsEventArgs)
        {
            if (itsBssidDetails == null)
            {
                return;
            }

            var channelNumber = itsBssidDetails.AsItsIChannelInfo().ItsChannelNumber;
            if (itsEventArgs.ItsChannelLut.ItsTryGetChannel((int)channelNumber, out var channel))
            {
                ItsChannelDetails = channel;
                ItsClientsTableFlag();
            }
        }

        /// <summary>
        /// Syncs the client and sibling tables with the shown BSSID. Clients are added if missing;
        /// then any client with no packets, no longer under this BSSID, or absent from
        /// ItsAllClients is removed. A client with zero packets is therefore added and removed
        /// again in the same call.
        /// </summary>
        void ItsClientsTableFlag()
        {
            if (itsBssidDetails == null)
            {
                return;
            }

            ItsShowClientsTableFlag = itsBssidDetails.ItsClientDetails().Count > 0;
            ItsConnectedFlag = itsBssidDetails.IsConnected;

            var clients = itsBssidDetails.ItsClientDetails().Values.ToList();

            foreach (var client in clients)
            {
                lock (itsClientsCollectionLock)
                {
                    if (!itsClientsCollection.Contains(client))
                    {
                        itsClientsCollection.Add(client);
                    }
                }
            }

            var extraClients = new List<IClientDetails>();

            // Removals are collected first and applied afterwards, because removing inside this
            // foreach would modify the collection during enumeration.
            foreach (var client in itsClientsCollection)
            {
                if (client.ItsPacketCount > 0)
                {
                    if (clients.Contains(client) &&
                        itsWiFiCollectionsService.ItsAllClients.ContainsKey(client.ItsMacAddress.ItsValue))
                    {
                        continue;
                    }
                }

                extraClients.Add(client);
            }

            foreach (var client in extraClients)
            {
                lock (itsClientsCollectionLock)
                {
                    itsClientsCollection.Remove(client);
                }
            }

            // Without a parent radio group, the radio table flag and collection are left
            // unchanged.
            if (itsBssidDetails.ItsParentRadioGroup == null)
            {
                return;
            }

            var bssids = itsBssidDetails.ItsParentRadioGroup.ItsBssids.Values.ToList();

            // The table is shown only when the group has at least two BSSIDs, that is, at least
            // one sibling besides the shown one.
            ItsShowRadioTableFlag = bssids.Count > 1;

            if (bssids.Count > 1)
            {
                lock (itsRadioCollectionLock)
                {
                    foreach (var bssid in bssids)
                    {
                        // The shown BSSID is skipped by reference. Siblings are only ever added
                        // here; they are removed only by a clear or reset.
                        if (bssid != itsBssidDetails && !itsRadioCollection.Contains(bssid))
                        {
                            itsRadioCollection.Add(bssid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the chart so the current value of ItsChannelAirtimeButtonCheckedFlag decides
        /// whether the channel rows appear.
        /// </summary>
        void ChannelAirtimeButtonCommandHandler()
        {
            ClientSummary();
        }

        void ItsPrimarySignalThresholdChangedHandler(int threshold)
        {
            ItsSignalThreshold = threshold;
        }

        /// <summary>
        /// Rebuilds every chart row: one row per frame type for each client plus the AP's own
        /// traffic, optionally folding the least active clients together, then optionally adding
        /// the channel rows. Suppressing notifications and deferring the view refresh turns the
        /// many adds into a single refresh.
        /// </summary>
        void ClientSummary()
        {
            if (ItsBssidDetails == null)
            {
                return;
            }

            ItsFrameTypeStats.ItsSupressNotificationFlag = true;
            using (ItsFrameStatsViewSource.DeferRefresh())
            {
                ItsFrameTypeStats.Clear();

                var clients = itsClientsCollection.ToList();
                // The AP's own traffic is charted as one more pseudo-client next to its real
                // clients.
                clients.Add(ItsBssidDetails.ItsApClientDetails());

                // With 15 or more entries, the clients sorted by utilization are folded while the
                // running sum is below 0.10, and the sum already includes the next client. For
                // utilizations 0.02, 0.03, 0.04, 0.05, the sums are 0.02, 0.05 and 0.09, so the
                // first three are folded; at 0.14 the loop stops and 0.05 stays separate.
                if (clients.Count >= 15)
                {
                    // the least active clients are aggregated until they reach 10% of the airtime
                    clients = clients.OrderBy(x => x.ItsAirTimeUtilization()).ToList();
                    var percent = clients.First().ItsAirTimeUtilization();

                    while (percent < .10)
                    {
                        AddClientToItsFrameTypeStats(clients.First(), true);
                        clients.RemoveAt(0);
                        // Stops before First() would throw on an empty list when every client
                        // together stays under the 10% mark.
                        if (clients.Count == 0)
                        {
                            break;
                        }

                        percent += clients.First().ItsAirTimeUtilization();
                    }
                }

                foreach (var client in clients)
                {
                    AddClientToItsFrameTypeStats(client);
                }

                // Channel rows are added inside the deferred block, so they arrive in the same
                // single refresh as the client rows.
                if (ItsChannelAirtimeButtonCheckedFlag)
                {
                    ChartChannelAirtimeUtilization();
                }
            }

            ItsFrameTypeStats.ItsSupressNotificationFlag = false;
        }

        /// <summary>
        /// Adds one row per frame type of the client, with airtime scaled down by 1000, the same
        /// scaling ChartChannelAirtimeUtilization applies. When aggregate is set, each row is
        /// labelled "Aggregated Client" instead of the client's name.
        /// </summary>
        void AddClientToItsFrameTypeStats(IClientDetails client, bool aggregate = false)
        {
            try
            {
                foreach (var frameType in client.ItsFrameTypeData().ItsFrameTypes.Values)
                {
                    var stat = new FrameTypeStatsViewModel(frameType.ItsFrameType)
                    {
                        ItsPacketCount = frameType.ItsPacketCount,
                        ItsAirTime = frameType.ItsAirTime / 1000d,
                        ItsClientDetails = client
                    }; 
                    
                    stat.ItsClientName = aggregate ? "Aggregated Client" : client?.Name();

                    // If an InvalidOperationException stops the loop, rows already added for this
                    // client stay in the stats.
                    ItsFrameTypeStats.Add(stat);
                }

            }
            catch (InvalidOperationException)
            {
                // collection changed while being added to
            }
        }

        /// <summary>
        /// Adds up to two "Other" rows. The first totals the packets and airtime of all sibling
        /// BSSIDs, their clients and their AP traffic. The second is the channel total minus those
        /// siblings and minus every row already charted for the shown BSSID.
        /// </summary>
        void ChartChannelAirtimeUtilization() 
        {
            // Sums run over every row currently in the stats, that is, the shown BSSID's clients
            // and AP traffic added earlier in ClientSummary.
            double usedAirTime = ItsFrameTypeStats != null
                ? ItsFrameTypeStats.Sum(frameStat => frameStat.ItsAirTime)
                : 0;
            double usedPacketCount = ItsFrameTypeStats != null
                ? ItsFrameTypeStats.Sum(frameStat => frameStat.ItsPacketCount)
                : 0;

            double packetCount = 0;
            double totalAirTime = 0;

            if (itsRadioCollection.Count > 0)
            {
                lock (itsRadioCollectionLock)
                {
                    double airTime = 0;

                    foreach (var bssid in itsRadioCollection)
                    {
                        foreach (var client in bssid.ItsClientDetails().Values)
                        {
                            foreach (var frameType in client.ItsFrameTypeData().ItsFrameTypes.Values)
                            {
                                packetCount += frameType.ItsPacketCount;
                                airTime += frameType.ItsAirTime;
                            }
                        }

                        foreach (var frameType in bssid.ItsApClientDetails().ItsFrameTypeData().ItsFrameTypes.Values)
                        {
                            packetCount += frameType.ItsPacketCount;
                            airTime += frameType.ItsAirTime;
                        }
                    }

                    totalAirTime = airTime / 1000d;

                    var otherBssidsStatsViewModel = new FrameTypeStatsViewModel(OtherBssidsFrameType)
                    {
                        ItsPacketCount = packetCount,
                        ItsAirTime = totalAirTime,
                        ItsClientName = "Other",
                        ItsAPCount = itsRadioCollection.Count
                    };

                    ItsFrameTypeStats.Add(otherBssidsStatsViewModel);
                }
            }

            // If the channel reports 1000 frames, the siblings 300 and the charted rows 500, the
            // remainder row gets 200. A null ItsChannelDetails makes the whole nullable expression
            // null, which becomes 0.
            var otherPacketCount = (ItsChannelDetails?.ItsTotalFramesOnChannel() - packetCount - usedPacketCount).GetValueOrDefault();
            // A missing utilization counts as 0 before the sums are subtracted, so the result is
            // not limited to positive values.
            var otherAirTime = ItsChannelDetails != null
                ? ItsChannelDetails.ItsChannelUtilization.GetValueOrDefault() - totalAirTime - usedAirTime
                : 0;
            // Counts the other APs on the channel: BSSIDs with the same channel number, minus the
            // siblings, minus the shown BSSID. For example, 7 on the channel with 2 siblings gives
            // 4.
            var apCount = itsWiFiCollectionsService.ItsAllBssids.Values.Where(IsOnSameChannel).Count()
                          - itsRadioCollection.Count - 1;

            var frameTypeStatsViewModel = new FrameTypeStatsViewModel(ChannelFrameType)
            {
                ItsPacketCount = otherPacketCount,
                ItsAirTime = otherAirTime,
                ItsClientName = "Other",
                ItsAPCount = apCount
            };

            // Puts the channel number on its own line before the frame-type text that the
            // constructor set for this row.
            frameTypeStatsViewModel.ItsFrameTypeString = "Ch. " + itsBssidDetails.AsItsIChannelInfo().ItsChannelNumber + "\r\n" +
                                                         frameTypeStatsViewModel.ItsFrameTypeString;

            ItsFrameTypeStats.Add(frameTypeStatsViewModel);
        }

        /// <summary>
        /// Navigation only publishes a request through the event aggregator; this method does not
        /// change the shown BSSID itself.
        /// </summary>
        public void ItsLinkToBssidCommandHandler(IBssidDetails bssid)
        {
            itsEventAggregator.GetEvent<StateChangeRequestScanBssidEvent>().Publish(bssid);
        }

        void LinkToClientCommand(IClientDetails client)
        {
            itsEventAggregator.GetEvent<StateChangeRequestScanClientEvent>().Publish(client);
        }

        /// <summary>
        /// Passes the shown BSSID's channel number to the launch service, so a BSSID must be shown.
        /// </summary>
        void LaunchEyePa()
        {
            itsLaunchEyePaService.LaunchEyePa(ItsBssidDetails.AsItsIChannelInfo().ItsChannelNumber);
        }

        /// <summary>
        /// Walks up the logical tree from the clicked element to the nearest DataGridRow. GetParent
        /// returning null at the root ends the loop. A row bound to a BSSID is checked before a row
        /// bound to a client.
        /// </summary>
        void MouseLeftClickEventHandler(MouseButtonEventArgs mouseButtonEventArgs)
        {
            var originalSender = mouseButtonEventArgs.OriginalSource as DependencyObject;
            while (!(originalSender is DataGridRow) && originalSender != null)
            {
                originalSender = LogicalTreeHelper.GetParent(originalSender);
            }

            var row = originalSender as DataGridRow;

            if (row == null)
            {
                return;
            }

            if (row.DataContext is IBssidDetails clickedBssid)
            {
                ItsLinkToBssidCommandHandler(clickedBssid);
                return;
            }

            if (row.DataContext is IClientDetails clickedClient)
            {
                LinkToClientCommand(clickedClient);
            }
        }

        /// <summary>
        /// A header line plus one tab-separated line per client, built under the client lock.
        /// Utilization is formatted as a percentage with two decimals, so 0.1234 shows as 12.34
        /// with a percent sign; the retry rate keeps two decimals.
        /// </summary>
        string GetContentsForClientClipboard()
        {
            var builder = new StringBuilder();

            builder.AppendLine("CLIENT\tPACKETS\tUTILIZATION\tDATA RATE\tMCS\tSPATIAL STREAMS\tCHANNEL WIDTH\tRETRY RATE\tSIGNAL");

            lock (itsClientsCollectionLock)
            {
                foreach (var client in itsClientsCollection)
                {
                    builder.AppendLine($"{client.Name()}\t{client.ItsPacketCount}\t{client.ItsAirTimeUtilization():p2}" +
                        $"\t{client.ItsActualDataRate()}\t{client.ItsMcs()}\t{client.ItsSpatialStreams()}" +
                        $"\t{client.ItsChannelWidth()}\t{client.ItsRetryRate:f2}\t{client.ItsSignal}");
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Same layout for the sibling BSSIDs, built under the radio lock.
        /// </summary>
        string GetContentsForOtherBssidsClipboard()
        {
            var builder = new StringBuilder();

            builder.AppendLine("SSID\tMAC ADDRESS\tSECURITY\tUTILIZATION\tCLIENTS");

            lock (itsRadioCollectionLock)
            {
                foreach (var bssid in itsRadioCollection)
                {
                    builder.AppendLine($"{bssid.Ssid}\t{bssid.ItsMacAddress}\t{bssid.Security().ToItsDisplayString()}\t{bssid.ItsAirTimeUtilization():p2}\t{bssid.ClientsCount()}");
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Returns the cached color for a name, or caches a new one: the fixed "Other" color, or a
        /// random color otherwise. Both synthetic rows are named "Other" and so share one color.
        /// Add cannot hit a duplicate, because TryGetValue has already missed.
        /// </summary>
        internal System.Windows.Media.Color GetChannelColor(string apSsid)
        {
            if (itsAPColors.TryGetValue(apSsid, out var color))
            {
                return color;
            }
            else if (apSsid == "Other")
            {
                color = StaticColorService.ItsOthersChannelUtilizationColor;
            }
            else
            {
                color = StaticColorService.GetRandomColor();
            }
            itsAPColors.Add(apSsid, color);
            return color;
        }

        /// <summary>
        /// Compares channel numbers only and needs a shown BSSID; it is used as the filter for the
        /// AP count in ChartChannelAirtimeUtilization.
        /// </summary>
        bool IsOnSameChannel(IBssidDetails bssid)
        {
            return bssid.AsItsIChannelInfo().ItsChannelNumber == itsBssidDetails.AsItsIChannelInfo().ItsChannelNumber;
        }

        #region Properties
        /// <summary>
        /// Unlike most setters here, this one raises PropertyChanged even when the value has not
        /// changed.
        /// </summary>
        public string ItsTitle
        {
            get => itsTitle;

            set
            {
                itsTitle = value;
                RaisePropertyChanged(() => ItsTitle);
            }
        }

        public string ItsParentSsid
        {
            get => itsParentSsid;

            set
            {
                itsParentSsid = value;
                RaisePropertyChanged(() => ItsParentSsid);
            }
        }

        public int ItsSignalThreshold
        {
            get => itsSignalThreshold;

            set
            {
                itsSignalThreshold = value;
                RaisePropertyChanged(() => ItsSignalThreshold);
            }
        }

        /// <summary>
        /// Written only inside this class: set on a ScanBssid state change and cleared by
        /// ResetDetails. Assigning the same instance raises nothing.
        /// </summary>
        public IBssidDetails ItsBssidDetails
        {
            get => itsBssidDetails;

            private set
            {
                if (value == itsBssidDetails)
                {
                    return;
                }

                itsBssidDetails = value;

                RaisePropertyChanged(() => ItsBssidDetails);
            }
        }

        public IApRadioDetails ItsRadioGroup
        {
            get => itsRadioGroup;

            set
            {
                if (value == itsRadioGroup)
                {
                    return;
                }

                itsRadioGroup = value;

                RaisePropertyChanged(() => ItsRadioGroup);
            }
        }

        /// <summary>
        /// Edit buffer bound to the model text box; it goes back to the BSSID only through
        /// UpdateModel.
        /// </summary>
        public string ItsEditableModel
        {
            get => itsEditableModel;

            set
            {
                if (value != itsEditableModel)
                {
                    itsEditableModel = value;
                    RaisePropertyChanged(() => ItsEditableModel);
                }
            }
        }

        public bool ItsShowChannelColumnFlag
        {
            get => itsShowChannelColumnFlag;

            set
            {
                if (value == itsShowChannelColumnFlag)
                {
                    return;
                }

                itsShowChannelColumnFlag = value;

                RaisePropertyChanged(() => ItsShowChannelColumnFlag);
            }
        }

        public bool ItsHasAirTimeFlag
        {
            get => itsHasAirTimeFlag;

            private set
            {
                if (value == itsHasAirTimeFlag)
                {
                    return;
                }

                itsHasAirTimeFlag = value;

                RaisePropertyChanged(() => ItsHasAirTimeFlag);
            }
        }

        public bool ItsShowRadioTableFlag
        {
            get => itsShowRadioTableFlag;

            set
            {
                if (value == itsShowRadioTableFlag)
                {
                    return;
                }

                itsShowRadioTableFlag = value;

                RaisePropertyChanged(() => ItsShowRadioTableFlag);
            }
        }

        public bool ItsShowClientsTableFlag
        {
            get => itsShowClientsTableFlag;

            set
            {
                if (value == itsShowClientsTableFlag)
                {
                    return;
                }

                itsShowClientsTableFlag = value;

                RaisePropertyChanged(() => ItsShowClientsTableFlag);
            }
        }

        /// <summary>
        /// Set from the frequency lookup on selection and from the number lookup after each scan
        /// cycle. It is compared by reference.
        /// </summary>
        public ChannelDetails ItsChannelDetails
        {
            get => itsChannelDetails;

            set
            {
                if (value == itsChannelDetails)
                {
                    return;
                }

                itsChannelDetails = value;

                RaisePropertyChanged(() => ItsChannelDetails);
            }
        }

        /// <summary>
        /// Both view sources are created once in InitCommands, and their setters raise no change
        /// notification.
        /// </summary>
        public CollectionViewSource ItsRadioBssidCollectionViewSource { get; private set; }

        public CollectionViewSource ItsClientsCollectionViewSource { get; private set; }

        public bool ItsEditModelFlag
        {
            get => itsEditModelFlag;

            set
            {
                if (value == itsEditModelFlag)
                {
                    return;
                }

                itsEditModelFlag = value;
                
                RaisePropertyChanged(() => ItsEditModelFlag);
            }
        }

        public bool ItsEditAliasFlag
        {
            get => itsEditAliasFlag;

            set
            {
                if (value == itsEditAliasFlag)
                {
                    return;
                }

                itsEditAliasFlag = value;

                RaisePropertyChanged(() => ItsEditAliasFlag);
            }
        }

        /// <summary>
        /// Alias edit buffer; it reaches the BSSID only through UpdateAlias.
        /// </summary>
        public string ItsEditableAlias
        {
            get => itsEditableAlias;

            set
            {
                if (value != itsEditableAlias)
                {
                    itsEditableAlias = value;
                    RaisePropertyChanged(() => ItsEditableAlias);
                }
            }
        }

        /// <summary>
        /// Refreshed from the BSSID's IsConnected each time ItsClientsTableFlag runs.
        /// </summary>
        public bool ItsConnectedFlag
        {
            get
            {
                return itsConnectedFlag;
            }
            set
            {
                if (value == itsConnectedFlag)
                {
                    return;
                }

                itsConnectedFlag = value;

                RaisePropertyChanged(() => ItsConnectedFlag);
            }
        }

        /// <summary>
        /// This and the next three capability flags are set only by UpdateCapabilities from the
        /// shown BSSID.
        /// </summary>
        public bool ItsBssTransitionCapability
        {
            get
            {
                return itsBssTransitionCapability;
            }
            set
            {
                if (value != itsBssTransitionCapability)
                {
                    itsBssTransitionCapability = value;
                    RaisePropertyChanged(() => ItsBssTransitionCapability);
                }
            }
        }

        public bool ItsNeighborReportCapability
        {
            get
            {
                return itsNeighborReportCapability;
            }
            set
            {
                if (value != itsNeighborReportCapability)
                {
                    itsNeighborReportCapability = value;
                    RaisePropertyChanged(() => ItsNeighborReportCapability);
                }
            }
        }

        public bool ItsFastRoamingCapability
        {
            get
            {
                return itsFastRoamingCapability;
            }
            set
            {
                if (value != itsFastRoamingCapability)
                {
                    itsFastRoamingCapability = value;
                    RaisePropertyChanged(() => ItsFastRoamingCapability);
                }
            }
        }

        public bool ItsProtectedManagementFramesCapability
        {
            get
            {
                return itsProtectedManagementFramesCapability;
            }
            set
            {
                if (value != itsProtectedManagementFramesCapability)
                {
                    itsProtectedManagementFramesCapability = value;
                    RaisePropertyChanged(() => ItsProtectedManagementFramesCapability);
                }
            }
        }

        /// <summary>
        /// Set once from the administrator service during InitCommands.
        /// </summary>
        public bool ItsInAdminModeFlag
        {
            get
            {
                return itsInAdminModeFlag;
            }
            set
            {
                if (value == itsInAdminModeFlag)
                {
                    return;
                }

                itsInAdminModeFlag = value;
                RaisePropertyChanged(() => ItsInAdminModeFlag);
            }
        }

        /// <summary>
        /// The instance is assigned once in InitCommands; ClientSummary and ResetDetails clear its
        /// contents rather than replacing it.
        /// </summary>
        public NotificationSupressedObservableCollection<FrameTypeStatsViewModel> ItsFrameTypeStats
        {
            get
            {
                return itsFrameTypeStats;
            }
            private set
            {
                if (value == itsFrameTypeStats)
                {
                    return;
                }

                itsFrameTypeStats = value;
                RaisePropertyChanged(() => ItsFrameTypeStats);
            }
        }

        public CollectionViewSource ItsFrameStatsViewSource
        {
            get
            {
                return itsFrameStatsViewSource;
            }
            private set
            {
                itsFrameStatsViewSource = value;
            }
        }

        /// <summary>
        /// Each read builds a new snapshot string under the collection's lock.
        /// </summary>
        public string ItsContentsForClientClipboard
        {
            get
            {
                return GetContentsForClientClipboard();
            }
        }

        public string ItsContentsForOtherBssidsClipboard
        {
            get
            {
                return GetContentsForOtherBssidsClipboard();
            }
        }

        /// <summary>
        /// Mirrors HasActiveSweepDevice whenever the synchronizer raises PropertyChanged.
        /// </summary>
        public bool ItsHasSweepDeviceFlag
        {
            get
            {
                return itsHasSweepDeviceFlag;
            }
            set
            {
                if (value == itsHasSweepDeviceFlag)
                {
                    return;
                }

                itsHasSweepDeviceFlag = value;
                RaisePropertyChanged(() => ItsHasSweepDeviceFlag);
            }
        }

        #endregion properties

        /// <summary>
        /// Command properties are assigned once in InitCommands, and their setters raise no change
        /// notification.
        /// </summary>
        public DelegateCommand ItsRestartAsAdminCommand
        {
            get
            {
                return itsRestartAsAdminCommand;
            }
            private set
            {
                itsRestartAsAdminCommand = value;
            }
        }

        public DelegateCommand ItsLaunchEyePaCommand
        {
            get
            {
                return itsLaunchEyePaCommand;
            }
            private set
            {
                itsLaunchEyePaCommand = value;
            }
        }

        public DelegateCommand ItsEditModelCommand
        {
            get
            {
                return itsEditModelCommand;
            }
            private set
            {
                itsEditModelCommand = value;
            }
        }

        public DelegateCommand ItsUpdateModelCommand
        {
            get
            {
                return itsUpdateModelCommand;
            }
            private set
            {
                itsUpdateModelCommand = value;
            }
        }

        public DelegateCommand ItsRestoreModelCommand
        {
            get
            {
                return itsRestoreModelCommand;
            }
            private set
            {
                itsRestoreModelCommand = value;
            }
        }

        public DelegateCommand ItsEditAliasCommand
        {
            get
            {
                return itsEditAliasCommand;
            }
            private set
            {
                itsEditAliasCommand = value;
            }
        }

        public DelegateCommand ItsUpdateAliasCommand
        {
            get
            {
                return itsUpdateAliasCommand;
            }
            private set
            {
                itsUpdateAliasCommand = value;
            }
        }

        public DelegateCommand ItsRestoreAliasCommand
        {
            get
            {
                return itsRestoreAliasCommand;
            }
            private set
            {
                itsRestoreAliasCommand = value;
            }
        }

        public DelegateCommand<IBssidDetails> ItsLinkToBssidCommand
        {
            get
            {
                return itsLinkToBssidCommand;
            }
            private set
            {
                itsLinkToBssidCommand = value;
            }
        }

        public DelegateCommand<IClientDetails> ItsLinkToClientCommand
        {
            get
            {
                return itsLinkToClientCommand;
            }
            private set
            {
                itsLinkToClientCommand = value;
            }
        }

        public DelegateCommand<MouseButtonEventArgs> ItsMouseLeftClickCommand
        {
            get 
            {
                return itsMouseLeftClickCommand;
            }
            private set 
            {
                itsMouseLeftClickCommand = value; 
            }
        }

        public DelegateCommand<string> ItsLinkCommand
        {
            get
            {
                return itsLinkCommand;
            }
            private set
            {
                itsLinkCommand = value;
            }
        }
        #region Channel Airtime

        /// <summary>
        /// Read by ClientSummary to decide whether the channel rows are added; it starts true.
        /// </summary>
        public bool ItsChannelAirtimeButtonCheckedFlag
        {
            get
            {
                return itsChannelAirtimeButtonCheckedFlag;
            }
            set
            {
                if (value == itsChannelAirtimeButtonCheckedFlag)
                {
                    return;
                }

                itsChannelAirtimeButtonCheckedFlag = value;
                RaisePropertyChanged(() => ItsChannelAirtimeButtonCheckedFlag);
            }
        }

        public DelegateCommand ItsChannelAirtimeButtonCommand
        {
            get
            {
                return itsChannelAirtimeButtonCommand;
            }
            private set
            {
                itsChannelAirtimeButtonCommand = value;
            }
        }
        #endregion
    }
}
