/*
 * Keeps the Wi‑Fi table data (ESSID rows and radio rows) current on a background thread and
 * publishes it through the event aggregator. The thread polls the Wi‑Fi data model, filters the
 * network groups and builds table rows. Each row carries graph, color, connected and starred flags
 * taken from shared state. Event handlers keep that state up to date: a display mode for each
 * group type, the connected MAC address, a BSSID‑to‑SSID map, the starred network and a
 * selection‑changed flag. The constructor creates the table data, reads the display mode from
 * settings and starts the thread, and only then subscribes to events. Dispose unsubscribes and
 * stops the thread; three lock objects guard the table data, the filtering step and the map.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Device.Location;
using System.Linq;
using System.Threading;
using Ninject;
using RalnoVan.Diagnostics;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Diagnostics.Thread;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Interface;
using RalnoVan.Local.Wifi;
using RalnoVan.Local.Wifi.Event;
using RalnoVan.Model;
using RalnoVan.Filters;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.Resources.Properties;
using RalnoVan.Wifi.Filters.Controllers;
using RalnoVan.View;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Windows.Events;
using RalnoVan.WiFi.Events;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Enum;
using RalnoVan.Event;

namespace RalnoVan.Controller
{
    using Settings = RalnoVan.Properties.Settings;

    public partial class WifiController : IDisposable
    {
        #region Fields

        /// <summary>
        /// Stays false until the worker thread has published the table once without rebuilding it;
        /// Reset clears it, so the next loop pass publishes again.
        /// </summary>
        private bool _dataWindowStoreHasData = false;
        /// <summary>
        /// Set by the WifiDataAlteredEvent handler and read and cleared by the worker thread, so
        /// each change causes one rebuild on the next pass that finds data.
        /// </summary>
        private bool _dataWindowSelectionHasChanged = false;

        private readonly SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
        private SubscriptionToken _dataUpdatedSubscriptionToken;
        /// <summary>
        /// Last lists published by UpdateNetworkToElementsMap: distinct SSIDs joined with vendor
        /// names, and all BSSID strings.
        /// </summary>
        protected List<string> _currentSsidVendorList;
        protected List<string> _currentMacAddressList;
        private readonly WifiFiltersController _wifiFiltersController;
        private readonly WifiServicesContainer _wifiServicesContainer;
        private readonly IDataModel _wispyDataModel;
        /// <summary>
        /// Updated from ConnectedMacAddressChangedEvent; while it is null, every connected check
        /// returns false.
        /// </summary>
        private IMacAddress _connectedMacAddress;
        private SubscriptionToken _connectedMacSubscriptionToken;

        /// <summary>
        /// Display mode remembered for each group type. Selected lets each row's decoration decide
        /// graphing, while All and None override every row.
        /// </summary>
        private CollectionDisplayModeEnum _wifiDisplayModeGroupTypeEssid;
        private CollectionDisplayModeEnum _wifiDisplayModeGroupTypeRadio;
        private SubscriptionToken _displayModeChangedSubscriptionToken;
        private SubscriptionToken _groupTypeChangedSubscriptionToken;
        private SubscriptionToken _apListChangedSubscriptionToken;
        private readonly IDecoratedWiFiDataProvider _decorator;
        /// <summary>
        /// Maps each known BSSID to its SSID so ESSID rows can be marked as connected. It is locked
        /// on itself because the event handler and the worker thread both use it.
        /// </summary>
        private Dictionary<IMacAddress, String> _bssidSsidDictionary;
        private INetworkDataGroup _selectedSavedNetwork;
        /// <summary>
        /// Held while the filters controller runs, so filtering and row loading in
        /// HasFilteredNetworks and UpdateWifiData never interleave.
        /// </summary>
        private readonly object _dataUpdateRequestLock = new object();

        #endregion Fields

        #region Properties
        public IEventAggregator ItsEventAggregator { get; set; }
        public bool ItsWifiAdapterSelectedFlag { get; set; }

        protected IDataModel ItsWifiDataModel { get; set; }
        protected IDataWindow ItsWifiDataWindow { get; set; }
        public WifiFiltersController ItsWifiFiltersController => _wifiFiltersController;
        public WifiTableData ItsWifiTableData { get; private set; }
        /// <summary>
        /// Guards replacement of ItsWifiTableData and writes to its row collections.
        /// </summary>
        private object ItsWifiTableDataLock { get; set; }
        private Thread ItsWifiThread { get; set; }
        public IDataModel WispyDataModel => _wispyDataModel;
        #endregion Properties

        #region Constructors

        /// <summary>
        /// The Named attributes pick the "Wifi" and "Sweep" bindings for the two data models and
        /// the "Wifi" binding for the data window.
        /// </summary>
        public WifiController(IEventAggregator eventAggregator, SelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer,
            [Named("Wifi")] IDataModel wifiDataModel,
            [Named("Sweep")] IDataModel wispyDataModel, [Named("Wifi")] IDataWindow wifiDataWindow,
            WifiFiltersController wifiFiltersController, WifiServicesContainer wifiServicesContainer, IDecoratedWiFiDataProvider decoratedWiFiDataProvider)
        {
            ItsEventAggregator = eventAggregator;
            _selectedGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
            ItsWifiDataModel = wifiDataModel;
            ItsWifiDataWindow = wifiDataWindow;
            ItsWifiTableDataLock = new object();
            ItsWifiAdapterSelectedFlag = false;
            _wispyDataModel = wispyDataModel;
            _wifiFiltersController = wifiFiltersController;
            _wifiServicesContainer = wifiServicesContainer;
            _decorator = decoratedWiFiDataProvider;
            _bssidSsidDictionary = new Dictionary<IMacAddress, String>();

            // Prepare starts the worker thread, so the thread is already running before the
            // subscriptions below exist.
            Prepare();
            SubscribeToEvents();
        }
        #endregion Constructors

        /// <summary>
        /// Maps the saved header checkbox state to a display mode (-1 None, 0 Selected, 1 All) and
        /// applies it to the table controller and to both group types. Any other value leaves all
        /// three unchanged.
        /// </summary>
        protected virtual void InitializeWifiDisplayMode()
        {
            // The table controller is resolved from the global kernel rather than injected.
            WifiTableController controller = DependencyInjection.Instance.ItsKernel.Get<WifiTableController>();

            switch (Settings.Default.HeaderCheckboxCheckState)
            {
                case -1:
                    controller.ItsWifiDisplayMode = _wifiDisplayModeGroupTypeEssid = _wifiDisplayModeGroupTypeRadio = CollectionDisplayModeEnum.None;
                    break;
                case 0:
                    controller.ItsWifiDisplayMode = _wifiDisplayModeGroupTypeEssid = _wifiDisplayModeGroupTypeRadio = CollectionDisplayModeEnum.Selected;
                    break;
                case 1:
                    controller.ItsWifiDisplayMode = _wifiDisplayModeGroupTypeEssid = _wifiDisplayModeGroupTypeRadio = CollectionDisplayModeEnum.All;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// When the group tab changes, republishes the mode remembered for that group so listeners
        /// show it. Every type other than ESSID uses the radio mode.
        /// </summary>
        private void UpdateDisplayMode(SingleEventArgs<GroupType> e)
        {
            var type = e.ItsValue;
            switch (type)
            {
                case GroupType.ESSID:
                    ItsEventAggregator.GetEvent<WifiDisplayModeChangedEvent>().Publish(_wifiDisplayModeGroupTypeEssid);
                    break;
                default:
                    ItsEventAggregator.GetEvent<WifiDisplayModeChangedEvent>().Publish(_wifiDisplayModeGroupTypeRadio);
                    break;
            }
        }

        /// <summary>
        /// Stores a published mode for whichever group type is selected now. This controller
        /// publishes the same event itself, so its own publications come back here. For example,
        /// checking a row while the ESSID mode is All publishes Selected, and the ESSID field
        /// becomes Selected.
        /// </summary>
        private void FetchWifiDisplayMode(CollectionDisplayModeEnum displayMode)
        {
            if (_selectedGroupTypeSynchronizer.ItsSelectedGroupType == GroupType.ESSID)
            {
                _wifiDisplayModeGroupTypeEssid = displayMode;
            }
            else
            {
                _wifiDisplayModeGroupTypeRadio = displayMode;
            }
        }

        private void StoreActiveMacAddress(IMacAddress newMacAddress)
        {
            // The field is replaced only when the address differs, so an equal address keeps the
            // stored instance.
            if (_connectedMacAddress == null || !_connectedMacAddress.Equals(newMacAddress))
            {
                _connectedMacAddress = newMacAddress;
            }
        }

        /// <summary>
        /// Gets called when IController receives an UpdateStarredNetworkEvent
        /// </summary>
        private void StoreStarredNetwork(INetworkDataGroup group)
        {
            _selectedSavedNetwork = group;
        }


        /// <summary>
        /// Gets called when IController receives a StarredNetworkChangeRequestEvent
        /// </summary>
        private void LoadStarredNetwork(INetworkDataGroup group)
        {
            _selectedSavedNetwork = group;
        }

        #region Private Methods
        /// <summary>
        /// Gets called when IController receives an ApCheckedEvent. Ap given in wifiTableRow parameter
        /// </summary>
        /// <param name="args">ApCheckedEventArgs containing a wifiTableRow which has a list of Aps</param>
        private void SetFlagOnApRow(ApCheckedEventArgs args)
        {
            // Only the first access point of the row's group is used to look up or create its
            // decoration.
            var ap = args.ItsWifiTableRow.ItsGroupApList.FirstOrDefault();

            if (ap == null)
            {
                return;
            }

            WifiDataDecoration decoration;

            switch (_selectedGroupTypeSynchronizer.ItsSelectedGroupType)
            {
                case GroupType.ESSID:

                    // Try to add a new essid
                    decoration = _decorator.TryAddDecoratedEssid(ap);

                    // Leaving All or None first sets every decorated ESSID to graph all or
                    // nothing, then switches to Selected. Later checks start from what was
                    // visible; for example, from All every ESSID keeps graphing.
                    if (_wifiDisplayModeGroupTypeEssid != CollectionDisplayModeEnum.Selected)
                    {
                        bool displayAll = _wifiDisplayModeGroupTypeEssid == CollectionDisplayModeEnum.All;
                        _decorator.UpdateDecoratedEssidsDisplayMode(displayAll);

                        // Reset the Graph Display Mode
                        ItsEventAggregator.GetEvent<WifiDisplayModeChangedEvent>().Publish(CollectionDisplayModeEnum.Selected);
                    }
                    break;

                default:

                    // Try to add a new radio
                    decoration = _decorator.TryAddDecoratedRadio(ap);

                    // Same conversion for radios: the bulk state from All or None becomes the
                    // starting point for per-row selection.
                    if (_wifiDisplayModeGroupTypeRadio != CollectionDisplayModeEnum.Selected)
                    {
                        bool displayAll = _wifiDisplayModeGroupTypeRadio == CollectionDisplayModeEnum.All;
                        _decorator.UpdateDecoratedRadiosDisplayMode(displayAll);

                        // Reset the Graph Display Mode
                        ItsEventAggregator.GetEvent<WifiDisplayModeChangedEvent>().Publish(CollectionDisplayModeEnum.Selected);
                    }
                    break;
            }

            // Update the checked state of the AP we are loading
            decoration.IsGraphing = args.ItsWifiTableRow.ItsGraphFlag;
        }

        /// <summary>
        /// In Selected mode with no decorated entry graphing, publishes None. For example,
        /// unchecking the last graphed ESSID switches the graph to None. In All or None mode
        /// nothing is published.
        /// </summary>
        private void SetGraphDisplayMode()
        {
            int graphableNetworks = 0;

            switch (_selectedGroupTypeSynchronizer.ItsSelectedGroupType)
            {
                case GroupType.ESSID:
                    if (_wifiDisplayModeGroupTypeEssid == CollectionDisplayModeEnum.Selected)
                    {
                        graphableNetworks += _decorator.CalculateNumOfGraphableEssids();
                        if (graphableNetworks == 0)
                        {
                            ItsEventAggregator.GetEvent<WifiDisplayModeChangedEvent>().Publish(CollectionDisplayModeEnum.None);
                        }
                    }
                    break;

                default:
                    if (_wifiDisplayModeGroupTypeRadio == CollectionDisplayModeEnum.Selected)
                    {
                        graphableNetworks += _decorator.CalculateNumOfGraphableRadios();
                        if (graphableNetworks == 0)
                        {
                            ItsEventAggregator.GetEvent<WifiDisplayModeChangedEvent>().Publish(CollectionDisplayModeEnum.None);
                        }
                    }
                    break;
            }
        }

        private void FlushWifiTableController(EventArgs args)
        {
            // Clears the shared instance in place, so holders of the published reference also see
            // it empty.
            lock (ItsWifiTableDataLock)
            {
                ItsWifiTableData.Clear();
            }
            // Add this so if there are no Aps present in the network, this will get called
            ItsEventAggregator.GetEvent<WifiDataAvailableEvent>().Publish(new WifiTableRowListEventArgs(ItsWifiTableData, ItsWifiAdapterSelectedFlag));
        }

        private void CleanBackgroundThread()
        {
            // Interrupting wakes the thread from Sleep and raises ThreadInterruptedException
            // inside Run. If the thread has not ended after 500 ms it is aborted.
            var wifiThread = ItsWifiThread;
            if (wifiThread != null)
            {
                ItsWifiThread.Interrupt();
                // Do not wait forever
                if (!ItsWifiThread.Join(500))
                {
                    ItsWifiThread.Abort();
                }
            }
        }
        #endregion Methods

        #region Public Methods
        public void Dispose()
        {
            // Handlers are removed before the thread stops, so no handler updates state during
            // shutdown.
            UnsubscribeFromEvents();
            CleanBackgroundThread();
        }

        public void Flush()
        {
            // Replaces the instance rather than clearing it. References published earlier keep
            // their old rows, and later publications carry the new object.
            lock (ItsWifiTableDataLock)
            {
                ItsWifiTableData = new WifiTableData();
            }
        }

        public void Reset()
        {
            // The next loop pass publishes the current table without rebuilding it.
            _dataWindowStoreHasData = false;
        }

        #endregion Public Methods

        private void OnActiveSessionChanged(RalnoVan.Model.DataWindowDataEventArgs<IDataElement> args)
        {
            // A null event argument is ignored; any other argument marks the selection as changed
            // for the worker thread.
            if (args == null)
            {
                return;
            }

            _dataWindowSelectionHasChanged = true;
        }

        #region Thread Methods
        private void Prepare()
        {
            // The table data must exist before the thread can publish it. The display mode must be
            // set before SetGraphDisplayMode reads it, and the thread starts last.
            ItsWifiTableData = new WifiTableData();
            InitializeWifiDisplayMode();
            SetGraphDisplayMode();
            InitializeSync();
        }

        /// <summary>
        /// Tokens are kept for the subscriptions that UnsubscribeFromEvents removes.
        /// </summary>
        private void SubscribeToEvents()
        {
            // Listen for APs getting checked in the table
            ItsEventAggregator.GetEvent<ApCheckedEvent>().Subscribe(SetFlagOnApRow);

            // Listen for changes in the Wifi Display Mode
            _displayModeChangedSubscriptionToken = ItsEventAggregator.GetEvent<WifiDisplayModeChangedEvent>().Subscribe(FetchWifiDisplayMode, true);

             // Listen for changes in the active data window
            _dataUpdatedSubscriptionToken = ItsEventAggregator.GetEvent<WifiDataAlteredEvent>().Subscribe(OnActiveSessionChanged, true);

            // Listen for if the Filters changed
            ItsEventAggregator.GetEvent<FiltersUpdatedEvent>().Subscribe(FlushWifiTableController);

            // Connected Mac Address Changed
            _connectedMacSubscriptionToken = ItsEventAggregator.GetEvent<ConnectedMacAddressChangedEvent>().Subscribe(StoreActiveMacAddress, true);

            // Listen for if the GroupType Tab changed
            _groupTypeChangedSubscriptionToken = ItsEventAggregator.GetEvent<GroupTypeChangedEvent>().Subscribe(UpdateDisplayMode, true);

            // Subscribe to changes in the APs so we can keep the BSSID to SSID map up to date
            _apListChangedSubscriptionToken = ItsEventAggregator.GetEvent<AccessPointsChangedEvent>().Subscribe(UpdateBRSsidDictionary, true);

            // Subscribe to listen for if a network gets starred
            ItsEventAggregator.GetEvent<StarredNetworkUpdatedEvent>().Subscribe(StoreStarredNetwork);

            // Subscribe to listen for if the edit network window tries to star a network
            ItsEventAggregator.GetEvent<StarredNetworkChangeRequestEvent>().Subscribe(LoadStarredNetwork);
        }

        private void UnsubscribeFromEvents()
        {
            ItsEventAggregator.GetEvent<WifiDataAlteredEvent>().Unsubscribe(_dataUpdatedSubscriptionToken);
            ItsEventAggregator.GetEvent<ConnectedMacAddressChangedEvent>().Unsubscribe(_connectedMacSubscriptionToken);
            ItsEventAggregator.GetEvent<WifiDisplayModeChangedEvent>().Unsubscribe(_displayModeChangedSubscriptionToken);
            ItsEventAggregator.GetEvent<GroupTypeChangedEvent>().Unsubscribe(_groupTypeChangedSubscriptionToken);
            ItsEventAggregator.GetEvent<AccessPointsChangedEvent>().Unsubscribe(_apListChangedSubscriptionToken);
        }

        /// <summary>
        /// Creates Wifi thread whose name is WifiDataModel
        /// </summary>
        private void InitializeSync()
        {
            // The thread runs Run until it is interrupted or aborted by CleanBackgroundThread.
            ItsWifiThread = new Thread(Run)
            {
                Name = WifiControllerResources.WifiDataModelThreadName
            };
            ItsWifiThread.Start();
        }

        /// <summary>
        /// Run method for the Wifi controller thread. bulk of the thread that updates the tables
        /// wheneve new data comes in.
        /// </summary>
        private void Run()
        {
            try
            {
                // Registers this thread with the registry; the finally block unregisters it on
                // every exit.
                ThreadRegistry threadRegistry = ThreadRegistry.Instance;
                threadRegistry.AddThread();
                while (true)
                {
                    // With no Wi‑Fi model or no active session, the loop retries every second and
                    // does nothing else.
                    if (!ItsWifiDataWindowAndSessionExists())
                    {
                        Thread.Sleep(1000);
                        continue;
                    } // end if

                    // Data counts only when the data window is of type View and the active session
                    // has elements.
                    bool hasData = DataWindowProvider.GetDataWindowType() == DataModelType.View &&
                        ItsWifiDataModel.ActiveSessionHasDataElements();

                    // Make sure the the selection changed flag is triggered
                    // only once when new data comes in
                    bool selectionChanged = false;
                    // One pass, case by case. If the selection changed and data exists, the table
                    // is rebuilt, published and the flag cleared. Otherwise, if nothing has been
                    // published since start or Reset, the current table is published unchanged. A
                    // set flag with no data waits for data.
                    if (_dataWindowSelectionHasChanged && hasData)
                    {
                        _dataWindowSelectionHasChanged = false;
                        selectionChanged = true;
                        RefreshWifiData(false);
                    }
                    else if (!_dataWindowStoreHasData)
                    {
                        RefreshWifiData(true);
                        _dataWindowStoreHasData = true;
                    }

                    // Unless this pass already rebuilt, the table is rebuilt whenever data exists
                    // and the filters leave any network. With steady data this means a rebuild
                    // about every 1.5 seconds.
                    if (!selectionChanged && hasData && HasFilteredNetworks())
                    {
                        RefreshWifiData(false);
                    }
                    Thread.Sleep(1500);
                } // end while
            } // end try
            catch (ThreadInterruptedException)
            {
                return;
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            finally
            {
                ThreadRegistry.Instance.RemoveThread();
            }
        } // end method

        /// <summary>
        /// With skipUpdate true, the current table is published without being rebuilt. The shared
        /// instance itself is published, not a copy.
        /// </summary>
        private void RefreshWifiData(bool skipUpdate = false)
        {
            if (!skipUpdate)
            {
                UpdateWifiData();
            }
            ItsEventAggregator.GetEvent<WifiDataAvailableEvent>().Publish(new WifiTableRowListEventArgs(ItsWifiTableData, ItsWifiAdapterSelectedFlag));
        }

        #region Updater Thread Methods

        /// <summary>
        /// Checks if active session and wifi data model is not null
        /// </summary>
        private bool ItsWifiDataWindowAndSessionExists()
        {
            // Both the model and its active session must exist before the loop reads any data.
            return ItsWifiDataModel != null && ItsWifiDataModel.ItsActiveSession != null;
        }

        /// <summary>
        /// Builds one ESSID row per network, skipping null networks, groups with null members and
        /// empty groups. The first member is the key for the decoration that supplies the row's
        /// graph flag and color.
        /// </summary>
        private void LoadWifiData(IEnumerable<INetworkDataGroup> networks)
        {
            if (networks == null)
            {
                return;
            }

            ObservableCollection<IWifiTableRow> wifiTableRows = new ObservableCollection<IWifiTableRow>();
            try
            {
                foreach (var network in networks)
                {
                    if (network != null)
                    {
                        if (network.ItsMembers == null)
                        {
                            continue;
                        }

                        var wifiTableRow = new WifiTableRow(network);
                        var ap = network.ItsMembers.FirstOrDefault();

                        if (ap == null)
                        {
                            continue;
                        }

                        var decoration = _decorator.TryAddDecoratedEssid(ap);

                        wifiTableRow.ItsGraphFlag = decoration.IsGraphing;
                        wifiTableRow.ItsColor = decoration.ItsColor;

                        // In All or None mode the display mode overrides the decoration. For
                        // example, with All every row graphs whatever its decoration says.
                        if (_wifiDisplayModeGroupTypeEssid != CollectionDisplayModeEnum.Selected)
                        {
                            wifiTableRow.ItsGraphFlag = _wifiDisplayModeGroupTypeEssid == CollectionDisplayModeEnum.All;
                        }

                        wifiTableRow.ItsConnectedFlag = IsConnectedApEssid(network);
                        wifiTableRow.ItsStarredNetworkFlag = IsSelectedSavedNetwork(network);
                        wifiTableRows.Add(wifiTableRow);
                    }
                }
            }
            catch (NullReferenceException)
            {
            }

            // The whole collection is swapped under the lock, so readers see either the old list
            // or the new one.
            lock (ItsWifiTableDataLock)
            {
                ItsWifiTableData.ItsEssidRows = wifiTableRows;
            }
        }

        /// <summary>
        /// Same as LoadWifiData for radio groups, but it also updates each member's connected flag
        /// before building the row.
        /// </summary>
        private void LoadRadioData(IEnumerable<INetworkDataGroup> networks)
        {
            if (networks == null)
            {
                return;
            }

            ObservableCollection<IWifiTableRow> wifiTableRows = new ObservableCollection<IWifiTableRow>();
            try
            {
                foreach (var network in networks)
                {
                    if (network != null)
                    {
                        if (network.ItsMembers == null)
                        {
                            continue;
                        }

                        // Runs before the empty-group check; an empty member list just leaves the
                        // loop with nothing to mark.
                        MarkConnectedAccessPoints(network);

                        var wifiTableRow = new WifiTableRow(network);
                        var ap = network.ItsMembers.FirstOrDefault();

                        if (ap == null)
                        {
                            continue;
                        }

                        var decoration = _decorator.TryAddDecoratedRadio(ap);

                        wifiTableRow.ItsGraphFlag = decoration.IsGraphing;
                        wifiTableRow.ItsColor = decoration.ItsColor;

                        if (_wifiDisplayModeGroupTypeRadio != CollectionDisplayModeEnum.Selected)
                        {
                            wifiTableRow.ItsGraphFlag = _wifiDisplayModeGroupTypeRadio == CollectionDisplayModeEnum.All;
                        }

                        wifiTableRow.ItsConnectedFlag = IsConnectedApRadio(network);
                        wifiTableRow.ItsStarredNetworkFlag = IsSelectedSavedNetwork(network);
                        wifiTableRows.Add(wifiTableRow);
                    }
                }
            }
            catch (NullReferenceException)
            {
            }

            lock (ItsWifiTableDataLock)
            {
                ItsWifiTableData.ItsRadioRows = wifiTableRows;
            }
        }

        /// <summary>
        /// Publishes an event that updates the SSid and BssidElements. 
        /// </summary>
        internal void UpdateNetworkToElementsMap()
        {
            try
            {
                var accessPointsList = GetNetworkDataCollection();
                var vendorList = accessPointsList.Select(ap => ap.ItsVendorName).Distinct();

                _currentSsidVendorList =
                    accessPointsList.Select(ap => ap.ItsSsid).Distinct().Union(vendorList).ToList();
                _currentMacAddressList = accessPointsList.Select(ap => ap.ItsBssid.ItsStringValue).ToList();
                ItsEventAggregator.GetEvent<CurrentSsidVendorListUpdatedEvent>().Publish(_currentSsidVendorList);
                ItsEventAggregator.GetEvent<CurrentMacAddressListUpdatedEvent>().Publish(_currentMacAddressList);
            }
            catch (NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Get Accesspoints from the IAccessPoint repository.
        /// </summary>
        /// <returns>List of all AccessPoints in the store</returns>
        protected virtual List<IAccessPoint> GetNetworkDataCollection()
        {
            // Null entries from the store are dropped; the method is virtual so subclasses can
            // supply another source.
            return _wifiServicesContainer.ItsAccessPointStore.GetNetworkDataCollection().Where(ap => ap != null).ToList();
        }

        /// <summary>
        /// Returns true if either the filtered ESSID groups or the filtered radio groups contain
        /// anything.
        /// </summary>
        private bool HasFilteredNetworks()
        {
            var rawEssids = _wifiServicesContainer.ItsNetworkDataProvider.GetAllEssidGroups();
            var rawRadios = _wifiServicesContainer.ItsNetworkDataProvider.GetAllRadioGroups();
            lock (_dataUpdateRequestLock)
            {
                IEnumerable<INetworkDataGroup> essids = _wifiFiltersController.Filter(rawEssids);
                IEnumerable<INetworkDataGroup> radios = _wifiFiltersController.Filter(rawRadios);
                if (essids.Any())
                {
                    return true;
                }
                if (radios.Any())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        private void UpdateWifiData()
        {
            // Raw groups are fetched outside the lock. Filtering, row loading and the graph mode
            // check run inside it, and the lists are published after it is released.
            var rawEssids = _wifiServicesContainer.ItsNetworkDataProvider.GetAllEssidGroups();
            var rawRadios = _wifiServicesContainer.ItsNetworkDataProvider.GetAllRadioGroups();
            lock (_dataUpdateRequestLock)
            {
                IEnumerable<INetworkDataGroup> essids = _wifiFiltersController.Filter(rawEssids);
                IEnumerable<INetworkDataGroup> radios = _wifiFiltersController.Filter(rawRadios);
                LoadWifiData(essids);
                LoadRadioData(radios);
                SetGraphDisplayMode();
            }
            UpdateNetworkToElementsMap();
        }

        // Flags the access points of the network whose BSSID matches the connected Mac Address
        private void MarkConnectedAccessPoints(INetworkDataGroup network)
        {
            // Copied to a local so a concurrent change from the event handler can't switch
            // addresses partway through the loop.
            var connectedMacAddress = _connectedMacAddress;

            foreach (var ap in network.ItsMembers)
            {
                if (ap == null || ap.ItsBssid == null)
                {
                    continue;
                }

                // Compares the numeric forms and sets every member's flag, so members that no
                // longer match are set back to false.
                ap.ItsConnectedFlag = connectedMacAddress != null &&
                    ap.ItsBssid.ItsUlongValue == connectedMacAddress.ItsUlongValue;
            }
        }

        // Checks to see if the selected network is connected to the active network adapter's Mac Address
        private bool IsConnectedApEssid(INetworkDataGroup network)
        {
            // An ESSID row is connected when the map holds an SSID for the connected BSSID that
            // equals the first member's SSID. For example, if the connected BSSID maps to "Home",
            // the "Home" group is connected.
            if (_connectedMacAddress == null)
                return false;
            lock (_bssidSsidDictionary)
            {
                if (_bssidSsidDictionary.ContainsKey(_connectedMacAddress) &&
                    _bssidSsidDictionary[_connectedMacAddress] == network.ItsMembers.First().ItsSsid)
                    return true;
            }

            return false;
        }

        // Checks to see if the selected network is connected to the active network adapter's Mac Address
        private bool IsConnectedApRadio(INetworkDataGroup network)
        {
            // A radio row is connected when the connected address's string form equals the first
            // member's BSSID string.
            if (_connectedMacAddress == null)
                return false;
            else if (_connectedMacAddress.ItsStringValue == network.ItsMembers.First().ItsBssid.ItsStringValue)
                return true;

            return false;
        }

        private bool IsSelectedSavedNetwork(INetworkDataGroup network)
        {
            // Without a starred network, or for a null network, nothing is marked as starred;
            // otherwise the identifiers are compared.
            if (_selectedSavedNetwork == null || network == null)
            {
                return false;
            }
            else if (network.ItsIdentifier == _selectedSavedNetwork.ItsIdentifier)
                return true;

            return false;
        }
        #endregion Updater Thread Methods
        private void UpdateBRSsidDictionary(AccessPointsChangedEventArgs accessPointsChangedArgs)
        {
            // Uses the same lock as IsConnectedApEssid. New BSSIDs are added only if absent, so an
            // existing entry keeps its first SSID. Removals run after additions, so an access
            // point in both lists ends up removed.
            lock (_bssidSsidDictionary)
            {
            foreach (var ap in accessPointsChangedArgs.ItsNewAccessPoints)
            {
                if (_bssidSsidDictionary.ContainsKey(ap.ItsBssid) == false)
                {
                    _bssidSsidDictionary.Add(ap.ItsBssid, ap.ItsSsid);
                }
            }
            
            foreach (var ap in accessPointsChangedArgs.ItsRemovedAccessPoints)
            {
                if (_bssidSsidDictionary.ContainsKey(ap.ItsBssid))
                {
                    _bssidSsidDictionary.Remove(ap.ItsBssid);
                }
            }
            }

        }
        #endregion Methods

    }
}
