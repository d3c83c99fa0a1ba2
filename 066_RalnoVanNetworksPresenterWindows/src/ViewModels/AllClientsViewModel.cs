/*
 * Keeps a filtered, live-sorted list of Wi-Fi clients for a clients table and can copy it to the
 * clipboard as tab-separated text. Clients come from the shared collections service. Each rebuild
 * adds entries that pass the view, band, search and timeout filters and drops entries that no
 * longer qualify. Scan and time-range events are only subscribed while the all-clients view is the
 * selected, unlinked view. Live scan cycles are batched through a timer, while finished file
 * processing triggers a rebuild at once. LAN discovery is switched on or off across every imported
 * discovery service and kept in step with other listeners through an event.
 */
using RalnoVan.Inssider;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Windows;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Networking.Interfaces;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Utilities;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    [Export]
    public class AllClientsViewModel : NotificationObject, IDisposable
    {
        #region private members

        /// <summary>
        /// Carries both the long-lived subscriptions made in the constructor and the per-view
        /// subscriptions whose tokens are kept below.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        private readonly IWiFiCollectionsService _wiFiCollections;
        private readonly ICaptureNavigationWindowService _windowService;

        /// <summary>
        /// Filled by MEF composition after construction and may change on recomposition, so the
        /// discovery loops read the current set each time; with no services they do nothing.
        /// </summary>
        [ImportMany(typeof(INetworkDiscoveryService), AllowRecomposition = true)]
        internal IEnumerable<INetworkDiscoveryService> networkDiscoveryServices;

        /// <summary>
        /// The collection the view source binds to; every read or change happens under _lockTarget
        /// so clipboard reads never see a half-finished rebuild.
        /// </summary>
        private ObservableCollection<IClientDetails> _clientsToShow;
        private readonly object _lockTarget = new object();

        private ChannelBand _channelBandFilter;
        private string _searchString;
        private IClientDetails _selectedClient;
        private ClientViewFilters _selectedViewFilter;
        private bool _showClientTableFlag;
        private bool _showConnectedApFlag;
        private bool _showConnectedDataFlag;
        private bool _showConnectedNetworkFlag;
        private bool _showIpInfoFlag;
        private bool _showPacketDataFlag;
        private bool _showSelectedClientCapabilities;
        private bool _lanDiscoveryEnabledFlag;

        /// <summary>
        /// These three tokens are non-null only while the all-clients view is active;
        /// UnregisterForEvents clears each one so a later subscribe cannot double up.
        /// </summary>
        private SubscriptionToken _scanCycleCompletedEventToken;
        private SubscriptionToken _captureSelectorTimeRangeChangedEventToken;
        private SubscriptionToken _fileScanProcessingCompleteEventToken;

        private DispatcherTimer _bindClientCollectionTimer;
        /// <summary>
        /// True from the first scan-cycle event until the timer fires, so a burst of scan cycles
        /// leads to a single rebuild.
        /// </summary>
        private bool _waitingToRebindCollection;
        /// <summary>
        /// Stays at the enum's default until the first view-selection event, so live-status changes
        /// are ignored until then.
        /// </summary>
        private ViewType _selectedViewType;
        /// <summary>
        /// Chooses which completion event drives rebuilds: scan cycles when live, finished file
        /// processing otherwise.
        /// </summary>
        private bool _isLive;

        #endregion private members

        /// <summary>
        /// Wraps _clientsToShow with live sorting turned on, so rows re-sort as client values
        /// change without the collection being rebuilt.
        /// </summary>
        public CollectionViewSource ItsClientsCollectionViewSource { get; private set; }

        #region public properties

        #region Flags
        public bool ItsShowPacketDataFlag
        {
            get { return _showPacketDataFlag; }
            private set
            {
                if (value == _showPacketDataFlag) return;
                _showPacketDataFlag = value;
                RaisePropertyChanged(() => ItsShowPacketDataFlag);
            }
        }

        public bool ItsShowClientTableFlag
        {
            get { return _showClientTableFlag; }
            set
            {
                if (value == _showClientTableFlag) return;
                _showClientTableFlag = value;
                RaisePropertyChanged(() => ItsShowClientTableFlag);
            }
        }

        public bool ItsShowConnectedDataFlag
        {
            get { return _showConnectedDataFlag; }
            set
            {
                if (value == _showConnectedDataFlag) return;
                _showConnectedDataFlag = value;
                RaisePropertyChanged(() => ItsShowConnectedDataFlag);
            }
        }

        public bool ItsShowConnectedApFlag
        {
            get { return _showConnectedApFlag; }
            set
            {
                if (value == _showConnectedApFlag) return;
                _showConnectedApFlag = value;
                RaisePropertyChanged(() => ItsShowConnectedApFlag);
            }
        }

        public bool ItsShowIpInfoFlag
        {
            get { return _showIpInfoFlag; }
            set
            {
                if (value == _showIpInfoFlag) return;
                _showIpInfoFlag = value;
                RaisePropertyChanged(() => ItsShowIpInfoFlag);
            }
        }

        public bool ItsShowConnectedNetworkFlag
        {
            get { return _showConnectedNetworkFlag; }
            set
            {
                if (value == _showConnectedNetworkFlag) return;
                _showConnectedNetworkFlag = value;
                RaisePropertyChanged(() => ItsShowConnectedNetworkFlag);
            }
        }

        /// <summary>
        /// Bound by the view; nothing in this class sets it, so it only changes through outside
        /// writes.
        /// </summary>
        public bool ItsSelectedClientHasKnownCapabilitiesFlag
        {
            get { return _showSelectedClientCapabilities; }
            set
            {
                if (value == _showSelectedClientCapabilities) return;
                _showSelectedClientCapabilities = value;
                RaisePropertyChanged(() => ItsSelectedClientHasKnownCapabilitiesFlag);
            }
        }

        public bool ItsLanDiscoveryEnabledFlag
        {
            get { return _lanDiscoveryEnabledFlag; }
            set
            {
                if (value == _lanDiscoveryEnabledFlag) return;
                _lanDiscoveryEnabledFlag = value;
                RaisePropertyChanged(() => ItsLanDiscoveryEnabledFlag);
            }
        }
        #endregion

        public IClientDetails ItsSelectedClient
        {
            get { return _selectedClient; }
            set
            {
                if (value == _selectedClient) return;
                _selectedClient = value;
                RaisePropertyChanged(() => ItsSelectedClient);
            }
        }

        public ClientViewFilters ItsSelectedViewFilter
        {
            get { return _selectedViewFilter; }
            set
            {
                if (value == _selectedViewFilter) return;
                _selectedViewFilter = value;
                RaisePropertyChanged(() => ItsSelectedViewFilter);
            }
        }

        /// <summary>
        /// Builds one header row plus one row per shown client that still passes
        /// DoesClientPassFilter, so the copied text matches what the filters allow even if the
        /// collection has not been rebuilt yet. {5:p2} writes utilization as a percent with two
        /// decimals, for example 0.1234 becomes about 12.34 %, and {7:f2} writes retry rate with
        /// two decimals, for example 3.14159 becomes 3.14.
        /// </summary>
        public string ItsContentsForClientsClipboard
        {
            get
            {
                var sb = new StringBuilder();
                sb.AppendLine("CLIENT\tNETWORK\tPACKETS\tSIGNAL\tCHANNEL\tUTILIZATION\tDATA RATE\tRETRY RATE");

                lock (_lockTarget)
                {
                    foreach (var client in _clientsToShow)
                    {
                        if (!DoesClientPassFilter(client)) continue;

                        sb.AppendLine(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5:p2}\t{6}\t{7:f2}",
                            client.ItsName, client.ItsSsid, client.ItsPackets, client.ItsSignal,
                            client.ItsPrimaryChannel, client.ItsUtilization, client.ItsCurrentDataRate, client.ItsRetryRate));
                    }
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Same filtering and locking as the clients clipboard, with LAN device columns; the access
        /// point column is empty when the client has no connected BSSID, because the
        /// null-conditional gives null and Format writes nothing for it.
        /// </summary>
        public string ItsContentsForLanDevicesClipboard
        {
            get
            {
                var sb = new StringBuilder();
                sb.AppendLine("DEVICE\tCATEGORY\tMODEL\tIP ADDRESS\tNETWORK\tACCESS POINT\tUTILIZATION\tPACKETS");

                lock (_lockTarget)
                {
                    foreach (var client in _clientsToShow)
                    {
                        if (!DoesClientPassFilter(client)) continue;

                        sb.AppendLine(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6:p2}\t{7}",
                            client.ItsName, client.ItsDescription, client.ItsModel, client.ItsIpAddress,
                            client.ItsSsid, client.ItsConnectedBssid?.ItsName, client.ItsUtilization, client.ItsPackets));
                    }
                }

                return sb.ToString();
            }
        }
        #endregion


        public DelegateCommand<IClientDetails> ItsLinkToClientDetailsCommand { get; private set; }

        public DelegateCommand<string> ItsNavigateCommand { get; private set; }

        public DelegateCommand ItsEnableLanDiscoveryCommand { get; private set; }

        public DelegateCommand<MouseButtonEventArgs> ItsMouseLeftClickCommand { get; private set; }

        /// <summary>
        /// Services must be stored before Initialize runs, because Initialize triggers a first
        /// rebuild that reads the collections and window services.
        /// </summary>
        [ImportingConstructor]
        public AllClientsViewModel(IEventAggregator eventAggregator, IWiFiCollectionsService wiFiCollections, ICaptureNavigationWindowService captureNavigationWindowService)
        {
            _eventAggregator = eventAggregator;
            _wiFiCollections = wiFiCollections;
            _windowService = captureNavigationWindowService;
            Initialize();
            RegisterForEvents();
        }

        /// <summary>
        /// Background priority lets the rebuild wait behind input and rendering work; 250 ms sets
        /// how long scan-cycle events are gathered before one rebuild.
        /// </summary>
        private void BuildTimer()
        {
            _bindClientCollectionTimer = new DispatcherTimer(DispatcherPriority.Background);
            _bindClientCollectionTimer.Interval = TimeSpan.FromMilliseconds(250);
            _bindClientCollectionTimer.Tick += HandleBindCollectionTimerTick;
        }

        /// <summary>
        /// The view source has to exist before HandleClientsFilterEvent is called, since that call
        /// rebuilds the collection inside DeferRefresh on it. Starting with the Connected filter
        /// shows connected data, the connected network and no IP info.
        /// </summary>
        private void Initialize()
        {
            _clientsToShow = new ObservableCollection<IClientDetails>();
            _channelBandFilter = ChannelBand.TwoFourAndFive;
            ItsShowConnectedDataFlag = true;
            _isLive = true;
            ItsClientsCollectionViewSource = new CollectionViewSource { Source = _clientsToShow };
            ItsClientsCollectionViewSource.IsLiveSortingRequested = true;
            HandleClientsFilterEvent(ClientViewFilters.Connected);

            ItsLinkToClientDetailsCommand = new DelegateCommand<IClientDetails>(CommandLinkToClientDetails);
            ItsNavigateCommand = new DelegateCommand<string>(DoNavigationCommand);
            ItsEnableLanDiscoveryCommand = new DelegateCommand(DoEnableLanDiscoveryCommand);
            ItsMouseLeftClickCommand = new DelegateCommand<MouseButtonEventArgs>(MouseLeftButtonDown);
            // The timer is only started by scan-cycle events, which need the all-clients view to
            // be selected first, so building it last is enough.
            BuildTimer();
        }

        /// <summary>
        /// These subscriptions live as long as the instance; the scan, file and time-range
        /// subscriptions are added and removed in HandleViewTypeSelectedEvent instead.
        /// </summary>
        private void RegisterForEvents()
        {
            _eventAggregator.GetEvent<ViewTypeSelectedEvent>().Subscribe(HandleViewTypeSelectedEvent);

            _eventAggregator.GetEvent<ClientsFilteredEvent>().Subscribe(HandleClientsFilterEvent);

            _eventAggregator
                .GetEvent<LiveStatusChangedEvent>().Subscribe(HandleLiveStatusChanged);

            _eventAggregator
                .GetEvent<ClearViewsRequestEvent>().Subscribe(HandleClearViewRequest);

            _eventAggregator.GetEvent<ChannelBandChangedEvent>().Subscribe(HandleChannelBandChangeRequested);
            _eventAggregator.GetEvent<SearchUpdatedEvent>().Subscribe(OnSearchUpdatedEventHandled);

            _eventAggregator.GetEvent<LanDiscoveryEnabledEvent>().Subscribe(OnLanDiscoveryEnabled);
        }

        /// <summary>
        /// Each token is checked for null first, so calling this again, as every view selection and
        /// Dispose do, is harmless.
        /// </summary>
        private void UnregisterForEvents()
        {
            if (_scanCycleCompletedEventToken != null)
            {
                _eventAggregator.GetEvent<ScanCycleCompletedEvent>().Unsubscribe(_scanCycleCompletedEventToken);
                _scanCycleCompletedEventToken = null;
            }

            if (_fileScanProcessingCompleteEventToken != null)
            {
                _eventAggregator.GetEvent<FileScanProcessingCompleteEvent>().Unsubscribe(_fileScanProcessingCompleteEventToken);
                _fileScanProcessingCompleteEventToken = null;
            }

            if (_captureSelectorTimeRangeChangedEventToken != null)
            {
                _eventAggregator.GetEvent<CaptureSelectorTimeRangeChangedEvent>().Unsubscribe(_captureSelectorTimeRangeChangedEventToken);
                _captureSelectorTimeRangeChangedEventToken = null;
            }
        }

        /// <summary>
        /// Any view selection first drops the per-view subscriptions, so moving to another view
        /// stops rebuilds for this one. Only an unlinked AllClients selection subscribes again,
        /// picking scan cycles or file processing from _isLive, adding the time-range event, and
        /// rebuilding once at once. A linked selection, such as the one CommandLinkToClientDetails
        /// publishes, leaves this view with no per-view subscriptions.
        /// </summary>
        void HandleViewTypeSelectedEvent(ViewTypeSelectedEventArgs args)
        {
            if (args == null) return;

            UnregisterForEvents();

            _selectedViewType = args.ViewType;
            if (args.ViewType != ViewType.AllClients) return;
            if (args.IsLinked) return;

            if (_isLive)
                _scanCycleCompletedEventToken = _eventAggregator.GetEvent<ScanCycleCompletedEvent>().Subscribe(HandleScanCycleCompleted, true);
            else
                _fileScanProcessingCompleteEventToken = _eventAggregator.GetEvent<FileScanProcessingCompleteEvent>().Subscribe(HandleFileScanProcessingComplete);

            _captureSelectorTimeRangeChangedEventToken = _eventAggregator.GetEvent<CaptureSelectorTimeRangeChangedEvent>().Subscribe(HandleTimeRangeChanged, true);

            UpdateClientCollection();
        }

        /// <summary>
        /// Only starts the timer; the rebuild itself runs on the tick. Example: three scan cycles
        /// 100 ms apart start the timer once, the later two see the flag set, and one rebuild runs
        /// about 250 ms after the first.
        /// </summary>
        private void HandleScanCycleCompleted(ScanCycleCompletedEventArgs unused)
        {
            if (!_waitingToRebindCollection)
            {
                _waitingToRebindCollection = true;
                _bindClientCollectionTimer.Start();
            }
        }

        /// <summary>
        /// Stopping first makes the timer one-shot, and clearing the flag lets the next scan cycle
        /// arm it again.
        /// </summary>
        private void HandleBindCollectionTimerTick(object sender, EventArgs e)
        {
            _bindClientCollectionTimer.Stop();
            _waitingToRebindCollection = false;
            UpdateClientCollection();
        }

        #region event handlers

        /// <summary>
        /// Always records the new state so a later view selection picks the right event; the
        /// subscriptions are only swapped while this view is selected. Each branch subscribes to
        /// one source and drops the other, and the null checks keep a repeated status from
        /// subscribing twice.
        /// </summary>
        private void HandleLiveStatusChanged(bool isLive)
        {
            _isLive = isLive;
            if (_selectedViewType != ViewType.AllClients) return;

            if (isLive)
            {
                if (_scanCycleCompletedEventToken == null)
                    _scanCycleCompletedEventToken = _eventAggregator.GetEvent<ScanCycleCompletedEvent>().Subscribe(HandleScanCycleCompleted, true);

                if (_fileScanProcessingCompleteEventToken != null)
                {
                    _eventAggregator.GetEvent<FileScanProcessingCompleteEvent>().Unsubscribe(_fileScanProcessingCompleteEventToken);
                    _fileScanProcessingCompleteEventToken = null;
                }
            }
            else
            {
                if (_scanCycleCompletedEventToken != null)
                {
                    _eventAggregator.GetEvent<ScanCycleCompletedEvent>().Unsubscribe(_scanCycleCompletedEventToken);
                    _scanCycleCompletedEventToken = null;
                }

                if (_fileScanProcessingCompleteEventToken == null)
                    _fileScanProcessingCompleteEventToken = _eventAggregator.GetEvent<FileScanProcessingCompleteEvent>().Subscribe(HandleFileScanProcessingComplete);
            }
        }

        void HandleFileScanProcessingComplete(int totalScans)
        {
            Debug.WriteLine(string.Format("[AllClientsViewModel] File scan processing complete with {0} scans - updating collections", totalScans));
            UpdateClientCollection();
        }

        /// <summary>
        /// Clears the shown list inside DeferRefresh so the view refreshes once; the rebuild after
        /// the next event fills it again from the shared collections.
        /// </summary>
        void HandleClearViewRequest(EventArgs args)
        {
            using (ItsClientsCollectionViewSource.DeferRefresh())
            {
                lock (_lockTarget)
                {
                    _clientsToShow.Clear();
                }
            }
        }

        /// <summary>
        /// Sets the column flags from the filter. For example, All hides connected data, connected
        /// network and IP info; Connected shows the first two; NearbyDevices shows all three. The
        /// rebuild then applies the new filter.
        /// </summary>
        private void HandleClientsFilterEvent(ClientViewFilters filter)
        {
            ItsSelectedViewFilter = filter;

            ItsShowConnectedDataFlag = ItsSelectedViewFilter != ClientViewFilters.All;
            ItsShowConnectedNetworkFlag = ItsSelectedViewFilter == ClientViewFilters.Connected || ItsSelectedViewFilter == ClientViewFilters.NearbyDevices;
            ItsShowIpInfoFlag = ItsSelectedViewFilter == ClientViewFilters.NearbyDevices;

            UpdateClientCollection();
        }

        private void HandleChannelBandChangeRequested(ChannelBand newChannelBand)
        {
            Debug.WriteLine($"[AllClientsViewModel] ChannelBandChangedEvent handled. New ChannelBand: {newChannelBand}");

            if (_channelBandFilter == ChannelBand.All)
            {
                return;
            }

            _channelBandFilter = ChannelBand.All;
            UpdateClientCollection();
        }

        /// <summary>
        /// The search text is sanitized before it is stored, so every later filter check uses the
        /// cleaned form.
        /// </summary>
        private void OnSearchUpdatedEventHandled(string searchString)
        {
            _searchString = SearchHelper.SanitizeSearchString(searchString);
            UpdateClientCollection();
        }

        void HandleTimeRangeChanged(CaptureSelectorTimeRangeChangedEventArgs args)
        {
            UpdateClientCollection();
        }

        #endregion event handlers

        /// <summary>
        /// A null client never passes. The live pause time is read on each call so that filtering
        /// and the timeout check follow the current pause state.
        /// </summary>
        private bool DoesClientPassFilter(IClientDetails client)
        {
            if (client == null) return false;

            var dt = _windowService.GetLivePauseDateTime();
            if (!ClientFilterHelper.DoesPassViewFilter(client, ItsSelectedViewFilter, _channelBandFilter, _searchString, dt)) return false;

            if (ClientExceedsViewTimeout(client)) return false;

            return true;
        }

        /// <summary>
        /// Takes a snapshot of the service's clients first, so the loops below go over a fixed
        /// list. The whole rebuild is inside one DeferRefresh, so the sorted view refreshes once
        /// instead of after every add or remove.
        /// </summary>
        private void UpdateClientCollection()
        {
            var showPacketData = false;
            var clients = _wiFiCollections.ItsClients.Values.ToList();

            lock (_lockTarget)
            {
                using (ItsClientsCollectionViewSource.DeferRefresh())
                {
                    // check for changes to the client collection from WiFiCollectionsService
                    foreach (var newClient in clients)
                    {
                        if (DoesClientPassFilter(newClient))
                        {
                            // Contains stops duplicates when the same client object is seen on
                            // later rebuilds.
                            if (!_clientsToShow.Contains(newClient) && !ClientExceedsViewTimeout(newClient))
                            {
                                _clientsToShow.Add(newClient);
                            }
                        }

                        // Take the network name from the connected BSSID when the client has none
                        if (string.IsNullOrEmpty(newClient.ItsSsid) && newClient.ItsConnectedBssid != null)
                        {
                            // This writes to the shared client object, so other consumers of the
                            // collections service also see the filled-in network name.
                            newClient.ItsSsid = newClient.ItsConnectedBssid.ItsSsid;
                        }

                        // Determine if one client has Packets data
                        if (newClient.ItsConnectedBssid != null)
                        {
                            // Checked for every client in the snapshot, filtered or not, so the
                            // packet columns show if any known client has a connected BSSID.
                            showPacketData = true;
                        }
                    }

                    var clientsToRemove = new List<IClientDetails>();
                    foreach (var client in _clientsToShow)
                    {
                        // A shown client is kept only if it has at least one packet, still passes
                        // the filters, has not timed out and is still in the service's clients.
                        // This also holds for clients added just above, so a zero-packet client
                        // added in this pass is removed again straight away.
                        if (client.ItsPackets > 0 && DoesClientPassFilter(client) && !ClientExceedsViewTimeout(client)
                            && _wiFiCollections.ItsClients.ContainsKey(client.ItsBssidKey.Bssid))
                        {
                            var connectedBssid = client.ItsConnectedBssid;
                            // A client with no connected BSSID is kept; otherwise its BSSID must
                            // still be known, and its network name, if any, must still be a known
                            // network.
                            if (connectedBssid == null || _wiFiCollections.ItsBssids.ContainsKey(connectedBssid.ItsBssidKey.Bssid))
                            {
                                var ssid = connectedBssid?.ItsSsid;
                                if (ssid == null || _wiFiCollections.ItsNetworks.ContainsKey(ssid))
                                {
                                    continue;
                                }
                            }
                        }

                        // Removals are gathered first and applied afterward, because removing
                        // items from _clientsToShow while going through it would break the
                        // enumeration.
                        clientsToRemove.Add(client);
                    }

                    // remove the clients we should not display
                    foreach (var clientToRemove in clientsToRemove)
                    {
                        _clientsToShow.Remove(clientToRemove);
                    }
                }

                ItsShowPacketDataFlag = showPacketData;
                // The NearbyDevices filter shows the table only when LAN discovery is on; the
                // other filters show it when any client has packet data.
                ItsShowClientTableFlag = ItsSelectedViewFilter == ClientViewFilters.NearbyDevices ? ItsLanDiscoveryEnabledFlag : showPacketData;
            }
        }

        private bool ClientExceedsViewTimeout(IClientDetails client)
        {
            // Combines the client's first- and last-heard times with the configured timeout in
            // seconds and the live pause time.
            return ClientFilterHelper.ExceedsViewTimeout(client.ItsFirstHeard, client.ItsLastHeard, _windowService.GetViewTimeoutSec(), _windowService.GetLivePauseDateTime());
        }

        private void OnLanDiscoveryEnabled(bool enableDiscovery)
        {
            SetLanDiscoveryEnabled(enableDiscovery);
        }

        private void DoEnableLanDiscoveryCommand()
        {
            SetLanDiscoveryEnabled(true, true);
        }

        /// <summary>
        /// The early return makes repeated calls with the same value do nothing. It also ends the
        /// loop when the command publishes the event: this instance's OnLanDiscoveryEnabled
        /// receives true, finds the flag already true and returns. Only calls from the command
        /// publish, so changes that arrive through the event are not published again.
        /// </summary>
        private void SetLanDiscoveryEnabled(bool whetherToDiscover, bool fromViewModel = false)
        {
            if (ItsLanDiscoveryEnabledFlag == whetherToDiscover)
            {
                return;
            }

            ItsLanDiscoveryEnabledFlag = whetherToDiscover;
            if (ItsLanDiscoveryEnabledFlag)
            {
                foreach (var discoveryService in networkDiscoveryServices)
                {
                    discoveryService.StartDiscoveringLocalNetworkDevices();
                }
            }
            else
            {
                foreach (var discoveryService in networkDiscoveryServices)
                {
                    discoveryService.StopDiscoveringLocalNetworkDevices();
                }
            }

            if (fromViewModel)
            {
                _eventAggregator.GetEvent<LanDiscoveryEnabledEvent>().Publish(ItsLanDiscoveryEnabledFlag);
            }
        }

        /// <summary>
        /// Walks up the visual tree from the clicked element to the nearest DataGridRow and, if
        /// that row's item is a client, opens its details. Clicks outside a row, or on rows holding
        /// something else, do nothing.
        /// </summary>
        private void MouseLeftButtonDown(MouseButtonEventArgs args)
        {
            var sourceObject = args.OriginalSource as DependencyObject;

            while (sourceObject != null && !(sourceObject is System.Windows.Controls.DataGridRow))
            {
                sourceObject = VisualTreeHelper.GetParent(sourceObject);
            }

            var clientDetails = (sourceObject as System.Windows.Controls.DataGridRow) == null
                ? null
                : (sourceObject as System.Windows.Controls.DataGridRow).Item as IClientDetails;

            if (clientDetails != null)
            {
                CommandLinkToClientDetails(clientDetails);
            }
        }

        /// <summary>
        /// Link to client details view.
        /// </summary>
        /// <param name="clientDetails"></param>
        private void CommandLinkToClientDetails(IClientDetails clientDetails)
        {
            // Only clients connected to a BSSID can be opened. The linked BssidDetails view
            // selection is published before the client, so subscribers have already switched views
            // when the client arrives; this instance also drops its own per-view subscriptions on
            // that selection.
            if (clientDetails.ItsConnectedBssid != null)
            {
                _eventAggregator.GetEvent<ViewTypeSelectedEvent>().Publish(new ViewTypeSelectedEventArgs(ViewType.BssidDetails, true));
                _eventAggregator.GetEvent<StateChangeRequestScanClientEvent>().Publish(clientDetails);
            }
        }

        /// <summary>
        /// A null or empty access point does nothing; otherwise navigation goes to the RadioDetails
        /// target.
        /// </summary>
        private void DoNavigationCommand(string navigationAccessPoint)
        {
            if (!string.IsNullOrEmpty(navigationAccessPoint))
                NavigationHandler.Navigate(navigationAccessPoint, "RadioDetails");
        }

        #region IDisposable impl

        /// <summary>
        /// Stops any pending batched rebuild and drops the per-view subscriptions.
        /// </summary>
        public void Dispose()
        {
            _bindClientCollectionTimer?.Stop();
            UnregisterForEvents();
        }

        #endregion IDisposable impl


    }
}
