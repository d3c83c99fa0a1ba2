/*
 * Keeps an observable list of ESSIDs for a data grid, drawn from the shared WiFi collections
 * service and shown through a filtered, sorted CollectionViewSource. Event aggregator messages
 * drive it: search text and the security filter re-run the view filter, while scanning state, view
 * type and live status changes decide which capture events it listens to. Capture subscriptions
 * are only taken while the Topology view is selected, and each one ends in UpdateVisibleESSIDs.
 * That method adds and removes list entries against the service's ESSIDs and the capture window's
 * time range. Scan cycle events pass through a 250 ms buffer timer so that bursts of cycles cause
 * one update.
 */
namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using System.Windows.Data;
    using System.Windows.Threading;
    using RalnoVan.Inssider;
    using RalnoVan.Inssider.Enums;
    using RalnoVan.Inssider.Events;
    using RalnoVan.Inssider.Windows.Events;
    using RalnoVan.NetworksPresenter.Windows.Views;
    using RalnoVan.Tonic.Common.Events;
    using RalnoVan.Tonic.Common.Interfaces;
    using RalnoVan.Infrastructure.ViewModels;
    using RalnoVan.Infrastructure.Events;
    using RalnoVan.WiFi.Core.Enums;
    using RalnoVan.WiFi.Core.Events;
    using RalnoVan.WiFi.Core.Interfaces;
    using RalnoVan.WiFiAnalytics.Events;
    using RalnoVan.WiFiAnalytics.Models;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows;
    using System.Windows.Media;
    using System.Collections;

    /// <summary>
    /// Exported through MEF, so the container builds it through the importing constructor below.
    /// The view binds to the public properties and commands.
    /// </summary>
    [Export]
    public class AllEssidsViewModel : NotificationObject, IDisposable
    {
        #region Variables

        private readonly IEventAggregator ItsEventAggregator;

        /// <summary>
        /// Backing list for the grid. Changes to it happen under ItsInterprocessNetworkListsLock,
        /// and the clipboard export enumerates it under the same lock.
        /// </summary>
        private ObservableCollection<IEssidDetails> ItsNetworks;
        private IEssidDetails ItsSelectedEssidBackVar;
        private readonly object ItsInterprocessNetworkListsLock = new();
        /// <summary>
        /// Each token is non-null only while its subscription is active.
        /// StopListeningToCaptureEvents and OnLiveStatusChanged unsubscribe it and set it back to
        /// null, and the null checks there rely on this.
        /// </summary>
        private SubscriptionToken ItsFileScanProcessingCompleteSubscriptionToken;
        private SubscriptionToken ItsTimeRangeChangedSubscriptionToken;
        private SubscriptionToken ItsScanCycleSubscriptionToken;
        private bool ItsSiteTopologyInitializedFlagBackVar;
        private bool ItsHasAirTimeFlagBackVar;
        private string ItsSearchTermBackVar;
        private readonly ScanningStateModel ItsScanningStateModel;
        private readonly IWiFiCollectionsService ItsWiFiCollections;
        private readonly ICaptureNavigationWindowService ItsCaptureNavigationWindowService;
        /// <summary>
        /// Set by a clear request so that the next UpdateVisibleESSIDs ends with a full view
        /// refresh. That method then resets it.
        /// </summary>
        private bool ItsShouldUpdateDataGridBackVar;
        private NetworkViewFilters ItsNetworkViewFilterBackVar;
        private ViewType ItsSelectedViewBackVar;
        /// <summary>
        /// Created once in BuildCollection. ScanCycleCompleted_Change starts it and its tick
        /// handler stops it.
        /// </summary>
        private DispatcherTimer? ItsDataGridUpdateBufferTimer;
        /// <summary>
        /// True from the first buffered scan cycle until the timer ticks. While it is set, further
        /// cycles are ignored.
        /// </summary>
        private bool ItsIsDataGridUpdatePendingBackVar;
        private CollectionViewSource ItsNetworksViewSourceBackVar;
        private Inssider.DelegateCommand<IEssidDetails> ItsLinkToEssidDetailsCommandBackVar;
        private Inssider.DelegateCommand<MouseButtonEventArgs> ItsMouseLeftClickCommandBackVar;

        #endregion

        #region Properties

        /// <summary>
        /// Replaced only by ItsUpdateCollectionView during setup. The filter and sort descriptions
        /// are attached to that instance, so replacing it later would leave them behind.
        /// </summary>
        public CollectionViewSource ItsNetworksViewSource
        {
            get => ItsNetworksViewSourceBackVar;
            private set => ItsNetworksViewSourceBackVar = value;
        }

        public bool ItsSiteTopologyInitializedFlag
        {
            get => ItsSiteTopologyInitializedFlagBackVar;
            set
            {
                // Returning early on an unchanged value avoids raising PropertyChanged when
                // nothing changed. The other flag and selection setters follow the same pattern.
                if (value == ItsSiteTopologyInitializedFlagBackVar)
                {
                    return;
                }

                ItsSiteTopologyInitializedFlagBackVar = value;
                RaisePropertyChanged(() => ItsSiteTopologyInitializedFlag);
            }
        }

        public bool ItsHasAirTimeFlag
        {
            get => ItsHasAirTimeFlagBackVar;
            set
            {
                if (value == ItsHasAirTimeFlagBackVar)
                {
                    return;
                }

                ItsHasAirTimeFlagBackVar = value;
                RaisePropertyChanged(() => ItsHasAirTimeFlag);
            }
        }

        public IEssidDetails ItsSelectedEssid
        {
            get => ItsSelectedEssidBackVar;
            set
            {
                // The comparison is by reference through the interface, so a different object with
                // the same data still counts as a change.
                if (value == ItsSelectedEssidBackVar)
                {
                    return;
                }

                ItsSelectedEssidBackVar = value;
                RaisePropertyChanged(() => ItsSelectedEssid);
            }
        }

        public Inssider.DelegateCommand<IEssidDetails> ItsLinktoEssidDetailsCommand
        {
            get => ItsLinkToEssidDetailsCommandBackVar;
            private set => ItsLinkToEssidDetailsCommandBackVar = value;
        }

        public Inssider.DelegateCommand<MouseButtonEventArgs> ItsMouseLeftClickCommand
        {
            get => ItsMouseLeftClickCommandBackVar;
            private set => ItsMouseLeftClickCommandBackVar = value;
        }

        /// <summary>
        /// Rebuilt from the current list on every read rather than cached.
        /// </summary>
        public string ItsContentsForClipboard => GetContentsForClipboard();

        #endregion

        #region Constructor

        [ImportingConstructor]
        public AllEssidsViewModel(
            IEventAggregator eventAggregator,
            IWiFiCollectionsService wiFiCollections,
            ScanningStateModel scanningStateModel,
            ICaptureNavigationWindowService captureNavigationWindowService)
        {
            // All four services must be assigned before BuildCollection, because
            // ScanningState_Change reads the scanning state model and may subscribe through the
            // aggregator.
            ItsEventAggregator = eventAggregator;
            ItsScanningStateModel = scanningStateModel;
            ItsWiFiCollections = wiFiCollections;
            ItsCaptureNavigationWindowService = captureNavigationWindowService;

            BuildCollection();
            RegisterEvents();
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            // The timer is null only if construction failed before
            // InitializeDataGridUpdateBufferTimer ran.
            if (ItsDataGridUpdateBufferTimer is not null)
            {
                ItsDataGridUpdateBufferTimer.Stop();
            }

            StopListeningToCaptureEvents();

            // Detaches the filter handler added in InitializeCollections.
            ItsNetworksViewSource.Filter -= AllEssidsFilter;
        }

        #endregion

        #region Methods

        #region Window setup

        private void BuildCollection()
        {
            // The list must exist before InitializeCollections, which uses it as the view source's
            // Source. The view source must exist before the filter change below refreshes its
            // View.
            ItsNetworks = new ObservableCollection<IEssidDetails>();

            InitializeCollections();
            // Starts with the Secure filter, so open networks stay hidden until a
            // NetworksFilteredEvent changes it.
            NetworkViewFilter_Change(NetworkViewFilters.Secure);
            RegisterCommands();
            // The timer has to exist before the initial scanning state change, which may subscribe
            // to scan cycles that start it.
            InitializeDataGridUpdateBufferTimer();
            ScanningState_Change(ScanningState.Scanning);
        }

        private void RegisterEvents()
        {
            ItsEventAggregator
                .GetEvent<ScanningStateChangedEvent>()
                .Subscribe(ScanningState_Change, false, null);

            ItsEventAggregator
                .GetEvent<ClearViewsRequestEvent>()
                .Subscribe(HandleClearViewsRequest, false, null);

            ItsEventAggregator
                .GetEvent<SearchUpdatedEvent>()
                .Subscribe(SearchUpdated);

            ItsEventAggregator
                .GetEvent<SiteTopologyInitializedEvent>()
                .Subscribe(OnSiteTopologyInitializedEvent);

            ItsEventAggregator
                .GetEvent<LiveStatusChangedEvent>()
                .Subscribe(OnLiveStatusChanged);

            ItsEventAggregator
                .GetEvent<NetworksFilteredEvent>()
                .Subscribe(NetworkViewFilter_Change);

            ItsEventAggregator
                .GetEvent<ViewTypeSelectedEvent>()
                .Subscribe(View_Change, false, null);
        }

        private void InitializeDataGridUpdateBufferTimer()
        {
            // Background priority runs the tick on the dispatcher after higher-priority work such
            // as input and rendering. The 250 ms interval sets how long scan cycles are collected
            // before one update.
            ItsDataGridUpdateBufferTimer = new(DispatcherPriority.Background);
            ItsDataGridUpdateBufferTimer.Interval = TimeSpan.FromMilliseconds(250);
            ItsDataGridUpdateBufferTimer.Tick += OnDataGridUpdateBufferTimeElapsed;
        }

        private void InitializeCollections()
        {
            // The Source is set first, so the view exists when the filter and sort descriptions
            // are attached to it.
            ItsUpdateCollectionView();
            ItsNetworksViewSource.Filter += AllEssidsFilter;
            // Sorts by client count, highest first, and breaks ties by SSID alphabetically. Live
            // sorting is requested so rows can move when these values change without a manual
            // refresh.
            ItsNetworksViewSource.IsLiveSortingRequested = true;
            ItsNetworksViewSource.SortDescriptions.Add(new SortDescription("ItsTotalClientCount", ListSortDirection.Descending));
            ItsNetworksViewSource.SortDescriptions.Add(new SortDescription("ItsSsid", ListSortDirection.Ascending));
        }

        private void ItsUpdateCollectionView()
        {
            CollectionViewSource v_collectionViewSource = new();
            v_collectionViewSource.Source = ItsNetworks;
            ItsNetworksViewSource = v_collectionViewSource;
        }

        private void RegisterCommands()
        {
            ItsLinktoEssidDetailsCommand = new DelegateCommand<IEssidDetails>(ItsHandleEssidLink);
            ItsMouseLeftClickCommand = new DelegateCommand<MouseButtonEventArgs>(ItsHandleNetworkSelect);
        }

        #endregion

        #region EventHandlers

        private void SearchUpdated(string s)
        {
            // The term is lowercased once here. IsTextInSearch lowercases each field before
            // calling Contains, which makes matching case-insensitive: "cisco" matches a
            // manufacturer "Cisco Systems".
            ItsSearchTermBackVar = s.ToLower();
            ItsNetworksViewSource.View.Refresh();
        }

        private void AllEssidsFilter(object sender, FilterEventArgs e)
        {
            // When there is no search term and the filter is not Secure, the handler returns
            // without touching Accepted. FilterEventArgs starts as accepted, so every item is
            // shown.
            bool v_hasSearchTerm = !string.IsNullOrEmpty(ItsSearchTermBackVar);
            bool v_meetsSecurityFilter = ItsNetworkViewFilterBackVar == NetworkViewFilters.Secure;

            if (!v_hasSearchTerm && !v_meetsSecurityFilter)
            {
                return;
            }

            // From here the item is rejected by default. It is accepted only if it passes every
            // active test, so a non-ESSID item is always hidden.
            e.Accepted = false;

            if (e.Item is not IEssidDetails v_Ssid)
            {
                return;
            }

            if (v_hasSearchTerm && !IsTextInSearch(v_Ssid))
            {
                return;
            }

            if (v_meetsSecurityFilter && !IsSsidSecure(v_Ssid))
            {
                return;
            }

            e.Accepted = true;
        }

        private bool IsTextInSearch(IEssidDetails v_Ssid)
        {
            // Checks the SSID first, then each BSSID's alias, manufacturer and MAC text, and
            // returns on the first substring match.
            if (v_Ssid.ItsSsid.ToLower().Contains(ItsSearchTermBackVar))
            {
                return true;
            }

            foreach (var v_bssid in v_Ssid.ItsBssidsList)
            {
                // Alias and manufacturer may be null and are skipped when they are. The MAC
                // address is always converted to text and checked.
                if (v_bssid.ItsAlias is not null)
                {
                    if (v_bssid.ItsAlias.ToLower().Contains(ItsSearchTermBackVar))
                    {
                        return true;
                    }
                }

                if (v_bssid.ItsManufacturer is not null)
                {
                    if (v_bssid.ItsManufacturer.ToLower().Contains(ItsSearchTermBackVar))
                    {
                        return true;
                    }
                }

                if (v_bssid.ItsMacAddress.ToString().ToLower().Contains(ItsSearchTermBackVar))
                {
                    return true;
                }
            }

            return false;
        }

        private void ItsHandleEssidLink(IEssidDetails v_essid)
        {
            // Asks other parts of the application to switch to the scan view for this ESSID.
            ItsEventAggregator.GetEvent<StateChangeRequestScanNetworkEvent>().Publish(v_essid);
        }

        private void ItsHandleNetworkSelect(MouseButtonEventArgs e)
        {
            DependencyObject v_originalSource = e.OriginalSource as DependencyObject;

            // Iteratively checks to see if the item clicked was the row
            while (v_originalSource is not null and not DataGridRow)
            {
                v_originalSource = VisualTreeHelper.GetParent(v_originalSource);
            }

            // Climbing the visual tree from the clicked element finds the enclosing row, so clicks
            // on cells or text inside it still count. If the row's DataContext is not an
            // IEssidDetails, null is published.
            if (v_originalSource is DataGridRow row)
            {
                ItsHandleEssidLink(row.DataContext as IEssidDetails);
            }
        }

        private void HandleClearViewsRequest(EventArgs obj)
        {
            // DeferRefresh postpones the view refresh until the block ends. The flag makes the
            // next UpdateVisibleESSIDs refresh the view again once the list is refilled.
            using (ItsNetworksViewSource.DeferRefresh())
            {
                lock (ItsInterprocessNetworkListsLock)
                {
                    ItsShouldUpdateDataGridBackVar = true;
                    ItsNetworks.Clear();
                }
            }
        }

        #region Handle Scanning State Changed

        private void ScanningState_Change(ScanningState e)
        {
            // Drops every capture subscription first. Any state other than Scanning, or any view
            // other than Topology, therefore leaves nothing subscribed.
            UpdateAirTimeFilter();

            if (e != ScanningState.Scanning)
            {
                return;
            }

            if (ItsSelectedViewBackVar != ViewType.Topology)
            {
                return;
            }

            //In the case of Site Topology, we will want to see updates to the data
            //as the scan progresses, so we listen for the completion of a Scan Cycle
            ItsScanCycleSubscriptionToken = ItsEventAggregator
                .GetEvent<ScanCycleCompletedEvent>()
                .Subscribe(ScanCycleCompleted_Change, true, null);

            // Unlike View_Change, this path takes only the scan cycle and time range subscriptions
            // and never the file completion one.
            ItsTimeRangeChangedSubscriptionToken = ItsEventAggregator
                .GetEvent<CaptureSelectorTimeRangeChangedEvent>()
                .Subscribe(OnCaptureSelectorTimeRangeChangedEvent, true, null);

            // Fills the list right away instead of waiting for the first scan cycle.
            UpdateVisibleESSIDs();
        }

        #endregion

        private void View_Change(ViewTypeSelectedEventArgs viewTypeSelectedEventargs)
        {
            ViewTypeSelectedEventArgs v_args = viewTypeSelectedEventargs;
            if (v_args is null)
            {
                return;
            }

            // Capture subscriptions are dropped before the view type is recorded, unless Topology is
            // selected again. Leaving Topology therefore leaves this view model listening to no scan,
            // file or time-range events.
            if (!(v_args.SelectedViewType == ViewType.Topology && v_args.IsAlreadySelected))
            {
                UpdateAirTimeFilter();
            }

            ItsSelectedViewBackVar = v_args.SelectedViewType;

            if (v_args.SelectedViewType != ViewType.Topology)
            {
                return;
            }

            if (v_args.IsAlreadySelected)
            {
                return;
            }

            // A live capture is followed through scan cycles and a file capture through its
            // processing completion. Only one of the two tokens is set on this path.
            if (ItsScanningStateModel.ItsIsLive)
            {
                ItsScanCycleSubscriptionToken = ItsEventAggregator
                    .GetEvent<ScanCycleCompletedEvent>()
                    .Subscribe(ScanCycleCompleted_Change, true, null);
            }
            else
            {
                ItsFileScanProcessingCompleteSubscriptionToken = ItsEventAggregator
                    .GetEvent<FileScanProcessingCompleteEvent>()
                    .Subscribe(OnFileScanProcessingComplete, false, null);
            }

            ItsTimeRangeChangedSubscriptionToken = ItsEventAggregator
                .GetEvent<CaptureSelectorTimeRangeChangedEvent>()
                .Subscribe(OnCaptureSelectorTimeRangeChangedEvent, true, null);

            // Populates immediately with whatever the service already holds.
            UpdateVisibleESSIDs();
        }

        private void NetworkViewFilter_Change(NetworkViewFilters networkViewFilters)
        {
            ItsNetworkViewFilterBackVar = networkViewFilters;
            // Re-runs AllEssidsFilter over every item with the new filter value.
            ItsNetworksViewSource.View.Refresh();
        }

        private bool IsSsidSecure(IEssidDetails v_essid)
        {
            // An ESSID counts as secure exactly when it is not open.
            return !v_essid.ItsIsOpen;
        }

        /// <summary>
        /// This swaps between scan cycle and file completion listening for the Topology view. The
        /// null checks keep at most one token of each kind. The air time flag is then refreshed.
        /// </summary>
        private void OnLiveStatusChanged(bool isLive)
        {
            // Cleared on every live status change. It stays false until
            // OnSiteTopologyInitializedEvent reports true again.
            ItsSiteTopologyInitializedFlag = false;

            if (ItsSelectedViewBackVar == ViewType.Topology)
            {
                if (isLive)
                {
                    if (ItsScanCycleSubscriptionToken is null)
                    {
                        ItsScanCycleSubscriptionToken = ItsEventAggregator
                            .GetEvent<ScanCycleCompletedEvent>()
                            .Subscribe(ScanCycleCompleted_Change, true, null);
                    }

                    if (ItsFileScanProcessingCompleteSubscriptionToken is not null)
                    {
                        ItsEventAggregator
                            .GetEvent<FileScanProcessingCompleteEvent>()
                            .Unsubscribe(ItsFileScanProcessingCompleteSubscriptionToken);

                        ItsFileScanProcessingCompleteSubscriptionToken = null;
                    }
                }
                else
                {
                    if (ItsScanCycleSubscriptionToken is not null)
                    {
                        ItsEventAggregator
                            .GetEvent<ScanCycleCompletedEvent>()
                            .Unsubscribe(ItsScanCycleSubscriptionToken);

                        ItsScanCycleSubscriptionToken = null;
                    }

                    if (ItsFileScanProcessingCompleteSubscriptionToken is null)
                    {
                        ItsFileScanProcessingCompleteSubscriptionToken = ItsEventAggregator
                            .GetEvent<FileScanProcessingCompleteEvent>()
                            .Subscribe(OnFileScanProcessingComplete, false, null);
                    }
                }
            }

            // Runs whatever the selected view, so the air time flag follows the scanning model
            // even outside Topology.
            ItsHasAirTimeFlag = ItsScanningStateModel.ItsHasAirTime;
        }

        private void OnFileScanProcessingComplete(int scanCount)
        {
            // The scan count is only logged. The update uses the service's current ESSIDs.
            Trace.WriteLine(string.Format("[AllEssidsViewModel] File scan processing complete with {0} scans - updating collections", scanCount));
            UpdateVisibleESSIDs();
        }

        /// <summary>
        /// Any change to the capture window's range re-evaluates which ESSIDs fall inside it.
        /// </summary>
        private void OnCaptureSelectorTimeRangeChangedEvent(CaptureSelectorTimeRangeChangedEventArgs e)
        {
            UpdateVisibleESSIDs();
        }

        private void ScanCycleCompleted_Change(ScanCycleCompletedEventArgs e)
        {
            // Only the first cycle of a burst starts the timer. For example, cycles at 0, 100 and
            // 200 ms produce one update at about 250 ms.
            if (ItsIsDataGridUpdatePendingBackVar)
            {
                return;
            }

            ItsIsDataGridUpdatePendingBackVar = true;
            ItsDataGridUpdateBufferTimer.Start();
        }

        private void OnDataGridUpdateBufferTimeElapsed(object sender, EventArgs e)
        {
            // Stopping the timer makes each start give a single tick. Clearing the flag lets the
            // next cycle start a new buffer.
            ItsDataGridUpdateBufferTimer.Stop();
            ItsIsDataGridUpdatePendingBackVar = false;
            UpdateVisibleESSIDs();
        }

        #endregion

        private void UpdateAirTimeFilter()
        {
            StopListeningToCaptureEvents();
            ItsHasAirTimeFlag = ItsScanningStateModel.ItsHasAirTime;
        }

        private void UpdateVisibleESSIDs()
        {
            // Views the dictionary of ESSIDs the service currently holds, which is the source of
            // truth for the list.
            ICollection<IEssidDetails> v_essids = ItsWiFiCollections.ItsEssids.Values;

            using (ItsNetworksViewSource.DeferRefresh())
            {
                foreach (IEssidDetails v_essid in v_essids)
                {
                    lock (ItsInterprocessNetworkListsLock)
                    {
                        // Adds only ESSIDs that are missing and inside the time range. For
                        // example, if the service holds A, B and C with C out of range and the
                        // list holds B and D, only A is added.
                        if (!ItsNetworks.Contains(v_essid) && !IsOutsideSelectedTimeRange(v_essid))
                        {
                            ItsNetworks.Add(v_essid);
                        }
                    }
                }
            }

            // Removals are collected first and applied afterwards, because removing from the
            // ObservableCollection while enumerating it would throw. In the example above D is no
            // longer in the service and is removed, which leaves A and B.
            List<IEssidDetails> v_essidsToRemove = new();
            foreach (IEssidDetails v_essid in ItsNetworks)
            {
                if (!v_essids.Contains(v_essid) || IsOutsideSelectedTimeRange(v_essid))
                {
                    v_essidsToRemove.Add(v_essid);
                }
            }

            using (ItsNetworksViewSource.DeferRefresh())
            {
                foreach (IEssidDetails v_essid in v_essidsToRemove)
                {
                    lock (ItsInterprocessNetworkListsLock)
                    {
                        ItsNetworks.Remove(v_essid);
                    }
                }
            }

            // A full refresh happens only after a clear request. Otherwise the additions and
            // removals update the view on their own.
            if (ItsShouldUpdateDataGridBackVar)
            {
                ItsShouldUpdateDataGridBackVar = false;
                ItsNetworksViewSource.View.Refresh();
            }
        }

        private bool IsOutsideSelectedTimeRange(IEssidDetails v_essid)
        {
            // Compares the ESSID's first and last seen times with the start and end of the capture
            // navigation window.
            return TimeRangeHelper.IsOutsideTimeRange(
                v_essid.ItsFirstSeen,
                v_essid.ItsLastSeen,
                ItsCaptureNavigationWindowService.ItsStartTime,
                ItsCaptureNavigationWindowService.ItsEndTime);
        }

        #region Clipboard

        private string GetContentsForClipboard()
        {
            StringBuilder v_clipboardString = new();

            lock (ItsInterprocessNetworkListsLock)
            {
                // Produces a tab-separated header and one row per ESSID in list order, not in the
                // sorted view order, so the text can be pasted as a table.
                v_clipboardString.AppendLine("SSID\tUTILIZATION\tSIGNAL\tRADIOS\tCLIENTS\tCHANNELS\tSECURITY\tMODE\tMAX RATE");
                foreach (IEssidDetails v_essid in ItsNetworks)
                {
                    // The p2 format prints utilization as a percentage with two decimals, for
                    // example 0.1234 as 12.34 %. Only the first PHY type is written, and First
                    // throws if ItsWlanPhyTypes is empty.
                    v_clipboardString.AppendLine(
                        $"{v_essid.ItsSsid}\t"
                        + $"{v_essid.ItsTotalUtilization:p2}\t"
                        + $"{v_essid.ItsAverageSignalString}\t"
                        + $"{v_essid.ItsNumberOfBssids}"
                        + $"\t{v_essid.ItsTotalClientCount}"
                        + $"\t{v_essid.ItsPrimaryChannel}"
                        + $"\t{v_essid.ItsSecurity.ItsTextForDisplay}"
                        + $"\t{v_essid.ItsWlanPhyTypes.First().ItsTextForDisplay}"
                        + $"\t{v_essid.ItsPluralityMaxRate}");
                }
            }

            return v_clipboardString.ToString();
        }

        #endregion

        public void HighlightEssid(IEssidDetails essid)
        {
            // Other views react to the published ESSID, and ClearEssidHighlight publishes null to
            // remove the highlight.
            ItsEventAggregator.GetEvent<EssidHighlightedEvent>().Publish(essid);
        }

        public void ClearEssidHighlight()
        {
            ItsEventAggregator.GetEvent<EssidHighlightedEvent>().Publish(null);
        }

        private void StopListeningToCaptureEvents()
        {
            // Each block unsubscribes only if its token is set and then nulls it, so calling this
            // more than once is harmless.
            if (ItsScanCycleSubscriptionToken is not null)
            {
                ItsEventAggregator
                    .GetEvent<ScanCycleCompletedEvent>()
                    .Unsubscribe(ItsScanCycleSubscriptionToken);

                ItsScanCycleSubscriptionToken = null;
            }

            if (ItsFileScanProcessingCompleteSubscriptionToken is not null)
            {
                ItsEventAggregator
                    .GetEvent<FileScanProcessingCompleteEvent>()
                    .Unsubscribe(ItsFileScanProcessingCompleteSubscriptionToken);

                ItsFileScanProcessingCompleteSubscriptionToken = null;
            }

            if (ItsTimeRangeChangedSubscriptionToken is not null)
            {
                ItsEventAggregator
                    .GetEvent<CaptureSelectorTimeRangeChangedEvent>()
                    .Unsubscribe(ItsTimeRangeChangedSubscriptionToken);

                ItsTimeRangeChangedSubscriptionToken = null;
            }
        }

        private void OnSiteTopologyInitializedEvent(bool isInitialized)
        {
            // Receives the topology's initialized state, which OnLiveStatusChanged resets to
            // false.
            ItsSiteTopologyInitializedFlag = isInitialized;
        }

        #endregion
    }
}
