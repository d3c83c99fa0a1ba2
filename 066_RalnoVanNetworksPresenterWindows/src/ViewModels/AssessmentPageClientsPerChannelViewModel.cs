namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;

    using RalnoVan.Infrastructure;
    using RalnoVan.Infrastructure.Events;
    using RalnoVan.Infrastructure.ViewModels;
    using RalnoVan.Inssider.Events;
    using RalnoVan.Inssider.Windows.Events;
    using RalnoVan.NetworksPresenter.Windows.Helpers;
    using RalnoVan.NetworksPresenter.Windows.Interfaces;
    using RalnoVan.NetworksPresenter.Windows.Models;
    using RalnoVan.Tonic.Common.Events;
    using RalnoVan.Tonic.Common.Interfaces;
    using RalnoVan.WiFi.Core.Events;
    using RalnoVan.WiFi.Core.Models;
    using RalnoVan.WiFi.Core.Interfaces;
    using RalnoVan.Inssider.Enums;
    using RalnoVan.WiFi.Core.Enums;

    /// <summary>
    /// View model for the Clients per Channel view of the Assessment Tab.
    /// </summary>
    [Export]
    public class AssessmentPageClientsPerChannelViewModel : NotificationObject
    {
        #region Private Fields

        /// <summary>
        /// The event aggregator to subscribe and publish to topics.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// The WiFi collections service which contains all the WiFi data.
        /// </summary>
        private readonly IWiFiCollectionsService _wifiCollection;

        /// <summary>
        /// The interface to use the methods in the ChannelAirtimeBoxPlotService.
        /// </summary>
        private readonly IChannelAirtimeBoxPlotService _channelAirtimeBoxPlotService;

        /// <summary>
        /// The interface to use the methods in the CaptureNavigationWindowService.
        /// </summary>
        private readonly ICaptureNavigationWindowService _captureNavigationWindowService;

        /// <summary>
        /// The collection of Channel Distribution information.
        /// </summary>
        private ObservableCollection<ChannelDistributionInfo> _channelDistributionCollection;

        /// <summary>
        /// The filtered collection of ChannelDistributionCollection
        /// </summary>
        private ObservableCollection<ChannelDistributionInfo> _channelDistributionCollectionFiltered;

        /// <summary>
        /// The event locking object.
        /// </summary>
        private readonly object _clientsPerChannelEventLockingObject;

        /// <summary>
        /// The lock for the channelDistributionInfoCollection object.
        /// </summary>
        private readonly object _channelDistributionInfoLockingObject;

        /// <summary>
        /// To Enable or disable back button
        /// </summary>
        private bool _itsBackButtonEnableFlag;

        /// <summary>
        /// To Enable or disable next button
        /// </summary>
        private bool _itsNextButtonEnableFlag;

        /// <summary>
        /// To Enable or disable information button
        /// </summary>
        private bool _itsShowInformationFlag;

        /// <summary>
        /// Field for the live status flag.
        /// </summary>
        private bool _itsInformationAvailableFlag;

        /// <summary>
        /// Identifies which page we are on.
        /// </summary>
        private int _itsPagesProcessed;

        /// <summary>
        /// The keeps track of whether the Clients View is set to enable.
        /// </summary>
        private bool _enableClientsView;

        /// <summary>
        /// The essid details for a specific session.
        /// </summary>
        private IEssidDetails _itsSelectedEssid;

        /// <summary>
        /// The subscription token for polling the central timer to regenerate the client's per channel view model.
        /// </summary>
        private SubscriptionToken _timerSubscriptionToken;

        /// <summary>
        /// The subscription token for event of selection of EssidDetails.
        /// </summary>
        private SubscriptionToken _selectedEssidChangedSubscriptionToken;

        /// <summary>
        /// Column width property for assessment page.
        /// </summary>
        private double _columnWidth;

        /// <summary>
        /// To get the data for column series collection.
        /// </summary>
        private CollectionViewSource _columnSeriesCollectionViewSource;

        /// <summary>
        /// Back navigation button command
        /// </summary>
        private DelegateCommand _backNavigationButtonCommand;

        /// <summary>
        /// The Forward navigation button command
        /// </summary>
        private DelegateCommand _nextNavigationButtonCommand;

        /// <summary>
        /// The Information button click command
        /// </summary>
        private DelegateCommand<bool> _informationOrCloseButtonClickCommand;

        #endregion

        #region Public Properties and Methods
        /// <summary>
        /// Property for back button flag .
        /// </summary>
        public bool ItsBackButtonEnableFlag
        {          
            get { return _itsBackButtonEnableFlag; }
            set
            {
                if (value == _itsBackButtonEnableFlag)
                {
                    return;
                }

                _itsBackButtonEnableFlag = value;
                this.RaisePropertyChanged(() => this.ItsBackButtonEnableFlag);
            }
        }


        /// <summary>
        /// Property for Next button flag .
        /// </summary>   
        public bool ItsNextButtonEnableFlag
        {
            get { return _itsNextButtonEnableFlag; }
            set
            {
                if (value == _itsNextButtonEnableFlag)
                {
                    return;
                }

                _itsNextButtonEnableFlag = value;
                RaisePropertyChanged(() => ItsNextButtonEnableFlag);
            }
        }


        /// <summary>
        /// Property for show Information flag .
        /// </summary>
        public bool ItsShowInformationFlag
        {
            get { return _itsShowInformationFlag; }
            set
            {
                if (value == _itsShowInformationFlag)
                {
                    return;
                }

                _itsShowInformationFlag = value;
                RaisePropertyChanged(() => ItsShowInformationFlag);
            }
        }

        /// <summary>
        /// The essid Details of the session
        /// </summary>
        public IEssidDetails ItsSelectedEssid
        {
            get
            {
                return _itsSelectedEssid;
            }

            set
            {
                if (_itsSelectedEssid == value)
                {
                    return;
                }

                _itsSelectedEssid = value;
                this.RaisePropertyChanged(() => this.ItsSelectedEssid);
            }
        }

        /// <summary>
        /// Property for Column width
        /// </summary>      
        public Double ItsColumnWidth
        {
            get { return _columnWidth; }
            private set { _columnWidth = value; }
        }

        /// <summary>
        /// Property for Column series Collection view source .
        /// </summary> 
        public CollectionViewSource ItsColumnSeriesCollectionViewSource
        {
            get { return _columnSeriesCollectionViewSource; }
            set { _columnSeriesCollectionViewSource = value; }
        }

        /// <summary>
        /// Gets or sets the back navigation button command.
        /// </summary>
        public DelegateCommand ItsBackNavigationButtonCommand
        {
            get
            {
                return this._backNavigationButtonCommand;
            }

            set
            {
                this._backNavigationButtonCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the Next navigation button command.
        /// </summary>
        public DelegateCommand ItsNextNavigationButtonCommand
        {
            get
            {
                return this._nextNavigationButtonCommand;
            }

            set
            {
                this._nextNavigationButtonCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the Information Button click command.
        /// </summary>
        public DelegateCommand<bool> ItsInformationOrCloseButtonClickCommand
        {
            get
            {
                return this._informationOrCloseButtonClickCommand;
            }

            private set
            {
                this._informationOrCloseButtonClickCommand = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AssessmentPageClientsPerChannelViewModel" /> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator to subscribe and publish to topics.</param>
        /// <param name="wiFiCollections">The collection containing wifi data</param>
        /// <param name="channelAirtimeBoxPlotService"> The Instance for ChannelAirtimeBoxPlotService </param>
        /// <param name="captureNavigationWindowService"> Instance for CaptureNavigationWindowService </param>
        [ImportingConstructor]
        public AssessmentPageClientsPerChannelViewModel(IEventAggregator eventAggregator, IWiFiCollectionsService wiFiCollections, IChannelAirtimeBoxPlotService channelAirtimeBoxPlotService, ICaptureNavigationWindowService captureNavigationWindowService)
        {
            _eventAggregator = eventAggregator;
            _wifiCollection = wiFiCollections;
            this._channelAirtimeBoxPlotService = channelAirtimeBoxPlotService;
            this._captureNavigationWindowService = captureNavigationWindowService;

            _clientsPerChannelEventLockingObject = new object();
            _channelDistributionInfoLockingObject = new object();

            InitializeFields();
            SubscribeToEvents();
        }
        #endregion 

        #region Private Methods
        /// <summary>
        /// Method to initialize the collections, commands and flags.
        /// </summary>
        private void InitializeFields()
        {
            // This runs before the collections and the view source are created. It can safely do
            // so because RenewPages only sets the page number and the button flags.
            RenewPages();
            ItsShowInformationFlag = false;
            // ItsColumnWidth has no change notification, so this value is fixed once the view is
            // bound.
            ItsColumnWidth = 20;
            _itsInformationAvailableFlag = true;
            _channelDistributionCollection = new ObservableCollection<ChannelDistributionInfo>();
            _channelDistributionCollectionFiltered = new ObservableCollection<ChannelDistributionInfo>();

            CollectionViewSource columnSeriesCollectionViewSource = new CollectionViewSource();
            // The chart binds to the filtered collection, which holds only the current page of at
            // most 5 channels. The full list is kept in _channelDistributionCollection.
            columnSeriesCollectionViewSource.Source = _channelDistributionCollectionFiltered;
            ItsColumnSeriesCollectionViewSource = columnSeriesCollectionViewSource;

            ItsBackNavigationButtonCommand = new DelegateCommand(this.OnBackNavigationButtonCommand);
            ItsNextNavigationButtonCommand = new DelegateCommand(this.OnNextNavigationButtonCommand);
            ItsInformationOrCloseButtonClickCommand = new DelegateCommand<bool>(this.OnInformationOrCloseButtonClickCommand);
        }

        /// <summary>
        /// Method to Subscribe for events.
        /// </summary>
        private void SubscribeToEvents()
        {
            _eventAggregator.GetEvent<ViewTypeSelectedEvent>().Subscribe(this.OnViewTypeSelected);
            _eventAggregator.GetEvent<ClearAllDataRequestEvent>().Subscribe(this.OnClearAllDataOrStopScanRequested);
            _eventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(this.OnLiveStatusChanged);
            _eventAggregator.GetEvent<ScanningStateChangedEvent>().Subscribe(this.OnScanningStateChanged);
        }

        /// <summary>
        /// Method to go back to the first page and disable the navigation buttons.
        /// </summary>
        private void RenewPages()
        {
            this._itsPagesProcessed = 1;
            ItsBackButtonEnableFlag = false;
            ItsNextButtonEnableFlag = false;
        }

        /// <summary>
        /// Method to handle the back navigation button Command
        /// </summary>
        private void OnBackNavigationButtonCommand()
        {
            // The back command does not check the page number itself. It is only valid while
            // ItsBackButtonEnableFlag is true, which means the page is above 1.
            this._itsPagesProcessed--;
            UpdateChannelDistributionInfoCollectionFiltered();

        }

        /// <summary>
        /// Method to handle the Next navigation button Command
        /// </summary>
        private void OnNextNavigationButtonCommand()
        {
            // The next command relies on ItsNextButtonEnableFlag. It should only be used while
            // more items remain beyond the current page.
            this._itsPagesProcessed++;
            UpdateChannelDistributionInfoCollectionFiltered();
        }

        /// <summary>
        /// Method to handle the Information button click Command
        /// </summary>
        private void OnInformationOrCloseButtonClickCommand(bool informationButtonClicked)
        {
            this.ItsShowInformationFlag = informationButtonClicked;
        }

        /// <summary>
        /// Method to handle selection of a view type.
        /// </summary>
        /// <param name="e">The SelectedViewEventArgs.</param>
        private void OnViewTypeSelected(ViewTypeSelectedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            // Any view selection first drops the existing timer and essid subscriptions, so
            // subscriptions never pile up. They are subscribed again only when the clients view is
            // the one being selected.
            this.ClearTimerAndUnsubscribeToEvents();

            var view = e.View;
            if (view == ViewType.ClientsView && e.IsSelected)
            {
                this._enableClientsView = true;

                // Having the GUI update to every event received in this view model would be about 1/sec, which is
                //   what is demanded by the timer event - but heavier at startup.  More often than our 10/sec polling rate, we are 
                //   handling unnecessary updates.
                this._timerSubscriptionToken = _eventAggregator.GetEvent<CentralTimerElapsedEvent>().Subscribe(this.OnCentralTimerElapsed, true);
                this._selectedEssidChangedSubscriptionToken = this._eventAggregator.GetEvent<CoverageThresholdsViewEssidSelectionChangedEvent>().Subscribe(this.OnEssidSelectionChanged, true);
            }
        }

        /// <summary>
        /// Method used to turn off the timer and stop polling when scanning disabled
        /// </summary>
        /// <param name="state">The State.</param>
        private void OnScanningStateChanged(ScanningState state)
        {
            // While the clients view is enabled, a scanning state change leaves the timer running.
            // Otherwise the flags are reset and any leftover subscriptions are dropped.
            if (this._enableClientsView)
            {
                return;
            }

            ClearTimerAndUnsubscribeToEvents();
        }


        /// <summary>
        /// Handler for the live status changed event.
        /// </summary>
        /// <param name="itsIsLive">Live status</param>
        private void OnLiveStatusChanged(bool itsIsLive)
        {
            // This flag controls how often the timer regenerates the view in
            // OnCentralTimerElapsed.
            this._itsInformationAvailableFlag = itsIsLive;
        }

        /// <summary>
        /// Method to handle the changes to Essid Details for a specific session.
        /// </summary> 
        /// <param name="essid">EssidDetails</param>
        private void OnEssidSelectionChanged(IEssidDetails essid)
        {
            this.ItsSelectedEssid = essid;
            // A new essid changes which clients are visible, so paging returns to page 1 before
            // the view is rebuilt.
            this.RenewPages();
            this.GenerateChannelDistributionInfoColection();
        }

        /// <summary>
        /// Handles a central timer tick. sweepCount is the tick number passed in by the timer event
        /// and is used to decide how often to regenerate.
        /// </summary>
        private void OnCentralTimerElapsed(long sweepCount)
        {
            // While live, regenerate on every tick at startup and then only on every 20th tick
            if (!this._itsInformationAvailableFlag || (sweepCount < 10) || (sweepCount % 20 == 0))
            {
                this.GenerateChannelDistributionInfoColection();
            }
        }

        /// <summary>
        /// Method to handle a request to clear all data.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        private void OnClearAllDataOrStopScanRequested(EventArgs e)
        {
            // DeferRefresh holds back the view refresh until the using block ends, so the chart
            // redraws once and not for each change to the collection.
            using (this._columnSeriesCollectionViewSource.DeferRefresh())
            {
                lock (this._clientsPerChannelEventLockingObject)
                {
                    this._channelDistributionCollectionFiltered.Clear();
                }
            }
        }

        /// <summary>
        /// Private method to Generate Channel Distribution Info Collection.
        /// </summary>
        private void GenerateChannelDistributionInfoColection()
        {
            Channel channel = default(Channel);

            using (this._columnSeriesCollectionViewSource.DeferRefresh())
            {
                lock (this._clientsPerChannelEventLockingObject)
                {
                    this._channelDistributionCollection.Clear();
                    // Snapshots are taken with ToList, so the loop below works on a fixed copy of
                    // the channels and clients.
                    var channelDetailsList = this._wifiCollection.ChannelDetailsCollection.ToList();
                    // Without a selected essid every client is taken. With one,
                    // DoesPassBssidFilter reads ItsSelectedEssid, so this null check has to come
                    // first.
                    var visibleClients = this.ItsSelectedEssid != null ? this._wifiCollection.AllClients.Where(c => this.DoesPassBssidFilter(c)).ToList() : this._wifiCollection.AllClients.ToList();

                    DateTime filterEndTime = this._captureNavigationWindowService.ItsCoverageWindowCaptureRightBound;
                    DateTime filterStartTime = this._captureNavigationWindowService.ItsCoverageWindowCaptureLeftBound;

                    // now pare it down to only channels that have clients on them
                    foreach (var channelDetails in channelDetailsList)
                    {
                        channel = Channel.GetChannel(channelDetails.Channel, channelDetails.ChannelBand);
                        // When the channel number and band do not resolve to a Channel, the raw
                        // channel number is used as the name. Clients are then matched against
                        // that text, together with the band.
                        string channelName = channel != null ? channel.ToString() : channelDetails.Channel.ToString();

                        // now get the list of clients on just the channel/channelband
                        int totalClientCount = visibleClients.Count(c => (c.Channel != null) && (c.Channel.ToString() == channelName) && (c.Channel.Band == channelDetails.ChannelBand) && ClientFilterHelper.DoesPassViewFilter(c, ClientViewFilters.MyClients, ChannelBand.Ghz50AndGhz24, null, filterStartTime) && (c.DateLastSeen >= filterStartTime) && (c.DateFirstSeen <= filterEndTime));

                        if (totalClientCount != 0)
                        {
                            string totalClientString = totalClientCount.ToString();
                            // Scales the client count to a bar height between 0 and 85, with 40
                            // clients reaching the full height. Integer division truncates the
                            // result, so 10 clients give 850 / 40 = 21. Any count above 40 is
                            // capped at 85.
                            int plottingHeight = (totalClientCount > 40) ? 85 : ((totalClientCount * 85) / 40);
                            // The box plot is looked up by the resolved channel. When the channel
                            // could not be resolved it is null, and so is this lookup, so the
                            // airtime falls back to "0%" and a height of 0.
                            var itsBoxPlotDataModel = this.GetBoxPlotDataForChannel(channel);
                            string displayablePercentageAirtimeString = itsBoxPlotDataModel != null ? (Math.Round(itsBoxPlotDataModel.ItsUpperQuartile, 2) + "%") : "0%";
                            // The peak airtime circle is capped at 50 on the canvas. The label on
                            // the line before still shows the full upper quartile rounded to two
                            // places, so the label and the circle differ once the value goes above
                            // 50.
                            double yValueOfTheCanvasHeightForPeakAirtimeCircle = itsBoxPlotDataModel != null ? Math.Min(itsBoxPlotDataModel.ItsUpperQuartile, 50.0) : 0;

                            ChannelDistributionInfo channelDistributionInfo = new ChannelDistributionInfo
                            {
                                ItsChannelString = channel != null ? channel.ToString() : channelDetails.Channel.ToString(),
                                ItsChannelBand = channelDetails.ChannelBand,
                                ItsTotalClientCount = plottingHeight,
                                ItsClientCountLabel = totalClientString,
                                ItsAirtimeBoxPlotData = itsBoxPlotDataModel,
                                ItsPeakAirtime = yValueOfTheCanvasHeightForPeakAirtimeCircle,
                                ItsAirtimeLabel = displayablePercentageAirtimeString,
                            };

                            this._channelDistributionCollection.Add(channelDistributionInfo);
                        }
                    }
                }
            }
            // This runs after the lock is released, because
            // UpdateChannelDistributionInfoCollectionFiltered takes the same lock and uses its own
            // DeferRefresh.
            this.UpdateChannelDistributionInfoCollectionFiltered();
        }

        /// <summary>
        /// Checks whether the client belongs to the selected essid.
        /// </summary>
        /// <param name="client">The client to check.</param>
        /// <returns>True when the client passes the filter.</returns>
        private bool DoesPassBssidFilter(IClientDetails client)
        {
            // Clients with no associated access point are excluded. The SSID is compared with the
            // selected essid as text, case sensitively.
            return client.AssociatedAccessPoint != null && string.Equals(this.ItsSelectedEssid.Essid, client.AssociatedAccessPoint.Ssid.ToString());
        }

        /// <summary>      
        /// To get Upper quartile value for a channel         
        /// </summary> 
        /// <param name="channel">The channel clients are on</param>       
        /// <returns>Upper Quartile Value</returns>
        private BoxPlotDataModel GetBoxPlotDataForChannel(Channel channel)
        {
            var channelToAirtimeInfoMap = this._channelAirtimeBoxPlotService.ItsChannelToAirtimeBoxPlotInfoMap;           

            if (channelToAirtimeInfoMap is Dictionary<Channel, ChannelAirtimeBoxPlotDataInfo> channelToBoxPlotDataInfo)
            {               
                    if (channel == null || !channelToBoxPlotDataInfo.ContainsKey(channel))
                    {
                        return null;
                    }
                    else
                    {
                        return channelToBoxPlotDataInfo[channel].GetBoxPlotData() ;
                    }                
            }

            return null;
        }

        /// <summary>
        /// Private method to Clear Timer and unsubscribe to Events.
        /// </summary>   
        private void ClearTimerAndUnsubscribeToEvents()
        {
            ItsShowInformationFlag = false;
            this._enableClientsView = false;
            this.UnsubscribeToEvents();
        }

        /// <summary>
        /// Private method to unsubscribe from the timer and essid selection events.
        /// </summary>
        private void UnsubscribeToEvents()
        {
            if (this._timerSubscriptionToken != null)
            {
                this._eventAggregator.GetEvent<CentralTimerElapsedEvent>().Unsubscribe(this._timerSubscriptionToken);
                this._timerSubscriptionToken = null;
            }

            if (this._selectedEssidChangedSubscriptionToken != null)
            {
                this._eventAggregator.GetEvent<CoverageThresholdsViewEssidSelectionChangedEvent>().Unsubscribe(this._selectedEssidChangedSubscriptionToken);
                this._selectedEssidChangedSubscriptionToken = null;
            }
        }

        /// <summary>
        /// Private method to Update the filtered collection.
        /// </summary>
        private void UpdateChannelDistributionInfoCollectionFiltered()
        {
            int itemsListCount = default(int);
            int filteredItemsListCount = default(int);

            using (this._columnSeriesCollectionViewSource.DeferRefresh())
            {
                lock (this._clientsPerChannelEventLockingObject)
                {
                    this._channelDistributionCollectionFiltered.Clear();
                    // Pages are sliced from a list sorted by descending bar height, so the busiest
                    // channels come first. All channels with more than 40 clients share the capped
                    // height of 85, so their order among themselves is left to the stable sort and
                    // follows their order in the channel details.
                    var orderedNetworkItemsList = this._channelDistributionCollection.OrderByDescending(y => y.ItsTotalClientCount).ToList();
                    itemsListCount = orderedNetworkItemsList.Count;
                    // Counts the items from the first one on the current page to the end. Example:
                    // 12 items on page 3 gives 12 - 10 = 2, so the page shows 2 items. A zero or
                    // negative result means the page has no items left.
                    filteredItemsListCount = itemsListCount - ((this._itsPagesProcessed - 1) * 5);

                    // Next stays enabled only while items remain past this page. With 12 items,
                    // page 2 covers items 6 to 10, and 10 < 12 leaves Next on. Page 3 covers up to
                    // 15, which is not below 12, so Next turns off.
                    ItsNextButtonEnableFlag = (this._itsPagesProcessed * 5) < itemsListCount;
                    ItsBackButtonEnableFlag = this._itsPagesProcessed > 1;
                    if (filteredItemsListCount > 0)
                    {
                        // The start is (page - 1) * 5 and the length is at most 5. The guard above
                        // keeps the start below the list count, so GetRange stays within range.
                        // Example: 12 items on page 3 gives GetRange(10, 2).
                        orderedNetworkItemsList.GetRange((this._itsPagesProcessed - 1) * 5, Math.Min(filteredItemsListCount, 5)).ForEach(this._channelDistributionCollectionFiltered.Add);
                    }
                }
            }
        }
        #endregion
    }
}
