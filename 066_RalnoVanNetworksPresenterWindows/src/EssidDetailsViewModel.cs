/*
 * Shows the BSSIDs of one selected ESSID in a sorted, searchable table, and keeps that table in
 * sync with scan results. The constructor builds the commands and a CollectionViewSource over a
 * private ObservableCollection, then subscribes to aggregator events. When scanning starts, the
 * ESSID comes from the ScanningStateModel and FindBssidDetails fills the table. It then refills
 * the table on each scan cycle and on each change of analysis time range. Reduced-neighbor BSSIDs
 * come from the global BSSID dictionary and are marked with ItsRnrBssidFlag. A single lock object
 * guards the collection wherever it is changed or copied to the clipboard.
 */
using System  ;
using System . Collections . Generic ;
using System . Collections . ObjectModel  ;
using System . ComponentModel ;
using System . ComponentModel . Composition ;
using System . Linq ;
using System . Text ;
using System . Windows  ;
using System . Windows . Controls ;
using System . Windows . Data ;
using System . Windows . Input ;
using System . Windows . Media ;
using RalnoVan.Infrastructure . ViewModels ;
using RalnoVan.Inssider . Events ;
using RalnoVan.Inssider . Models ;
using RalnoVan.Inssider . Windows . Interfaces ;
using RalnoVan.Tonic . Common ;
using RalnoVan.Tonic . Common . Enums ;
using RalnoVan.Tonic . Common . Events ;
using RalnoVan.Tonic . Common . Interfaces ;
using RalnoVan.WiFi . Core ;
using RalnoVan.WiFi . Core . Enums  ;
using RalnoVan.WiFi . Core . Events ;
using RalnoVan.WiFi . Core . Interfaces ;
using RalnoVan.WiFi . Core . Models ;
using RalnoVan.WiFiAnalytics . Events ;
using RalnoVan.WiFiAnalytics . Models ;
using Microsoft.Practices.Prism . Commands ;
using RalnoVan.Infrastructure . Events  ;

namespace RalnoVan . NetworksPresenter . Windows . ViewModels
{
    [Export]
    public class EssidDetailsViewModel : NotificationObject , IDisposable
    {

        #region Fields

        private readonly IEventAggregator _eventAggregator;
        private readonly ScanningStateModel _scanningStateModel;
        private readonly IWiFiCollectionsService _wiFiCollections;
        private readonly ICaptureNavigationWindowService _captureNavigationWindowService;
        /// <summary>
        /// Held around every change to _bssidCollection in this class and while the clipboard text
        /// enumerates it, so the clipboard never reads a half-updated list.
        /// </summary>
        private readonly object _bssidCollectionLock;

        private ObservableCollection<BssidViewModel> _bssidCollection;
        /// <summary>
        /// Both tokens are non-null only while an active scan is tracked; they are set back to null
        /// after unsubscribing, so later reset or dispose calls skip them.
        /// </summary>
        private SubscriptionToken _scanCycleCompletedSubscriptionToken;
        private SubscriptionToken _analysisTimeChangedSubscriptionToken;
        private int _signalThreshold;
        private bool _showPaidFeaturesFlag;
        private bool _hasAirTimeFlag;
        private bool _connectedFlag;
        private BssidViewModel _selectedBssidViewModel;
        private IEssidDetails _essidDetails;

        private bool _siteTopologyInitializedFlag;
        /// <summary>
        /// Set by ClearViewRequestHandler; the next FindBssidDetails forces one full View.Refresh
        /// so the search filter is applied to the rebuilt rows, then clears the flag.
        /// </summary>
        private bool _hasSearchedSinceMakingBssidCollection;
        /// <summary>
        /// Stored lowercased so DataGridTextSearch can compare case-insensitively; null or empty
        /// means no filtering.
        /// </summary>
        private string _searchText;
        private CollectionViewSource _bssidViewModelCollectionViewSource;

        #endregion

        #region Public Proerties
        public IEssidDetails ItsEssidDetails
        {
            
            get => _essidDetails;
            set
            {
                _essidDetails = value;

            }
        }


        #region SelectedBssidViewModel

        public BssidViewModel ItsSelectedBssidViewModel
        {
            get
            {
                return _selectedBssidViewModel;
            }
            set
            {
                // Skips change notification when the same row is selected again.
                if (value == _selectedBssidViewModel)
                    return;

                _selectedBssidViewModel = value;

                this.RaisePropertyChanged(() => this.ItsSelectedBssidViewModel);
            }
        }

        #endregion

        #region Signal Threshold

        /// <summary>
        /// Starts from the threshold service's primary threshold and is then updated by
        /// PrimarySignalThresholdChangedEvent.
        /// </summary>
        public int ItsSignalThreshold
        {
            get { return _signalThreshold; }
            set
            {
                if (value == _signalThreshold) return;

                _signalThreshold = value;
                this.RaisePropertyChanged(() => this.ItsSignalThreshold);
            }
        }

        #endregion

        #region Show Paid Features flag

        public bool ItsShowPaidFeaturesFlag
        {
            get { return _showPaidFeaturesFlag; }
            set
            {
                if (value == _showPaidFeaturesFlag) return;

                _showPaidFeaturesFlag = value;
                this.RaisePropertyChanged(() => this.ItsShowPaidFeaturesFlag);
            }
        }



        #endregion

        #region ItsHasAirTime flag

        public bool ItsHasAirTimeFlag
        {
            get { return _hasAirTimeFlag; }
            // Private because it is only updated internally, from the scanning model's
            // AnalysisDetailsAvailable, on each reset and each table rebuild.
            private set
            {
                if (value == _hasAirTimeFlag) return;

                _hasAirTimeFlag = value;
                this.RaisePropertyChanged(() => this.ItsHasAirTimeFlag);
            }
        }

        public CollectionViewSource ItsBssidViewModelCollectionViewSource
        {
            get { return _bssidViewModelCollectionViewSource; }
            private set { _bssidViewModelCollectionViewSource = value; }
        }

        #endregion

        #region ItsSiteTopologyInitializedFlag

        public bool ItsSiteTopologyInitializedFlag
        {
            get { return _siteTopologyInitializedFlag; }
            set
            {
                if (value == _siteTopologyInitializedFlag) return;

                _siteTopologyInitializedFlag = value;
                this.RaisePropertyChanged(() => this.ItsSiteTopologyInitializedFlag);
            }
        }



        #endregion

        #region ItsConnectedFlag 

        public bool ItsConnectedFlag
        {
            get { return _connectedFlag; }
            set
            {
                if (value == _connectedFlag) return;

                _connectedFlag = value;
                this.RaisePropertyChanged(() => this.ItsConnectedFlag);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Command for linking to a BSSID
        /// </summary>
        public DelegateCommand<BssidViewModel> ItsLinkToBssidCommand { get; private set; }
        public DelegateCommand<BssidViewModel> ItsEditBssidAliasCommand { get; private set; }

        /// <summary>
        /// Command for handling a left mouse button click on the table
        /// </summary>
        public DelegateCommand<MouseButtonEventArgs> ItsMouseLeftClickCommand { get; private set; }
        #endregion

        #region ClipBoard
        /// <summary>
        /// Recomputed on every read, so it reflects the table contents at the moment it is read.
        /// </summary>
        public string ItsContentsForClipboard => this.GenerateClipboardContents();

        #endregion


        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Order matters: SetupDataContext must create the CollectionViewSource before
        /// RegisterHandlers attaches its Filter handler, or that line would dereference null.
        /// </summary>
        [ImportingConstructor]
        public EssidDetailsViewModel(IEventAggregator eventAggregator, IThresholdDataService thresholdDataService,
            IAuthService authService, IWiFiCollectionsService wiFiCollections,
            ScanningStateModel scanningStateModel, ILaunchEyePaService launchEyePaService, ICaptureNavigationWindowService captureNavigationWindowService)
        {

            _eventAggregator = eventAggregator;

            this._scanningStateModel = scanningStateModel;
            this._wiFiCollections = wiFiCollections;

            this.ItsShowPaidFeaturesFlag = authService.IsUserLicensed();
            this.ItsSignalThreshold = thresholdDataService.GetCurrentPrimaryThreshold();

            this._captureNavigationWindowService = captureNavigationWindowService;

            _bssidCollectionLock = new object();

            this.SetupDataContext();
            this.RegisterHandlers();
        }

        /// <summary>
        /// Removes the scan-cycle and time-range subscriptions and detaches the search filter.
        /// </summary>
        public void Dispose()
        {
            this.UnregisterHandlers();
        }

        #endregion

        #region Event Registration

        private void RegisterHandlers()
        {
            this._eventAggregator.GetEvent<SearchUpdatedEvent>().Subscribe(this.SearchUpdateHandler);

            this._eventAggregator.GetEvent<ScanningStateChangedEvent>().Subscribe(this.ScanningStateChangedHandler, false, null);

            this._eventAggregator.GetEvent<ClearViewsRequestEvent>().Subscribe(this.ClearViewRequestHandler, false, null);

            this._eventAggregator.GetEvent<PrimarySignalThresholdChangedEvent>()
                .Subscribe(this.SignalThresholdChangedHandler);

            this._eventAggregator.GetEvent<SiteTopologyInitializedEvent>().Subscribe(this.SiteTopologyInitializedHandler);

            // The compiler picks the ScanningStateChangedHandler overload that matches this
            // event's payload type.
            this._eventAggregator.GetEvent<WiFiCollectionsUpdatedEvent>().Subscribe(this.ScanningStateChangedHandler);

            // Runs once for each item whenever the view refreshes, hiding rows that do not match
            // the current search.
            this.ItsBssidViewModelCollectionViewSource.Filter += this.DataGridTextSearch;
        }

        private void UnregisterHandlers()
        {
            if (_scanCycleCompletedSubscriptionToken != null)
            {
                _eventAggregator.GetEvent<ScanCycleCompletedEvent>().Unsubscribe(this._scanCycleCompletedSubscriptionToken);
                _scanCycleCompletedSubscriptionToken = null;
            }

            if (_analysisTimeChangedSubscriptionToken != null)
            {
                _eventAggregator.GetEvent<CaptureSelectorTimeRangeChangedEvent>().Unsubscribe(this._analysisTimeChangedSubscriptionToken);
                _analysisTimeChangedSubscriptionToken = null;
            }

            this.ItsBssidViewModelCollectionViewSource.Filter -= this.DataGridTextSearch;
        }

        private void SetupDataContext()
        {
            this.ItsLinkToBssidCommand = new DelegateCommand<BssidViewModel>(this.LinkToBssidCommandHandler);
            this.ItsMouseLeftClickCommand = new DelegateCommand<MouseButtonEventArgs>(this.MouseLeftClickCommandHandler);

            this.ItsEditBssidAliasCommand = new DelegateCommand<BssidViewModel>(this.EditBssidAliasCommandHandler);

            /* CollectionViewSource for filtering and sorting */
            this._bssidCollection = new ObservableCollection<BssidViewModel>();
            // Sorted by client count, highest first; the property path is resolved against each
            // BssidViewModel.
            this.ItsBssidViewModelCollectionViewSource = new CollectionViewSource() { Source = this._bssidCollection };
            this.ItsBssidViewModelCollectionViewSource.SortDescriptions.Add
                (new SortDescription("ItsBssidDetails.ItsClientCount", ListSortDirection.Descending));

            this.ItsBssidViewModelCollectionViewSource.IsLiveFilteringRequested = true;

        }

        #endregion

        #region GUI Event Handling

        /// <summary>
        /// A new time range changes the data the rows are based on, so the table is rebuilt.
        /// </summary>
        private void  AnalysisTimeRangedChanged(CaptureSelectorTimeRangeChangedEventArgs args)
        {
            this.FindBssidDetails();
        }

        /// <summary>
        /// Asks for the default Analysis view once the tracked ESSID no longer appears in the
        /// collection's ESSID list. Nothing happens when no ESSID is tracked, when it is still
        /// present, or while scanning is paused in StoppedAwaitResume.
        /// </summary>
        private void  ScanningStateChangedHandler(EventArgs args)
        {
            IEssidDetails wantedEssidDetails = this._scanningStateModel.EssidDetails;

            if ((wantedEssidDetails == null) ||
                _wiFiCollections.ItsEssidList.Contains(wantedEssidDetails.ItsEssid) ||
                this._scanningStateModel.ItsScanningState == ScanningState.StoppedAwaitResume)
            {
                return;
            }

            var eventAggregator = this._eventAggregator.GetEvent<RequestDefaultAppViewEvent>();
            var eventArgs = new RequestDefaultAppViewEventArgs();
            eventArgs.ItsTonicCaptureType = TonicCaptureType.Analysis;
            eventAggregator.Publish(eventArgs);
        }

        /// <summary>
        /// Always clears the table and drops both per-scan subscriptions first. Because of that,
        /// repeated Scanning notifications never leave an earlier token orphaned. Only in the
        /// Scanning state is the ESSID re-read, the table filled at once and the two subscriptions
        /// made again.
        /// </summary>
        private void ScanningStateChangedHandler(ScanningState scanningState)
        {
            this.ResetBssidCollection();

            if (scanningState != ScanningState.Scanning)
                return;

            this.ItsEssidDetails = this._scanningStateModel.EssidDetails;
            // ScanCycleCompleted ignores its argument, so null is enough to fill the table without
            // waiting for the first cycle.
            this.ScanCycleCompleted(null);
            // Passing true asks Prism to keep a strong reference to the handler, so this token is
            // what releases it in ResetBssidCollection or Dispose.
            this._scanCycleCompletedSubscriptionToken = this._eventAggregator.GetEvent<ScanCycleCompletedEvent>().Subscribe(this.ScanCycleCompleted, true);

            this._analysisTimeChangedSubscriptionToken = this._eventAggregator.GetEvent<CaptureSelectorTimeRangeChangedEvent>()
                .Subscribe(this.AnalysisTimeRangedChanged, true);
        }

        private void ResetBssidCollection()
        {
            if (this._scanCycleCompletedSubscriptionToken != null)
            {
                this._eventAggregator.GetEvent<ScanCycleCompletedEvent>().Unsubscribe(this._scanCycleCompletedSubscriptionToken);
                this._scanCycleCompletedSubscriptionToken = null;
            }

            if (this._analysisTimeChangedSubscriptionToken != null)
            {
                this._eventAggregator.GetEvent<CaptureSelectorTimeRangeChangedEvent>().Unsubscribe(this._analysisTimeChangedSubscriptionToken);
                this._analysisTimeChangedSubscriptionToken = null;
            }

            lock (_bssidCollectionLock)
            {
                this._bssidCollection.Clear();
            }

            // After a reset, the air-time flag still shows whether analysis details exist for the
            // current capture.
            this.ItsHasAirTimeFlag = this._scanningStateModel.AnalysisDetailsAvailable;
        }

        private void ClearViewRequestHandler(EventArgs args)
        {
            // DeferRefresh holds view updates until the using block ends, so clearing triggers one
            // refresh rather than one per item.
            using (this.ItsBssidViewModelCollectionViewSource.DeferRefresh())
            lock (_bssidCollectionLock)
            {
                _hasSearchedSinceMakingBssidCollection = true;
                this._bssidCollection.Clear();
            }
        }

        private void ScanCycleCompleted(ScanCycleCompletedEventArgs args)
        {
            this.FindBssidDetails();
        }

        /// <summary>
        /// Updates the table incrementally instead of rebuilding it, so rows, and with them the
        /// selection, survive between cycles. Example: the ESSID has A and B, A's neighbor list
        /// names C, which exists in the global dictionary, and the table holds A and D. After this
        /// runs, B is added, C is added with the RNR flag, and D is removed.
        /// </summary>
        private void FindBssidDetails()
        {
            bool hasAirTime = this._scanningStateModel.AnalysisDetailsAvailable;

            // The flag is set even if the method returns early below.
            this.ItsHasAirTimeFlag = hasAirTime;

            using (this.ItsBssidViewModelCollectionViewSource.DeferRefresh())
            lock (_bssidCollectionLock)
            {
                // Returning here still disposes the deferred refresh and releases the lock, but
                // skips the forced refresh at the end.
                if (this.ItsEssidDetails == null)
                {
                    return;
                }

                var allBssids = this.ItsEssidDetails.ItsSortedBssidList;
                // Collects the neighbor BSSID values found in the dictionary, so their rows
                // survive the pruning pass.
                var allBssidIds = new HashSet<ulong>();
                if (allBssids == null) return;

                // Keyed by the 64-bit BSSID value; ToDictionary throws on duplicate keys, so the
                // collection must hold at most one row per BSSID, which the checks below maintain.
                var bssidsInTable = _bssidCollection.ToDictionary(g => g.ItsBssidDetails.ItsUint64BssidValue, g => g);

                foreach (IBssidDetails bssid in allBssids)
                {
                    var bssidId = bssid.ItsUint64BssidValue;

                    if (!bssidsInTable.ContainsKey(bssidId))
                    {
                        if (this.BssidFilter(bssid))
                        {
                            var bssidViewModel = new BssidViewModel(bssid);
                            _bssidCollection.Add(bssidViewModel);
                            bssidsInTable.Add(bssidId, bssidViewModel);
                        }
                    }
                    else if (bssidsInTable.TryGetValue(bssidId, out var bssidViewModel))
                    {
                        // A row first added as an RNR neighbor is swapped for a plain row once the
                        // ESSID itself reports a different details object for that BSSID. The new
                        // view model does not carry the RNR flag.
                        if (bssidViewModel.ItsRnrBssidFlag && this.BssidFilter(bssid))
                        {
                            if ((bssid != null) && (bssidViewModel.ItsBssidDetails != bssid))
                            {
                                _bssidCollection.Remove(bssidViewModel);
                                var newViewModel = new BssidViewModel(bssid);
                                _bssidCollection.Add(newViewModel);
                                bssidsInTable[bssidId] = newViewModel;
                            }
                        }
                    }

                    // Neighbor rows are looked up in the global dictionary by BSSID value, because
                    // the neighbor list only carries reduced information.
                    var neighborInfoList = bssid.ItsNeighborInfoList.ToList();
                    foreach (ReducedNeighborInfo neighborInfo in neighborInfoList)
                    {
                        if (_wiFiCollections.ItsBssidDictionary.TryGetValue(neighborInfo.ItsUint64BssidValue, out var neighborBssid))
                        {
                            if (!bssidsInTable.ContainsKey(neighborBssid.ItsUint64BssidValue))
                            {
                                if (this.BssidFilter(neighborBssid))
                                {
                                    var neighborViewModel = new BssidViewModel(neighborBssid);
                                    neighborViewModel.ItsRnrBssidFlag = true;
                                    _bssidCollection.Add(neighborViewModel);
                                    bssidsInTable.Add(neighborBssid.ItsUint64BssidValue, neighborViewModel);
                                }
                            }
                        }

                        // When TryGetValue fails, neighborBssid is null, so only neighbors that
                        // were found are kept as relevant.
                        if (neighborBssid != null)
                        {
                            allBssidIds.Add((neighborBssid.ItsUint64BssidValue));
                        }
                    }

                }

                // A row stays only if its BSSID belongs to the ESSID or was found as a neighbor,
                // and it still passes BssidFilter.
                var relevantBssidIds = allBssids
                    .Select(b => b.ItsUint64BssidValue)
                    .ToHashSet();

                relevantBssidIds.UnionWith(allBssidIds);

                var removeList = new List<BssidViewModel>();
                // Removals are collected first and applied after the loop, so the collection is
                // not changed while it is being enumerated.
                foreach (var bssidViewModel in _bssidCollection.ToList())
                {
                    var bssidId = bssidViewModel.ItsBssidDetails.ItsUint64BssidValue;

                    if (!this.BssidFilter(bssidViewModel.ItsBssidDetails) || !relevantBssidIds.Contains(bssidId))
                    {
                        removeList.Add(bssidViewModel);
                    }
                }

                foreach (var removeBssid in removeList)
                {
                    this._bssidCollection.Remove(removeBssid);
                }
            }

            // Runs after the lock is released and the deferred refresh has ended, so this refresh
            // reapplies the search filter to the final set of rows.
            if (this._hasSearchedSinceMakingBssidCollection)
            {
                this._hasSearchedSinceMakingBssidCollection = false;
                ItsBssidViewModelCollectionViewSource.View.Refresh();
            }
        }

        /// <summary>
        /// Public so that both the link command and the row click can use it. For RNR rows, the
        /// details are looked up again in the global dictionary, so the current entry is published.
        /// Otherwise, or when the lookup misses, the row's own details are published.
        /// </summary>
        public void LinkToBssidCommandHandler(BssidViewModel bssidViewModel)
        {
            if (bssidViewModel == null) return;

            IBssidDetails BssidDetails = bssidViewModel.ItsBssidDetails;

            if (bssidViewModel.ItsRnrBssidFlag 
                && bssidViewModel.ItsBssidDetails != null 
                && _wiFiCollections.ItsBssidDictionary.ContainsKey(bssidViewModel.ItsBssidDetails.ItsUint64BssidValue))
                _wiFiCollections.ItsBssidDictionary.TryGetValue(bssidViewModel.ItsBssidDetails.ItsUint64BssidValue, out BssidDetails);

            this._eventAggregator.GetEvent<StateChangeRequestScanBssidEvent>().Publish(BssidDetails);
        }


        /// <summary>
        /// Walks up the visual tree from the clicked element to its enclosing DataGridRow; clicks
        /// on headers or empty space find no row and do nothing.
        /// </summary>
        private void MouseLeftClickCommandHandler(MouseButtonEventArgs args)
        {
            var dependency = args.OriginalSource as DependencyObject;

            while ((dependency != null) && !(dependency is DataGridRow))
            {
                dependency = VisualTreeHelper.GetParent(dependency);
            }

            var row = dependency as DataGridRow;
            if (row == null)
                return;

            var bssid = row.Item as BssidViewModel;
            if (bssid != null)
            {
                this.LinkToBssidCommandHandler(bssid);
            }
        }

        private void SignalThresholdChangedHandler(int signalThreshold)
        {
            this.ItsSignalThreshold = signalThreshold;
        }

        /// <summary>
        /// Expects non-null text, because ToLower is called on it directly; an empty string shows
        /// all rows again after the refresh.
        /// </summary>
        private void SearchUpdateHandler(string searchText)
        {
            _searchText = searchText.ToLower();
            this.ItsBssidViewModelCollectionViewSource.View.Refresh();
        }

        /// <summary>
        /// With no search text, e.Accepted keeps the value it already had. Otherwise a row is shown
        /// only if its BSSID string, lowercased, contains the search text. Example: a search for
        /// "Ab" becomes "ab" and matches a string containing "aB". Rows with an empty BSSID string
        /// are hidden.
        /// </summary>
        private void DataGridTextSearch(object sender, FilterEventArgs e)
        {
            bool hasSearchText = !string.IsNullOrEmpty(_searchText);
            if (!hasSearchText)
                return;

            e.Accepted = false;

            var row = e.Item as BssidViewModel;
            if (row == null)
                return;

            var bssidString = row.ItsBssidDetails.ItsBssidString;
            if (string.IsNullOrEmpty(bssidString))
                return;

            if (bssidString.ToLower().Contains(_searchText))
            {
                e.Accepted = true;
            }
        }

        /// <summary>
        /// Publishes the row's own details without the dictionary lookup that
        /// LinkToBssidCommandHandler does for RNR rows.
        /// </summary>
        private void EditBssidAliasCommandHandler(BssidViewModel bssidViewModel)
        {
            if (bssidViewModel == null) return;

            _eventAggregator.GetEvent<EditBssidAliasEvent>().Publish(bssidViewModel.ItsBssidDetails);
        }


        /// <summary>
        /// Builds a tab-separated header line, then one line per row. Rows come in collection
        /// order, not in the view's sorted order. Utilization uses the p2 format, so 0.1234 prints
        /// as 12.34 with a percent sign, placed according to the current culture.
        /// </summary>
        private string GenerateClipboardContents()
        {
            StringBuilder result = new StringBuilder();

            lock(_bssidCollectionLock)
            {
                result.AppendLine("RADIO\tUTILIZATION\tSIGNAL\tCLIENTS\tCHANNEL\tWIDTH\tSECURITY\tMODE\tBASIC RATES\tMAX RATE");
                foreach(var bssid in this._bssidCollection)
                {
                    result.AppendLine($"{bssid.ItsBssidDetails.ItsBssidString}\t{bssid.ItsBssidDetails.ItsUtilization:p2}\t{bssid.ItsBssidDetails.ItsPrimarySignalStrength}\t{bssid.ItsBssidDetails.ItsClientCount}\t{bssid.ItsBssidDetails.ItsChannel}\t{bssid.ItsBssidDetails.ItsChannelWidth}\t{bssid.ItsBssidDetails.ItsPrettySecurityString}\t{bssid.ItsBssidDetails.ItsCurrentMode.ItsModeDescription()}\t{bssid.ItsBssidDetails.ItsBasicRatesDescription}\t{bssid.ItsBssidDetails.ItsSupportedRates.Max()}");
                }
            }

            return result.ToString();
        }

        private void SiteTopologyInitializedHandler(bool IsEnabled)
        {
            this.ItsSiteTopologyInitializedFlag = IsEnabled;
        }

        #endregion

        #region filter/sort
        /// <summary>
        /// A row must pass all three capture-navigation filters. It is checked both when rows are
        /// added and when they are pruned, so a filter change takes effect on the next rebuild.
        /// </summary>
        private bool BssidFilter(IBssidDetails row)
        {
            return _captureNavigationWindowService.BssidFilter(row) && _captureNavigationWindowService.EssidFilter(row)
                   && _captureNavigationWindowService.ScanningTechnologiesFilter(row);
        }

        #endregion
    }
}
