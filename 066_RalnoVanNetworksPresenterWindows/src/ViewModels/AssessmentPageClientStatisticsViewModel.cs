/*
 * Builds the data behind two client pie charts on the assessment page: how many associated clients
 * sit in each Wi‑Fi band segment, and the average retry share across clients. Event aggregator
 * messages drive it. Selecting the assessment view subscribes to scan-cycle, timer and
 * ESSID-selection events, and leaving that view unsubscribes them and clears the data. Scan cycles
 * and time-range changes rebuild a filtered client list under a lock. Each even timer tick, or an
 * ESSID change, reads a snapshot of that list (or of the selected ESSID's clients) and rewrites
 * the two observable collections that the CollectionViewSource objects expose to the view.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Services;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.NetworksPresenter.Windows.Enums;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.NetworksPresenter.Windows.Services;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Events;
using StaticColorService = RalnoVan.NetworksPresenter.Windows.Services.StaticColorService;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// Exported through MEF so the page can import one instance; its dependencies arrive through
    /// the importing constructor.
    /// </summary>
    [Export]
    public class AssessmentPageClientStatisticsViewModel : NotificationObject, IDisposable
    {
        private readonly IEventAggregator _itsEventAggregator;
        private readonly IWiFiCollectionsService _itsWiFiCollections;
        private IThresholdDataService _itsThresholdDataService;
        private readonly ICaptureNavigationWindowService _itsCaptureNavigationWindowService;
        private List<IClientDetails> _itsClientDetailsList;
        /// <summary>
        /// Holds the scan-cycle subscription token only while the assessment view is active; null
        /// means there is no subscription to remove.
        /// </summary>
        private SubscriptionToken _itsScanCycleCompletedEventSubscriptionToken;
        /// <summary>
        /// Timer subscription token; null when not subscribed, and UnsubscribeEvents checks for
        /// that before unsubscribing.
        /// </summary>
        private SubscriptionToken _itsOnTimerTickEventSubscriptionToken;
        /// <summary>
        /// Token for the ESSID selection subscription; it follows the same null-means-unsubscribed
        /// rule as the two tokens above.
        /// </summary>
        private SubscriptionToken _itsCoverageThresholdsViewEssidSelectionChangedEvent;
        private IEssidDetails _itsSelectedEssid;
        private bool _itsShowInformationFlag;
        /// <summary>
        /// Starts at the enum's default value until the first ViewTypeSelected event arrives, and
        /// decides whether scanning-state changes clear the data.
        /// </summary>
        private ViewType _itsCurrentViewType;
        private ObservableCollection<ClientStatisticsPieChartDataModel> _itsBandPieChartDataCollection;
        private ObservableCollection<ClientStatisticsPieChartDataModel> _itsRetryRatioPieChartDataCollection;
        /// <summary>
        /// Guards _itsClientDetailsList, which is rebuilt on a background thread for scan cycles
        /// and read by UpdatePieCharts; the chart collections themselves are not guarded by it.
        /// </summary>
        private readonly object _itsLockObject = new object();
        private CollectionViewSource _itsBandPieChartCollectionViewSource;
        private CollectionViewSource _itsRetryRatioPieChartCollectionViewSource;

        /// <summary>
        /// When set, the charts count this ESSID's own clients instead of the filtered,
        /// time-windowed list; null falls back to that list.
        /// </summary>
        public IEssidDetails ItsSelectedEssid
        {
            get { return _itsSelectedEssid;}
            set
            {
                // Compares by reference, so assigning the same ESSID object again raises no change
                // notification.
                if (value == _itsSelectedEssid) return;
                _itsSelectedEssid = value;
                RaisePropertyChanged(() => ItsSelectedEssid);
            }
        }

        /// <summary>
        /// Bound to the information panel; the command sets it and ClearData resets it to false.
        /// </summary>
        public bool ItsShowInformationFlag
        {
            get => _itsShowInformationFlag;
            set
            {
                if (value == _itsShowInformationFlag) return;
                _itsShowInformationFlag = value;
                RaisePropertyChanged(() => ItsShowInformationFlag);
            }
        }

        /// <summary>
        /// Used only to pick the retry segment's colour, and raises no change notification when it
        /// is reloaded.
        /// </summary>
        public int ItsRetryThreshold { get; private set; }
        public ObservableCollection<ClientStatisticsPieChartDataModel> ItsRetryRatioPieChartDataCollection { get => _itsRetryRatioPieChartDataCollection; }
        public CollectionViewSource ItsBandPieChartCollectionViewSource { get => _itsBandPieChartCollectionViewSource; private set => _itsBandPieChartCollectionViewSource = value; }
        public CollectionViewSource ItsRetryRatioPieChartCollectionViewSource { get => _itsRetryRatioPieChartCollectionViewSource; private set => _itsRetryRatioPieChartCollectionViewSource = value; }
        /// <summary>
        /// The bool argument is the new panel state: true shows the information, false closes it.
        /// </summary>
        public Inssider.DelegateCommand<bool> ItsInformationOrCloseButtonClickCommand { get; private set; }

        [ImportingConstructor]
        public AssessmentPageClientStatisticsViewModel(IEventAggregator eventAggregator, IWiFiCollectionsService wiFiCollections, IThresholdDataService thresholdDataService, ICaptureNavigationWindowService captureNavigationWindowService)
        {
            _itsEventAggregator = eventAggregator;
            _itsWiFiCollections = wiFiCollections;
            _itsThresholdDataService = thresholdDataService;
            _itsCaptureNavigationWindowService = captureNavigationWindowService;
            // Creates the list, collections and view sources before any event handler is
            // subscribed, because every handler touches them.
            SetupViewCommands();
            AssignBindingEvent();
        }

        private void SetupViewCommands()
        {
            ItsShowInformationFlag = false;
            // Loads the colour-fade retry threshold once here; later changes arrive through the
            // threshold-changed event.
            ItsRetryThreshold = _itsThresholdDataService.GetCoverageRetryThresholdForColorFade();
            _itsClientDetailsList = new List<IClientDetails>();
            _itsBandPieChartDataCollection = new ObservableCollection<ClientStatisticsPieChartDataModel>();
            _itsRetryRatioPieChartDataCollection = new ObservableCollection<ClientStatisticsPieChartDataModel>();
            ItsInformationOrCloseButtonClickCommand = new DelegateCommand<bool>(ClientStatisticsPieChart_InformationOrCloseButtonClickEvent);

            // Each CollectionViewSource wraps its observable collection so updates can batch
            // change notifications with DeferRefresh.
            CollectionViewSource itsBandPieChartCollectionViewSource = new CollectionViewSource();
            itsBandPieChartCollectionViewSource.Source = _itsBandPieChartDataCollection;
            ItsBandPieChartCollectionViewSource = itsBandPieChartCollectionViewSource;

            CollectionViewSource itsRetryRatioPieChartCollectionViewSource = new CollectionViewSource();
            itsRetryRatioPieChartCollectionViewSource.Source = _itsRetryRatioPieChartDataCollection;
            ItsRetryRatioPieChartCollectionViewSource = itsRetryRatioPieChartCollectionViewSource;
        }

        private void ClientStatisticsPieChart_InformationOrCloseButtonClickEvent(bool showInformationFlag)
        {
            ItsShowInformationFlag = showInformationFlag;
        }

        private void AssignBindingEvent()
        {
            // These six subscriptions last for the object's lifetime and keep no token, so
            // UnsubscribeEvents does not remove them.
            _itsEventAggregator.GetEvent<ScanningStateChangedEvent>().Subscribe(ClientStatisticsPieChart_OnScanningStateChanged);
            _itsEventAggregator.GetEvent<ViewTypeSelectedEvent>().Subscribe(ClientStatisticsPieChart_OnViewTypeSelected);
            _itsEventAggregator.GetEvent<ClearViewsRequestEvent>().Subscribe(ClientStatisticsPieChart_OnClearViews);
            _itsEventAggregator.GetEvent<PrimarySignalThresholdChangedEvent>().Subscribe(ClientStatisticsPieChart_OnThresholdChanged);
            _itsEventAggregator.GetEvent<WiFiCollectionsUpdatedOnTimeFrameChangedEvent>().Subscribe(ClientStatisticsPieChart_OnWiFiCollectionsUpdatedOnTimeFrameChanged);
            _itsEventAggregator.GetEvent<CaptureSelectorTimeRangeChangedEvent>().Subscribe(ClientStatisticsPieChart_OnCaptureSelectorTimeRangeChanged);
        }

        private void ClientStatisticsPieChart_OnScanningStateChanged(ScanningState itsNewScanningState)
        {
            // Outside the assessment view a scanning-state change wipes the data and
            // subscriptions; inside it, the data is kept.
            if (_itsCurrentViewType != ViewType.AssessmentView)
            {
                ClientStatisticsPieChart_ClearData();
            }
        }

        private void ClientStatisticsPieChart_OnThresholdChanged(int obj)
        {
            // The event's integer payload is ignored; the threshold is always read back from the
            // service.
            ItsRetryThreshold = _itsThresholdDataService.GetCoverageRetryThresholdForColorFade();
        }

        /// <summary>
        /// Both time-frame and capture-range changes only rebuild the client list; the charts
        /// redraw on the next even timer tick.
        /// </summary>
        private void ClientStatisticsPieChart_OnWiFiCollectionsUpdatedOnTimeFrameChanged(EventArgs eventArgs)
        {
            ClientStatisticsPieChart_OnWiFiCollectionsUpdated();
        }

        private void ClientStatisticsPieChart_OnCaptureSelectorTimeRangeChanged(CaptureSelectorTimeRangeChangedEventArgs eventArgs)
        {
            ClientStatisticsPieChart_OnWiFiCollectionsUpdated();
        }

        private void ClientStatisticsPieChart_OnClearViews(EventArgs eventArgs)
        {
            ClientStatisticsPieChart_ClearClientData();
        }

        /// <summary>
        /// The list is emptied under the lock, then the chart collections are emptied so the view
        /// shows no segments until the next update.
        /// </summary>
        private void ClientStatisticsPieChart_ClearClientData()
        {
            lock (_itsLockObject)
            {
                _itsClientDetailsList.Clear();
            }

            _itsBandPieChartDataCollection.Clear();
            _itsRetryRatioPieChartDataCollection.Clear();
        }
        
        private void ClientStatisticsPieChart_OnViewTypeSelected(ViewTypeSelectedEventArgs viewTypeSelectedEventArgs)
        {
            // A null argument is ignored, leaving the current view type, subscriptions and data
            // untouched.
            if (viewTypeSelectedEventArgs == null) return;

            // Clearing first removes any subscriptions left over from an earlier assessment
            // selection before new ones are made.
            ClientStatisticsPieChart_ClearData();

            _itsCurrentViewType = viewTypeSelectedEventArgs.ViewType;

            if (viewTypeSelectedEventArgs.ViewType == ViewType.AssessmentView)
            {
                // Each subscription keeps a strong reference and stores its token, so
                // UnsubscribeEvents can remove it later. These are made again on reselection,
                // since the clear above removed them. Every view change clears first, which
                // prevents duplicate handlers from piling up.
                _itsScanCycleCompletedEventSubscriptionToken = _itsEventAggregator.GetEvent<ScanCycleCompletedEvent>().Subscribe(
                    ClientStatisticsPieChart_OnScanCycleCompleted, ThreadOption.BackgroundThread, true);

                // Subscribes on the publisher's default thread option, unlike the scan-cycle
                // subscription, which runs on a background thread.
                _itsOnTimerTickEventSubscriptionToken = _itsEventAggregator.GetEvent<CentralTimerElapsedEvent>().Subscribe(
                    ClientStatisticsPieChart_OnTimerTick, true);

                _itsCoverageThresholdsViewEssidSelectionChangedEvent = _itsEventAggregator.GetEvent<CoverageThresholdsViewEssidSelectionChangedEvent>().Subscribe(
                    ClientStatisticsPieChart_OnEssidSelectionChanged);

                // Fills the client list straight away so the first even timer tick has data to
                // chart.
                ClientStatisticsPieChart_OnWiFiCollectionsUpdated();
            }
        }

        private void ClientStatisticsPieChart_OnScanCycleCompleted(ScanCycleCompletedEventArgs scanCollectionsUpdatedEventArgs)
        {
            ClientStatisticsPieChart_OnWiFiCollectionsUpdated();
        }

        /// <summary>
        /// The order resets the panel, drops the assessment-only subscriptions, and then empties
        /// the list and the charts.
        /// </summary>
        private void ClientStatisticsPieChart_ClearData()
        {
            ItsShowInformationFlag = false;
            UnsubscribeEvents();
            ClientStatisticsPieChart_ClearClientData();
        }

        /// <summary>
        /// Runs clear, rebuild and redraw in that order so the charts change at once instead of
        /// waiting for the next even tick.
        /// </summary>
        private void ClientStatisticsPieChart_OnEssidSelectionChanged(IEssidDetails essidDetails)
        {
            ItsSelectedEssid = essidDetails;
            ClientStatisticsPieChart_ClearClientData();
            ClientStatisticsPieChart_OnWiFiCollectionsUpdated();
            UpdatePieCharts();
        }
        
        /// <summary>
        /// Rebuilds _itsClientDetailsList from the shared client dictionary for the capture window,
        /// then runs a second pass that prunes entries which no longer qualify.
        /// </summary>
        private void ClientStatisticsPieChart_OnWiFiCollectionsUpdated()
        {
            // Copies the dictionary values and reads the window bounds before taking the lock, so
            // the work inside the lock runs over a fixed snapshot.
            var clientDetailsList = _itsWiFiCollections.ClientDetailsDictionary.Values.ToList();
            var endTime = _itsCaptureNavigationWindowService.ItsEndTime;
            var startTime = _itsCaptureNavigationWindowService.ItsStartTime;
            lock (_itsLockObject)
            {
                _itsClientDetailsList.Clear();
                foreach (var client in clientDetailsList)
                {
                    // Clients that fail the shared Associated filter for all bands, given the
                    // window start, are skipped.
                    if (!ClientFilterHelper.DoesPassViewFilter(client, ClientViewFilters.Associated, ChannelBand.All, null, startTime)) continue;

                    // Only clients associated to an access point are counted.
                    if (client.AssociatedBssid == null) continue;

                    // Skips a client that was already added, so each appears once; Contains is a
                    // linear scan of the list.
                    if (_itsClientDetailsList.Contains(client)) continue;

                    // The client must have been seen within the selected time window.
                    if (client.LastSeenDateTime >= startTime && client.FirstSeenDateTime <= endTime)
                    {
                        _itsClientDetailsList.Add(client);
                    }
                }

                // Entries are collected first and removed afterwards, because removing from a List
                // during its foreach would throw.
                var staleClientsList = new List<IClientDetails>();
                foreach (var client in _itsClientDetailsList)
                {
                    // A client stays only if it has packets, is still in the client dictionary,
                    // its access point (if any) is still known, its name (if any) is still listed,
                    // and it still overlaps the window.
                    if (client.PacketCount > 0
                        && _itsWiFiCollections.ClientDetailsDictionary.ContainsKey(client.MacAddress.Value)
                        && (client.AssociatedBssid == null || _itsWiFiCollections.BssidDetailsDictionary.ContainsKey(client.AssociatedBssid.MacAddress.Value))
                        && (client.ClientName == null || _itsWiFiCollections.ClientNames.Contains(client.ClientName))
                        && client.LastSeenDateTime >= startTime
                        && client.FirstSeenDateTime <= endTime) continue;

                    staleClientsList.Add(client);
                }
                foreach (var staleClient in staleClientsList)
                {
                    _itsClientDetailsList.Remove(staleClient);
                }
            }
        }

        /// <summary>
        /// This method is called by the timer event and refreshes the pie charts
        /// </summary>
        /// <param name="tickCount"></param>
        private void ClientStatisticsPieChart_OnTimerTick(long tickCount)
        {
            // Only call this method every other time the tick is fired
            if (tickCount % 2 != 0) return;

            // Both charts are rebuilt together from one client snapshot, so their totals agree.
            UpdatePieCharts();
        }

        /// <summary>
        /// Updates the pie charts
        /// </summary>
        private void UpdatePieCharts()
        {
            try
            {
                // Copies the source under the lock so the loop below can enumerate while the
                // background rebuild replaces the list.
                List<IClientDetails> clientList;
                lock (_itsLockObject)
                {
                    // With an ESSID selected, only its clients that have packets are charted; the
                    // time window and the associated filter are not applied to them.
                    clientList = ItsSelectedEssid != null
                        ? ItsSelectedEssid.ClientDetailsDictionary.Values.Where(client => client.PacketCount > 0).ToList()
                        : _itsClientDetailsList.ToList();
                }

                var twoFourGhzCount = 0;
                var unii1Count = 0;
                var unii2Count = 0;
                var unii3Count = 0;
                var unii5Count = 0;
                var unii6Count = 0;
                var unii7Count = 0;
                var unii8Count = 0;
                var retryPercentSum = 0d;
                var retryClientCount = 0;

                foreach (var clientDetail in clientList)
                {
                    // Clients without connection details are counted in neither chart's segments
                    // but still count toward clientList.Count below.
                    if (clientDetail.ConnectionDetails == null) continue;

                    var channel = clientDetail.ConnectionDetails.PrimaryChannel;
                    if (clientDetail.ConnectionDetails.PrimaryBand == ChannelBand.Band6GHz)
                    {
                        // 6 GHz clients are split by channel number: for example, channel 37
                        // counts as UNII-5, 101 as UNII-6, 150 as UNII-7 and 200 as UNII-8.
                        if (channel < 95)
                        {
                            // UNII-5
                            unii5Count++;
                        }
                        else if (channel < 115)
                        {
                            // UNII-6
                            unii6Count++;
                        }
                        else if (channel < 189)
                        {
                            // UNII-7
                            unii7Count++;
                        }
                        else
                        {
                            // UNII-8
                            unii8Count++;
                        }
                    }
                    else if (channel <= 14)
                    {
                        // Any channel up to 14 that is not on the 6 GHz band counts as 2.4 GHz.
                        twoFourGhzCount++;
                    }
                    else if (channel >= 36 && channel <= 48)
                    {
                        unii1Count++;
                    }
                    else if (channel >= 52 && channel <= 144)
                    {
                        unii2Count++;
                    }
                    else
                    {
                        // Every other non-6 GHz channel lands here, including 149 to 165 and any
                        // channel outside the ranges tested above, such as 50.
                        unii3Count++;
                    }

                    var retryRate = clientDetail.RetryRate;
                    // Only a positive retry rate adds to the sum, so clients with none or zero
                    // count as non-retry.
                    if (retryRate.HasValue && retryRate.Value > 0)
                    {
                        retryPercentSum += retryRate.Value;
                        retryClientCount++;
                    }
                }

                UpdateBandPieChartCollection(twoFourGhzCount, unii1Count, unii2Count, unii3Count, unii5Count, unii6Count, unii7Count, unii8Count);
                UpdateRetryPieChartCollection(retryPercentSum, retryClientCount, clientList.Count);
            }
            catch (Exception e)
            {
                // Any exception is logged and swallowed, which leaves the chart collections as
                // they were when the error occurred.
                Logger.LogError("AssessmentPageClientStatisticsViewModel.UpdatePieCharts() " + e.Message);
            }
        }
        #region Update Band Pie Chart
        /// <summary>
        /// Always writes all eight segments in a fixed order, including those with zero clients, so
        /// the chart layout stays stable.
        /// </summary>
        private void UpdateBandPieChartCollection(int twoFourGhzCount, int unii1Count, int unii2Count, int unii3Count, int unii5Count, int unii6Count, int unii7Count, int unii8Count)
        {
            // DeferRefresh holds back view refreshes until the using block ends, so the clear and
            // the eight adds reach the chart as one update.
            using (ItsBandPieChartCollectionViewSource.DeferRefresh())
            {
                _itsBandPieChartDataCollection.Clear();

                // Value and client count are the same number here; the two zero arguments mean
                // band colours do not depend on a percentage or threshold.
                _itsBandPieChartDataCollection.Add(new ClientStatisticsPieChartDataModel()
                {
                    ItsCategory = ClientStatsPieChartSegmentCategories.TwoFourGHzBand,
                    ItsValue = twoFourGhzCount,
                    ItsClientCount = twoFourGhzCount,
                    ItsInterior = StaticColorService.GetColorBrushForClientStatsPieChartSegmentCategories(ClientStatsPieChartSegmentCategories.TwoFourGHzBand, 0, 0)
                });
                _itsBandPieChartDataCollection.Add(new ClientStatisticsPieChartDataModel()
                {
                    ItsCategory = ClientStatsPieChartSegmentCategories.Unii1Band,
                    ItsValue = unii1Count,
                    ItsClientCount = unii1Count,
                    ItsInterior = StaticColorService.GetColorBrushForClientStatsPieChartSegmentCategories(ClientStatsPieChartSegmentCategories.Unii1Band, 0, 0)
                });
                _itsBandPieChartDataCollection.Add(new ClientStatisticsPieChartDataModel()
                {
                    ItsCategory = ClientStatsPieChartSegmentCategories.Unii2Band,
                    ItsValue = unii2Count,
                    ItsClientCount = unii2Count,
                    ItsInterior = StaticColorService.GetColorBrushForClientStatsPieChartSegmentCategories(ClientStatsPieChartSegmentCategories.Unii2Band, 0, 0)
                });
                _itsBandPieChartDataCollection.Add(new ClientStatisticsPieChartDataModel()
                {
                    ItsCategory = ClientStatsPieChartSegmentCategories.Unii3Band,
                    ItsValue = unii3Count,
                    ItsClientCount = unii3Count,
                    ItsInterior = StaticColorService.GetColorBrushForClientStatsPieChartSegmentCategories(ClientStatsPieChartSegmentCategories.Unii3Band, 0, 0)
                });
                _itsBandPieChartDataCollection.Add(new ClientStatisticsPieChartDataModel()
                {
                    ItsCategory = ClientStatsPieChartSegmentCategories.Unii5Band,
                    ItsValue = unii5Count,
                    ItsClientCount = unii5Count,
                    ItsInterior = StaticColorService.GetColorBrushForClientStatsPieChartSegmentCategories(ClientStatsPieChartSegmentCategories.Unii5Band, 0, 0)
                });
                _itsBandPieChartDataCollection.Add(new ClientStatisticsPieChartDataModel()
                {
                    ItsCategory = ClientStatsPieChartSegmentCategories.Unii6Band,
                    ItsValue = unii6Count,
                    ItsClientCount = unii6Count,
                    ItsInterior = StaticColorService.GetColorBrushForClientStatsPieChartSegmentCategories(ClientStatsPieChartSegmentCategories.Unii6Band, 0, 0)
                });
                _itsBandPieChartDataCollection.Add(new ClientStatisticsPieChartDataModel()
                {
                    ItsCategory = ClientStatsPieChartSegmentCategories.Unii7Band,
                    ItsValue = unii7Count,
                    ItsClientCount = unii7Count,
                    ItsInterior = StaticColorService.GetColorBrushForClientStatsPieChartSegmentCategories(ClientStatsPieChartSegmentCategories.Unii7Band, 0, 0)
                });
                _itsBandPieChartDataCollection.Add(new ClientStatisticsPieChartDataModel()
                {
                    ItsCategory = ClientStatsPieChartSegmentCategories.Unii8Band,
                    ItsValue = unii8Count,
                    ItsClientCount = unii8Count,
                    ItsInterior = StaticColorService.GetColorBrushForClientStatsPieChartSegmentCategories(ClientStatsPieChartSegmentCategories.Unii8Band, 0, 0)
                });
            }
        }
        #endregion

        #region Update Retry Ratio Pie Chart
        /// <summary>
        /// Turns the summed retry rates into one retry segment and a complementary non-retry
        /// segment that always total 100.
        /// </summary>
        private void UpdateRetryPieChartCollection(double retryPercentSum, int retryClientCount, int totalClients)
        {
            using (ItsRetryRatioPieChartCollectionViewSource.DeferRefresh())
            {
                // The sum is divided by every client in the list, not only the retrying ones:
                // rates 0.2 and 0.1 over three clients give 0.3 / 3 × 100 = 10.0, rounded to one
                // decimal.
                double retryPercentage = (totalClients > 0) ? Math.Round((retryPercentSum / totalClients) * 100, 1) : 0;
                _itsRetryRatioPieChartDataCollection.Clear();
                // Only this segment's colour uses the percentage and ItsRetryThreshold, so its
                // brush can change as retries cross the threshold.
                _itsRetryRatioPieChartDataCollection.Add(new ClientStatisticsPieChartDataModel()
                {
                    ItsCategory = ClientStatsPieChartSegmentCategories.Retry,
                    ItsValue = retryPercentage,
                    ItsClientCount = retryClientCount,
                    ItsInterior = StaticColorService.GetColorBrushForClientStatsPieChartSegmentCategories(ClientStatsPieChartSegmentCategories.Retry, retryPercentage, ItsRetryThreshold)
                });
                // In the example above this segment shows 90.0 with 3 − 2 = 1 client; with no
                // clients it shows 100 and zero clients.
                _itsRetryRatioPieChartDataCollection.Add(new ClientStatisticsPieChartDataModel()
                {
                    ItsCategory = ClientStatsPieChartSegmentCategories.NonRetry,
                    ItsValue = 100 - retryPercentage,
                    ItsClientCount = totalClients - retryClientCount,
                    ItsInterior = StaticColorService.GetColorBrushForClientStatsPieChartSegmentCategories(ClientStatsPieChartSegmentCategories.NonRetry, 0, 0)
                });
            }
        }
        #endregion

        #region Events unsubscribe
        /// <summary>
        /// Removes only the token-held assessment subscriptions; nothing else is released here.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeEvents();
        }

        /// <summary>
        /// Safe to call repeatedly: each token is nulled after its subscription is removed, so a
        /// second call does nothing.
        /// </summary>
        private void UnsubscribeEvents()
        {
            if (_itsScanCycleCompletedEventSubscriptionToken != null)
            {
                _itsEventAggregator.GetEvent<ScanCycleCompletedEvent>().Unsubscribe(_itsScanCycleCompletedEventSubscriptionToken);
                _itsScanCycleCompletedEventSubscriptionToken = null;
            }

            if (_itsOnTimerTickEventSubscriptionToken != null)
            {
                _itsEventAggregator.GetEvent<CentralTimerElapsedEvent>().Unsubscribe(_itsOnTimerTickEventSubscriptionToken);
                _itsOnTimerTickEventSubscriptionToken = null;
            }

            if (_itsCoverageThresholdsViewEssidSelectionChangedEvent != null)
            {
                _itsEventAggregator.GetEvent<CoverageThresholdsViewEssidSelectionChangedEvent>().Unsubscribe(_itsCoverageThresholdsViewEssidSelectionChangedEvent);
                _itsCoverageThresholdsViewEssidSelectionChangedEvent = null;
            }
        }
        #endregion
    }
}
