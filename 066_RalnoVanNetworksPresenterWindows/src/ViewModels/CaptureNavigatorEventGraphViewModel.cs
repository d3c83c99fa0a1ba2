using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.NetworksPresenter.Windows.Services;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using SciChart.Charting;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Events;
using SciChart.Data.Model;
using RalnoVan.Inssider.Windows.Services;
using ScanMode = RalnoVan.Tonic.Common.Enums.TonicCaptureType;
using TimeFrameUpdatedEvent = RalnoVan.Inssider.Events.TimeFrameUpdatedEvent;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// ViewModel for the Event panel in the Navigator
    /// </summary>
    [Export]
    public partial class CaptureNavigatorEventGraphViewModel : NotificationObject
    {
        #region private properties
        private DateTime _maxDateTime;
        private TimeSpan _visibleTimespan;
        private DateTime _captureSelectorStartTime;
        private DateTime _captureSelectorEndTime;
        private DateRange _timeVisibleRange;
        private TonicViewState _currentTimeSpecificView;
        private IEssidDetails _selectedEssid;
        private readonly IEventAggregator _eventAggregator;
        private readonly ITimeframeSynchronizer _timeframeSynchronizer;
        private readonly IPcapReaderService _pcapReaderService;
        private readonly IWiFiCollectionsService _wiFiCollectionsService;
        private readonly ICaptureNavigationWindowService _captureNavigationWindowService;
        private readonly IPacketListService _packetListService;
        private readonly ITonicViewStateWiFiEventsProvider _viewStateWiFiEventsProvider;
        private readonly ScanningStateModel _scanningStateModel;
        private ObservableCollection<IAnnotationViewModel> _wiFiEventAnnotations;
        private IAnnotationViewModel _captureTimeRangeSelector;
        private TextAnnotationViewModel _timespanAnnotation;
        private bool _liveModeFlag;
        private readonly IWsxDataModel _wsxDataModel;
        private readonly object _annotationsCollectionLock = new object();
        private WiFiEventsAnnotationsViewModel _clickedWiFiEventAnnotation;
        #endregion
        /// <summary>
        /// If live mode or not
        /// </summary>
        public bool ItsLiveModeFlag
        {
            get { return _liveModeFlag; }
            set { _liveModeFlag = value; }
        }

        /// <summary>
        /// Gets or sets clicked WiFi event annotation
        /// </summary>
        public WiFiEventsAnnotationsViewModel ItsClickedWiFiEventAnnotation
        {
            get { return _clickedWiFiEventAnnotation; }

            set { _clickedWiFiEventAnnotation = value; }
        }
        /// <summary>
        /// Scaling based on the zoom factor, so we only react once per transition type
        /// </summary>
        public int ItsScalingFactor
        {
            get { return _scanningStateModel.ScalingFactor; }
        }

        /// <summary>
        /// Gets or sets the time visible range of the chart.
        /// </summary>
        public DateRange ItsTimeVisibleRange
        {
            get { return _timeVisibleRange; }
            set
            {
                if (_timeVisibleRange == value) return;

                _timeVisibleRange = value;
                RaisePropertyChanged(() => ItsTimeVisibleRange);
            }
        }

        /// <summary>
        /// Gets or sets selected EssidDetails.
        /// </summary>
        public IEssidDetails ItsSelectedEssid
        {
            get { return _selectedEssid; }
            set
            {
                if(value == _selectedEssid) return;
                _selectedEssid = value;
                RaisePropertyChanged(() => ItsSelectedEssid);
            }
        }

        /// <summary>
        /// Gets the data being displayed in charts
        /// </summary>
        public ObservableCollection<IAnnotationViewModel> ItsWiFiEventAnnotations
        {
            get 
            { 
                return _wiFiEventAnnotations; 
            }
        }

        #region Constructors
        /// <summary>
        /// Constructor for the CaptureNavigatorEventGraphViewModel
        /// </summary>
        [ImportingConstructor]
        public CaptureNavigatorEventGraphViewModel(IEventAggregator eventAggregator, ITimeframeSynchronizer timeframeSynchronizer, IPcapReaderService pcapReaderService, 
            IWiFiCollectionsService wiFiCollectionsService, ICaptureNavigationWindowService captureNavigationWindowService, ScanningStateModel scanningStateModel,
            IPacketListService packetListService, ITonicViewStateWiFiEventsProvider tonicViewStateWiFiEventsProvider, IWsxDataModel wsxDataModel)
        {
            _eventAggregator = eventAggregator;
            _captureNavigationWindowService = captureNavigationWindowService;
            _wiFiCollectionsService = wiFiCollectionsService;
            _timeframeSynchronizer = timeframeSynchronizer;
            _viewStateWiFiEventsProvider = tonicViewStateWiFiEventsProvider;
            _packetListService = packetListService;
            _pcapReaderService = pcapReaderService;
            _scanningStateModel = scanningStateModel;
            _wsxDataModel = wsxDataModel;

            ConfigureGraph();
            RegisterEvents();
        }
        #endregion

        #region public methods
        /// <summary>
        /// Method to handle a click on an Event Icon on the Event graph.
        /// </summary>
        public void OnClickedEventIcon()
        {
            AddClickedEventIconToAnnotationList();
        }

        /// <summary>
        /// Method to move the TimeframeRangeSelector on Mouse LeftButton Click.
        /// </summary>
        /// <param name="clickTime">Time when the click happened.</param>
        /// <param name="clickHeight">Height of the click location on EventGraph.</param>
        public void MoveCaptureSelectorTimeframeWindow(DateTime clickTime, double clickHeight)
        {
            if (_scanningStateModel.IsLive) return;
            
            // Did the user click outside the current selector?
            bool clickedOutside = IsClickOutsideCaptureSelector(clickTime, clickHeight);
            if (!clickedOutside) return;

            DateTime startTime = clickTime.AddSeconds(-(_visibleTimespan.TotalSeconds/2));
            DateTime endTime = startTime.AddSeconds(_visibleTimespan.TotalSeconds);
            
            // *************************************************************************
            // Check that new time range is within bounds of the visible time range.
            // *************************************************************************
            
            // frames start before the start date
            if (startTime < _timeVisibleRange.Min)
            {
                startTime = _timeVisibleRange.Min;
                endTime = _timeVisibleRange.Min.AddSeconds(_visibleTimespan.TotalSeconds); 
            }
            // frames extend beyond end date
            if (endTime > _timeVisibleRange.Max)
            {
                endTime = _timeVisibleRange.Max;
                startTime = _timeVisibleRange.Max.AddSeconds(-_visibleTimespan.TotalSeconds);
            }
            
            UpdateGraph(startTime, endTime);
            _wiFiCollectionsService.InitFirstPacketLastPacketReceiveTimeStamps(startTime, endTime);
            _eventAggregator.GetEvent<CaptureSelectorTimeRangeChangedEvent>().Publish(new CaptureSelectorTimeRangeChangedEventArgs(startTime, endTime));
        }
        #endregion

        #region private methods
        /// <summary>
        /// Method to check whether a click on the EventGraph lies outside the current capture selector.
        /// </summary>
        /// <param name="clickTime">Time when the click happened.</param>
        /// <param name="clickHeight">Height of the click location on EventGraph.</param>
        /// <returns>True if the click is outside the selector and within the graph height.</returns>
        private bool IsClickOutsideCaptureSelector(DateTime clickTime, double clickHeight)
        {
            if (clickTime < _captureNavigationWindowService.AllowableTimeFrameStart
                || clickTime > _captureNavigationWindowService.AllowableTimeFrameEnd)
            {
                return clickHeight <= 8 && clickHeight >= 0;
            }

            return false;
        }
        /// <summary>
        /// Method to Configure the annotations of the EventGraph.
        /// </summary>
        private void ConfigureGraph()
        {
            _maxDateTime = DateTime.MinValue;
            _visibleTimespan = new TimeSpan(0, 0, (int)_timeframeSynchronizer.ItsTimeFrame);

            _wiFiEventAnnotations = new ObservableCollection<IAnnotationViewModel>();
            ItsLiveModeFlag = true;

            //Initialize the CaptureTimeRangeSelector Annotation
            _captureTimeRangeSelector = new BoxAnnotationViewModel
            {
                IsEditable = !ItsLiveModeFlag, 
                DragDirections = XyDirection.XDirection,
                Background = new SolidColorBrush(StaticColorService.ItsCaptureTimeRangeSelectorBgBrush.Color) { Opacity = 0.1 },
                BorderThickness = new Thickness(1,0,1,0),
                BorderBrush = StaticColorService.ItsCaptureTimeRangeSelectorBgBrush,
                AnnotationCanvas = AnnotationCanvas.AboveChart,
                IsHidden = false,
                //X1 and X2 defines the width of the Timeframe on the Capture Navigator EventGraph
                X1 = DateTime.Now.AddSeconds(-_visibleTimespan.TotalSeconds),
                X2 = DateTime.Now,
                Y1 = 0d,
                Y2 = 8d,
                StyleKey = "_boxAnnotationStyle"
            };

            //Configure the TimespanAnnotation
            _timespanAnnotation = new TextAnnotationViewModel
            {
                HorizontalAnchorPoint = HorizontalAnchorPoint.Right,
                VerticalAnchorPoint = VerticalAnchorPoint.Top,
                X1 = DateTime.Now,
                Y1 = 10,
                IsVisible = true,
                Text = CalculateTimeframeString(),
                StyleKey = "_captureSelectorTimespanAnnotationStyle",
            };

            //Add Interaction Handlers
            _captureTimeRangeSelector.DragDelta += OnChangeCaptureTimeFrameEventHandler;
            _captureTimeRangeSelector.DragEnded += OnCaptureTimeFrameDragEndedEventHandler;

            // Add annotation to Event Graph.
            _wiFiEventAnnotations.Add(_captureTimeRangeSelector);
            _wiFiEventAnnotations.Add(_timespanAnnotation);

            //Set default start endtime to now
            ItsTimeVisibleRange = new DateRange(DateTime.Now.AddSeconds(-_visibleTimespan.TotalSeconds), DateTime.Now);
        }

        /// <summary>
        /// Method to register Events for EventGraph to the EventAggregator
        /// </summary>
        private void RegisterEvents()
        {
            _eventAggregator.GetEvent<ViewTypeSelectedEvent>().Subscribe(ViewTypeSelectedEventHandler);
            _eventAggregator.GetEvent<CoverageThresholdsViewEssidSelectionChangedEvent>().Subscribe(CoverageThresholdsViewEssidSelectionChangedEventHandler);
            _eventAggregator.GetEvent<ScanningStateChangedEvent>().Subscribe(ScanningStateChangedEventHandler);
            _eventAggregator.GetEvent<CentralTimerElapsedEvent>().Subscribe(CentralTimerElapsedEventHandler);
            _eventAggregator.GetEvent<TimeFrameUpdatedEvent>().Subscribe(TimeframeUpdatedEventHandler);
            _eventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(LiveStatusChangedEventHandler);
            _eventAggregator.GetEvent<AllScansProcessedEvent>().Subscribe(AllScansProcessedEventHandler);
            _eventAggregator.GetEvent<SweepDeviceSetAsPrimaryCaptureEvent>().Subscribe(SweepDeviceSetAsPrimaryCaptureEventHandler);
            _eventAggregator.GetEvent<WiFiEventAddedEvent>().Subscribe(AddEvents);
        }

        #region Event Handlers  

        #region Graph interaction  
        /// <summary>
        /// Method to select the item of the clicked Event Icon.
        /// </summary>
        private void AddClickedEventIconToAnnotationList()
        {
            if (ItsClickedWiFiEventAnnotation == null) return;

            switch (ItsClickedWiFiEventAnnotation.ItsEventType)
            {
                case WiFiEventTypes.EssidEvent:
                    break;
                case WiFiEventTypes.BSSIDEvent:
                    OnBssidDotClicked(ItsClickedWiFiEventAnnotation.ItsBssidList[0]);
                    return;
                case WiFiEventTypes.ClientEvent:
                    OnClientDotClicked(ItsClickedWiFiEventAnnotation.ItsClientList[0]);
                    return;
                case WiFiEventTypes.SweepDeviceEvent:
                    GoToSensorView();
                    return;
                default:
                    return;
            }

            switch (ItsClickedWiFiEventAnnotation.ItsEvent)
            {
                case WiFiEvents.DeauthenticationFlood:
                case WiFiEvents.DisassociationFlood:
                case WiFiEvents.ClientRoam:
                    OnClientDotClicked(ItsClickedWiFiEventAnnotation.ItsClientList[0]);
                    break;

                default:
                    OnEssidDotClicked(ItsClickedWiFiEventAnnotation.ItsEssidList[0]);
                    break;
            }
        }
        /// <summary>
        /// Method call after clicking on the Client Event Icon for selecting the Client.
        /// </summary>
        /// <param name="clientDetails">Client which should be selected and put on Page 2 of the Tonic.</param>
        private void OnClientDotClicked(IClientDetails clientDetails)
        {
            if (clientDetails.ItsBssid == null)
                return;

            if (_currentTimeSpecificView == TonicViewState.Client && _scanningStateModel.ItsSelectedClient == clientDetails)
                return;

            _eventAggregator.GetEvent<ViewTypeSelectedEvent>().Publish(new ViewTypeSelectedEventArgs(ViewType.Analyzer, true));
            _eventAggregator.GetEvent<StateChangeRequestScanClientEvent>().Publish(clientDetails);
        }

        /// <summary>
        /// Method call after clicking on the ESSID Event Icon for selecting the ESSID.
        /// </summary>
        /// <param name="essidDetails">ESSID which should be selected and put on Page 2 of the Tonic.</param>
        private void OnEssidDotClicked(IEssidDetails essidDetails)
        {
            if (_currentTimeSpecificView == TonicViewState.Network && _scanningStateModel.ItsSelectedEssid == essidDetails)
            {
                return;
            }

            _eventAggregator.GetEvent<ViewTypeSelectedEvent>().Publish(new ViewTypeSelectedEventArgs(ViewType.Analyzer, true));
            _eventAggregator.GetEvent<StateChangeRequestScanNetworkEvent>().Publish(essidDetails);
        }

        /// <summary>
        /// Method call after clicking on the BSSID Event Icon for selecting the BSSID.
        /// </summary>
        /// <param name="bssidDetails">BSSID which should be selected and put on Page 2 of the Tonic.</param>
        private void OnBssidDotClicked(IBssidDetails bssidDetails)
        {
            if (_currentTimeSpecificView == TonicViewState.Access && _scanningStateModel.ItsSelectedBssid == bssidDetails)
            {
                return;
            }

            _eventAggregator.GetEvent<ViewTypeSelectedEvent>().Publish(new ViewTypeSelectedEventArgs(ViewType.Analyzer, true));
            _eventAggregator.GetEvent<StateChangeRequestScanBssidEvent>().Publish(bssidDetails);
        }

        /// <summary>
        /// Method call after clicking on the SweepDevice Event Icon to switch to the Sensor view in RayPort mode.
        /// </summary>
        private void GoToSensorView()
        {
            //Don't do anything if we are already on the Sensor view.
            if (_currentTimeSpecificView == TonicViewState.Sensor)
                return;

            _eventAggregator.GetEvent<RequestViewTypeChangeEvent>().Publish(ViewType.RayPort);
        }
        #endregion

        /// <summary>
        /// Keeps the capture selector within the visible range while it is dragged.
        /// </summary>
        private void OnChangeCaptureTimeFrameEventHandler(object sender, AnnotationDragDeltaEventArgs e)
        {
            BoxAnnotationViewModel boxAnnotation = sender as BoxAnnotationViewModel;
            DateTime? x1 = boxAnnotation.X1 as DateTime?;
            DateTime? x2 = boxAnnotation.X2 as DateTime?;

            if (x1 == null || x2 == null) return;

            // Prevent annotation from moving outside of bounds
            if (x1.Value < _timeVisibleRange.Min)
            {
                boxAnnotation.X1 = _timeVisibleRange.Min;
                var endTime = _timeVisibleRange.Min.Add(_visibleTimespan);
                boxAnnotation.X2 = endTime < _timeVisibleRange.Max ? endTime : _timeVisibleRange.Max;
            }

            if (x2.Value > _timeVisibleRange.Max)
            {
                boxAnnotation.X2 = _timeVisibleRange.Max;
                var startTime = _timeVisibleRange.Max.Subtract(_visibleTimespan);
                boxAnnotation.X1 = startTime > _timeVisibleRange.Min ? startTime : _timeVisibleRange.Min;
            }

            x2 = boxAnnotation.X2 as DateTime?;

            if (x2 == null) return;

            _timespanAnnotation.X1 = x2.Value;
        }

        /// <summary>
        /// Applies the new capture selector time range once dragging has finished.
        /// </summary>
        private void OnCaptureTimeFrameDragEndedEventHandler(object sender, EventArgs e)
        {
            BoxAnnotationViewModel boxAnnotation = sender as BoxAnnotationViewModel;
            DateTime? x1 = boxAnnotation.X1 as DateTime?;
            DateTime? x2 = boxAnnotation.X2 as DateTime?;

            if (x1 == null || x2 == null) return;

            _captureSelectorStartTime = x1.Value;
            _captureSelectorEndTime = x2.Value;

            _captureNavigationWindowService.AllowableTimeFrameStart = x1.Value;
            _captureNavigationWindowService.AllowableTimeFrameEnd = x2.Value;
            _wiFiCollectionsService.InitFirstPacketLastPacketReceiveTimeStamps(x1.Value, x2.Value);
            _eventAggregator.GetEvent<CaptureSelectorTimeRangeChangedEvent>().Publish(new CaptureSelectorTimeRangeChangedEventArgs(x1.Value, x2.Value));
        }


        /// <summary>
        /// Handler for when the sweep device is set as primary capture, and we need to update the timewindow
        /// based on its data.
        /// </summary>
        /// <param name="a">Event Args</param>
        private void SweepDeviceSetAsPrimaryCaptureEventHandler(EventArgs a)
        {
            var message = string.Format("[CaptureNavigatorEventGraphViewModel] SweepDeviceSetAsPrimaryCaptureEventHandler: isLive={0}, playingWsx={1}", _scanningStateModel.IsLive, _scanningStateModel.ItsIsPlayingWsx);
            LogService.Debug(message);

            if (_scanningStateModel.IsLive || !_scanningStateModel.ItsIsPlayingWsx)
            {
                LogService.Debug("[CaptureNavigatorEventGraphViewModel] SweepDeviceSetAsPrimaryCaptureEventHandler: Skipping time window update (not viewing .wsx file)");
                return;
            }
            var startTime = _wsxDataModel.ItsFirstReceivedTimestamp;
            var endTime = _wsxDataModel.ItsLastReceivedTimestamp;

            ItsTimeVisibleRange = new DateRange(startTime, endTime);

            //The selector covers the last timeframe of the data, but not before its start
            var selectorStartTime = endTime.AddSeconds(-(int)_timeframeSynchronizer.ItsTimeFrame);
            if (selectorStartTime < startTime)
            {
                selectorStartTime = startTime;
            }

            UpdateGraph(selectorStartTime, endTime);
            _wiFiCollectionsService.InitFirstPacketLastPacketReceiveTimeStamps(selectorStartTime, endTime);
            _eventAggregator.GetEvent<CaptureSelectorTimeRangeChangedEvent>().Publish(new CaptureSelectorTimeRangeChangedEventArgs(selectorStartTime, endTime));
        }

        /// <summary>
        /// Method for updating the selected ESSID from the Coverage Thresholds Report view.
        /// In the 'Analyzer view' of the assessment tool, a user is able to opt into detailed
        /// coverage threshold analysis on a per-network basis, this method is called when the selected
        /// network is changed via network table, or first loaded from assessment tool mode switch.
        /// </summary>
        /// <param name="selectedEssid">Essidetails of the selected network</param>
        private void CoverageThresholdsViewEssidSelectionChangedEventHandler(IEssidDetails selectedEssid)
        {
            ItsSelectedEssid = selectedEssid;
            var channelOccupationstampedStatistics = (from p in _packetListService.GetPacketsForEssid(ItsSelectedEssid)
                where _viewStateWiFiEventsProvider.IsWiFiEventVisibleInTonicViewState(p, _currentTimeSpecificView)
                select p).ToList();
            RefreshAnnotations(channelOccupationstampedStatistics);
        }
        /// <summary>
        /// Method for updating the view after switching the Tonic view.
        /// </summary>
        /// <param name="e">Event Arguments that includes ViewType and TongueInstruction.</param>
        private void ViewTypeSelectedEventHandler(ViewTypeSelectedEventArgs e)
        {
            if (e == null)  return;
            if (e.ItsIsTongueInstruction) return;

            switch (e.ItsChosenView)
            {
                case ViewType.Analyzer:
                    _currentTimeSpecificView = TonicViewState.Global;
                    break;

                case ViewType.Inssider:
                    _currentTimeSpecificView = TonicViewState.Inssider;
                    break;

                case ViewType.Composite:
                    _currentTimeSpecificView = TonicViewState.Composite;
                    break;

                case ViewType.RayPort:
                    _currentTimeSpecificView = TonicViewState.Sensor;
                    break;

            }

            // Get packet list based on view
            var packets = (from p in _packetListService.GetPacketsForEssid(ItsSelectedEssid)
                where _viewStateWiFiEventsProvider.IsWiFiEventVisibleInTonicViewState(p, _currentTimeSpecificView)
                select p).ToList();
            RefreshAnnotations(packets);
        }

        /// <summary>
        /// Method to handle the ScanningStateChanged event. This Event is triggered by the View Menu and the pause and play button.
        /// Based on the selected state the viewType to query gets changed to the right time specific view.
        /// </summary>
        /// <param name="state">The new scanning state.</param>
        private void ScanningStateChangedEventHandler(ScanningState state)
        {
            switch (state)
            {
                case ScanningState.Global:
                    _currentTimeSpecificView = TonicViewState.Global;
                    break;
                case ScanningState.Detail:
                    _currentTimeSpecificView = TonicViewState.Network;
                    break;
                case ScanningState.Channel:
                    _currentTimeSpecificView = TonicViewState.Access;
                    break;
                case ScanningState.Client:
                    _currentTimeSpecificView = TonicViewState.Client;
                    break;

            }

            // Get packet list based on view
            var packets = (from p in (_currentTimeSpecificView == TonicViewState.Global ? _packetListService.GetPacketsForEssid(ItsSelectedEssid) : _packetListService.ItsPackets)
                where _viewStateWiFiEventsProvider.IsWiFiEventVisibleInTonicViewState(p, _currentTimeSpecificView)
                select p).ToList();
            RefreshAnnotations(packets);
        }

        /// <summary>
        /// Method to update the EventGraph for the AllScansProcessedEvent. This event is called in the case of a PcapFile is opened.
        /// </summary>
        /// <param name="a">Arguments from the triggered event. Its empty.</param>
        private void AllScansProcessedEventHandler(EventArgs a)
        {
            var startTime = _pcapReaderService.FirstPacketTimestamp;
            var latestPacketTimestamp = _pcapReaderService.LastPacketTimestamp;

            var annotationChangedMessage = string.Format("[CaptureNavigator] Scan processing complete, setting time windows: {0:o} to {1:o}", startTime, latestPacketTimestamp);
            LogService.Debug(annotationChangedMessage);

            //Make sure that event graph is aligned at all times
            ItsTimeVisibleRange = new DateRange(startTime, latestPacketTimestamp);

            //The selector covers one timeframe from the first packet, but not beyond the last one
            var endTime = startTime.AddSeconds((int)_timeframeSynchronizer.ItsTimeFrame);
            if (endTime > latestPacketTimestamp)
                endTime = latestPacketTimestamp;

            UpdateGraph(startTime, endTime);
            _wiFiCollectionsService.InitFirstPacketLastPacketReceiveTimeStamps(startTime, endTime);
            _maxDateTime = latestPacketTimestamp;

            //Update start and end values for capture navigator tiles
            _eventAggregator.GetEvent<CaptureSelectorTimeRangeChangedEvent>().Publish(new CaptureSelectorTimeRangeChangedEventArgs(startTime, endTime));
        }

        /// <summary>
        /// Method to update the EventGraph for the CentralTimerElapsedEvent.
        /// </summary>
        /// <param name="elapsedMilliSecond">Timestamp of the Central Timer.</param>
        private void CentralTimerElapsedEventHandler(long elapsedMilliSecond)
        {
            //do not update the graph when we are not in live mode
            if (!ItsLiveModeFlag) return;

            var now = DateTime.Now;

            if ((_scanningStateModel.ScanMode & ScanMode.SweepDevice) == ScanMode.SweepDevice)
            {
                var latestWiFiEventTimestamp = _scanningStateModel.ItsLastPacketTimestamp;

                var timeFromLastPacketSeconds = (now - latestWiFiEventTimestamp).TotalSeconds;
                if (timeFromLastPacketSeconds > 5 && latestWiFiEventTimestamp > DateTime.MinValue)
                {
                    LogService.Debug($"[CaptureNavigator] Falling behind by {timeFromLastPacketSeconds:F1}s - forcing head time to now to encourage catch-up");
                }
            }

            MaintainTimeWindow(now);
        }

        /// <summary>
        /// Method to add new Events to the EventGraph.
        /// </summary>
        /// <param name="metaData">Event meta data that has to been analyzed if it should be added.</param>
        private void AddEvents(BaseWiFiEventMetaData metaData)
        {
            var isEventForCurrentView = false;

            switch (_currentTimeSpecificView)
            {
                case TonicViewState.Sensor:
                case TonicViewState.Composite:
                case TonicViewState.Inssider:
                case TonicViewState.Global:
                    isEventForCurrentView = ItsSelectedEssid != null &&
                                            metaData.ItsEssids.Any(essid => string.Equals(essid?.ItsSsid, ItsSelectedEssid.ItsSsid));
                    break;

                case TonicViewState.Network:
                case TonicViewState.Access:
                case TonicViewState.Client:
                    isEventForCurrentView = true;
                    break;
            }

            if (!isEventForCurrentView || !_viewStateWiFiEventsProvider.IsWiFiEventVisibleInTonicViewState(metaData, _currentTimeSpecificView))
                return;

            CreateAnnotation(metaData);
            RemoveAnnotationsOlderThan(metaData.ItsDateTime.AddMinutes(-60));
        }

        /// <summary>
        /// Method to update the capture selector of the EventGraph when the Timeframe changes.
        /// </summary>
        /// <param name="timeFrameValue">Time span for the Timeframe from the UpdateTimeframe event.</param>
        private void TimeframeUpdatedEventHandler(TimeSpan timeFrameValue)
        {
            //Update the Timespan that is saved in the CaptureNavigatorEventGraphViewModel
            _visibleTimespan = timeFrameValue;
            _timespanAnnotation.Text = CalculateTimeframeString();

            //Keep the end of the selector and extend it back by the new timespan
            var tmpStartTime = _captureSelectorEndTime.AddSeconds(-_visibleTimespan.TotalSeconds);
            var startTime = tmpStartTime < _timeVisibleRange.Min ? _timeVisibleRange.Min : tmpStartTime;

            var endTime = startTime.AddSeconds(_visibleTimespan.TotalSeconds);
            var tmpEndTime = endTime > _timeVisibleRange.Max ? _timeVisibleRange.Max : endTime;

            UpdateGraph(startTime, tmpEndTime);
            _wiFiCollectionsService.InitFirstPacketLastPacketReceiveTimeStamps(startTime, tmpEndTime);
            _eventAggregator.GetEvent<CaptureSelectorTimeRangeChangedEvent>().Publish(new CaptureSelectorTimeRangeChangedEventArgs(startTime, tmpEndTime));
        }

        /// <summary>
        /// Method for updating the annotation after switching the live and file mode.
        /// </summary>
        /// <param name="isLive">Var which tells whether something is live or not.</param>
        private void LiveStatusChangedEventHandler(bool isLive)
        {
            var message = string.Format("[CaptureNavigatorEventGraphViewModel] LiveStatusChangedEventHandler called: isLive={0}, CurrentMode={1}", isLive, _liveModeFlag);
            LogService.Debug(message);
            _liveModeFlag = isLive;
            _maxDateTime = DateTime.MinValue;
            _captureTimeRangeSelector.IsEditable = !_liveModeFlag;

            if (isLive)
            {
                var now = DateTime.Now;

                var startTime = now.Subtract(_visibleTimespan);
                var endTime = now;

                UpdateGraph(startTime, endTime);
                _wiFiCollectionsService.InitFirstPacketLastPacketReceiveTimeStamps(startTime, endTime);
                _eventAggregator.GetEvent<CaptureSelectorTimeRangeChangedEvent>().Publish(new CaptureSelectorTimeRangeChangedEventArgs(startTime, endTime));
                LogService.Debug($"[CaptureNavigatorEventGraphViewModel] Reset time windows for live mode: Start={startTime:o}, End={endTime:o}, Timespan={_visibleTimespan}");
            }
            else if (!isLive)
            {
                //In file mode, set permissive time windows to allow all packets to pass through
                var permissiveStartTime = DateTime.MinValue;
                var permissiveEndTime = DateTime.MaxValue;
                
                _captureNavigationWindowService.AllowableTimeFrameStart = permissiveStartTime;
                _captureNavigationWindowService.AllowableTimeFrameEnd = permissiveEndTime;

                LogService.Debug($"[CaptureNavigatorEventGraphViewModel] Set permissive time windows for file mode: Start={permissiveStartTime:o}, End={permissiveEndTime:o}");
            }
        }
        #endregion
        #region private helper methods
        /// <summary>
        /// Method to add or remove annotations and to display them on the EventGraph.
        /// </summary>
        /// <param name="wiFiEvents">List of Events which should be displayed.</param>
        private void RefreshAnnotations(List<BaseWiFiEventMetaData> wiFiEvents)
        {
            lock (_annotationsCollectionLock)
            {
                _wiFiEventAnnotations?.Clear();

                _wiFiEventAnnotations.Add(_captureTimeRangeSelector);
                _wiFiEventAnnotations.Add(_timespanAnnotation);
            }

            if (wiFiEvents == null || wiFiEvents.Count < 1)
                return;

            foreach (var wiFiEvent in wiFiEvents)
            {
                CreateAnnotation(wiFiEvent);
            }
        }

        /// <summary>
        /// Method to Update the time period of the graph and move the timeframeselector based on the start and endTime of the timeline.
        /// </summary>
        /// <param name="startTime">Start time of the capture selector.</param>
        /// <param name="endTime">End time of the capture selector.</param>
        private void UpdateGraph(DateTime startTime, DateTime endTime)
        {
            // Move the CaptureSelectorTimeframe to the new time range.
            _captureTimeRangeSelector.X1 = startTime;
            _captureTimeRangeSelector.X2 = endTime;

            // Move the timespan annotation to the end of the selector
            _timespanAnnotation.X1 = endTime;

            _captureSelectorStartTime = startTime;
            _captureSelectorEndTime = endTime;

            _captureNavigationWindowService.AllowableTimeFrameStart = startTime;
            _captureNavigationWindowService.AllowableTimeFrameEnd = endTime;
        }

        /// <summary>
        /// Method to return a string of the timespan in lowest time unit.
        /// e.g. TimeFrame = 00:02:00 -> Method returns 2 min
        /// </summary>
        /// <returns>String that includes the time and unit of Timespan</returns>
        private string CalculateTimeframeString()
        {
            var timeFrame = _timeframeSynchronizer.ItsTimeFrame;
            switch (timeFrame)
            {
                case TimeframeOption.ThirtySecs:
                    return "30 sec";
                case TimeframeOption.OneMin:
                    return "1 min";
                case TimeframeOption.TwoMins:
                    return "2 min";
                case TimeframeOption.FiveMins:
                    return "5 min";
                default:
                    return "10 min";
            }
        }

        /// <summary>
        /// Method to create new Annotations based on the wifiEvent and add them to the Event Graph.
        /// </summary>
        /// <param name="wiFiEvent">Event for which the Annotations should be added to the Event Graph.</param>
        private void CreateAnnotation(BaseWiFiEventMetaData wiFiEvent)
        {
            if (wiFiEvent == null
                || wiFiEvent.ItsWiFiEvent == WiFiEvents.CaptureBoundaryRangeEvents
                || wiFiEvent.ItsWiFiEvent == WiFiEvents.SweepDevicePacketProcess)
            {
                return;
            }

            lock (_annotationsCollectionLock)
            {
                var wiFiEventAnnotation = new WiFiEventsAnnotationsViewModel
                {
                    ItsEvent = wiFiEvent.ItsWiFiEvent,
                    ItsSeverity = wiFiEvent.ItsSeverity,
                    ItsBssidList = wiFiEvent.ItsBssids,
                    ItsEssidList = wiFiEvent.ItsEssids,
                    ItsClientList = wiFiEvent.ItsClients,
                    ItsEventType = wiFiEvent.ItsPacketMetaType
                };
                wiFiEventAnnotation.X1 = wiFiEvent.ItsDateTime;
                wiFiEventAnnotation.Y1 = 7.5;
                wiFiEventAnnotation.StyleKey = "_wifiEventsTextAnnotationStyle";
                wiFiEventAnnotation.ToolTip = wiFiEvent.ItsWiFiEvent.ToString();
                _wiFiEventAnnotations.Add(wiFiEventAnnotation);

                var annotation = new TextAnnotationViewModel();
                annotation.X1 = wiFiEvent.ItsDateTime;
                annotation.Y1 = 5d;
                annotation.Text = "";  // dot only - no text button
                annotation.ToolTip = wiFiEvent.ItsWiFiEvent.ToString();
                annotation.StyleKey = "_textAnnotationStyle";
                _wiFiEventAnnotations.Add(annotation);
            }
        }

        /// <summary>
        /// Method to remove the event annotations that are older than the given time.
        /// The capture selector and the timespan annotation are always kept.
        /// </summary>
        /// <param name="oldestTime">Annotations before this time are removed.</param>
        private void RemoveAnnotationsOlderThan(DateTime oldestTime)
        {
            lock (_annotationsCollectionLock)
            {
                for (var i = _wiFiEventAnnotations.Count - 1; i >= 2; i--)
                {
                    var annotation = _wiFiEventAnnotations[i];
                    try
                    {
                        if (annotation.X1 == null) continue;
                        if ((DateTime)annotation.X1 >= oldestTime) continue;
                        _wiFiEventAnnotations.RemoveAt(i);
                    }
                    catch (Exception ex)
                    {
                        LogService.Error("Exception while removing annotations. Main Exception {0}", ExceptionExtensions.Cleanse(ex));
                    }
                }
            }
        }

        #endregion
        #endregion
    }
}
