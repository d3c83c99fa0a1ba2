/*
 * Renders a waterfall view as four bound bitmaps: a channel x-axis, a time y-axis, horizontal grid
 * lines and the waterfall image itself. The constructor subscribes to aggregator events, and
 * nearly all of them call RecalculateAxesAndMaybeDraw, which merges requests into one Draw per 250
 * ms timer tick; setting ItsViewModelControlSize calls Draw directly. Draw checks that the control
 * is large enough and redraws the x-axis. It then builds the time labels, and GetTimeAxis sets the
 * tail time and step size that the later steps read. Last, it reuses or re-renders the y-axis and
 * lines, and repaints the waterfall at most every 100 ms unless forced.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using RalnoVan.Local.WiSpy.Events;
using RalnoVan.NetworksPresenter.Windows.Controller;
using RalnoVan.NetworksPresenter.Windows.Drawing;
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.NetworksPresenter.Windows.Services;
using RalnoVan.NetworksPresenter.Windows.Views;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Tonic.Common;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Models;
using IDrawableImageProvider = RalnoVan.NetworksPresenter.Windows.Interfaces.IDrawableImageProvider;
using TimeFrameUpdatedEvent = RalnoVan.Tonic.Common.Events.TimeFrameUpdatedEvent;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// Abstract base whose constructor is internal, so derived view models share the event wiring,
    /// the redraw throttling and the bitmap caching below.
    /// </summary>
    public abstract class BaseWaterfallViewModel : NotificationObject
    {
        internal readonly IEventAggregator eventAggregator;

        private readonly ICaptureNavigationWindowService _itsCaptureNavigationWindowService;

        private readonly ScanningStateModel _itsScanningStateModel;

        private readonly NetworkDrawingSizeInitializer _itsNetworkDrawableSizeInitializer;
        private Size _itsViewModelControlSize;

        /// <summary>
        /// OnNetworkChanged passes this value as the force flag, so a waterfall data update asks
        /// for a draw that skips the 100 ms limit in DrawWaterfallIfDue.
        /// </summary>
        private bool _itsFlagToRedraw = true;

        private BitmapSource _itsXAxisImageSource;
        private BitmapSource _itsYAxisImageSource;
        private BitmapSource _itsHorizontalLineImageSource;
        private BitmapSource _itsWaterfallImageSource;

        /// <summary>
        /// Set from LiveStatusChangedEvent and handed to the image provider on each waterfall
        /// render.
        /// </summary>
        private bool _controlIsLive;

        private readonly object _graphLock = new object();

        /// <summary>
        /// Scaling factor from WindowScalingEvent, passed into every SizeParameters and drawable
        /// that is built here; changing it does not start a redraw by itself.
        /// </summary>
        private float _itsSampleRectHeight = 1.0f;

        /// <summary>
        /// Time of the last waterfall render, used for the 100 ms limit; it starts at
        /// DateTime.MinValue, so the first request always renders.
        /// </summary>
        private DateTime _itsLastDrawing;

        /// <summary>
        /// Channels handed to the x-axis drawable; they are rebuilt from the band when the country
        /// changes.
        /// </summary>
        private List<Channel> _channels;

        /// <summary>
        /// A value copy of the labels used for the last y-axis render;
        /// DrawTimeAxisAndAmplitudeLines compares the new labels with it to decide whether to
        /// re-render.
        /// </summary>
        private List<TimeAxisDescriptorElement> _oldTimeAxisDescriptorList;

        private Size _oldSizeForLines;

        private BitmapSource _oldAmplitudeImageSource;
        private BitmapSource _oldHorizontalLineImageSource;

        /// <summary>
        /// Shared state of the redraw throttle. _isHighResolution is true while a tick is pending,
        /// the next flag records that a redraw was requested, and _redrawsSkippedRecently records
        /// whether any of those requests asked for a forced waterfall render.
        /// </summary>
        private DispatcherTimer _redrawTimer;
        private bool _modifiersAndItsWaterfallNeedToBeChecked;
        private bool _redrawsSkippedRecently;
        private bool _isHighResolution;
        private IDrawableImageProvider _itsWaterfallDrawableImageProvider;
        private DateTime _itsTailTime;
        private TimeSpan _itsSelectedTimeSpan;
        private ChannelBand _itsChannelBand;
        private ICommand _itsSizeChangedCommand;
        private NetworkGraphYAxisAlignmentEnum _itsYAxisAlignment;
        private float _itsYAxisStepSize;
        private WaterfallController _itsWaterfallController;
        private TonicSweepDataProcessor _itsTonicSweepDataProcessor;
        public IDrawableImageProvider ItsWaterfallDrawableImageProvider
        {
            get { return _itsWaterfallDrawableImageProvider; }
            set { _itsWaterfallDrawableImageProvider = value; }
        }
        private DateTime ItsTailTime
        {
            get { return _itsTailTime; }
            set { _itsTailTime = value; }
        }
        private TimeSpan ItsSelectedTimeSpan
        {
            get { return _itsSelectedTimeSpan; }
            set { _itsSelectedTimeSpan = value; }
        }
        protected ChannelBand ItsChannelBand
        {
            get { return _itsChannelBand; }
            set { _itsChannelBand = value; }
        }
        /// <summary>
        /// Setting a new size draws right away instead of waiting for the timer; the waterfall part
        /// still obeys the 100 ms limit because this call is not forced.
        /// </summary>
        public Size ItsViewModelControlSize
        {
            get { return _itsViewModelControlSize; }
            set
            {
                if (_itsViewModelControlSize == value)
                    return;

                _itsViewModelControlSize = value;
                Draw();
            }
        }
        /// <summary>
        ///     If this field is null, nothing will happen when you change the size
        /// </summary>
        public ICommand ItsSizeChangedCommand
        {
            get { return _itsSizeChangedCommand; }
            protected set { _itsSizeChangedCommand = value; }
        }

        private NetworkGraphYAxisAlignmentEnum ItsYAxisAlignment
        {
            get { return _itsYAxisAlignment; }
            set { _itsYAxisAlignment = value; }
        }

        /// <summary>
        /// Each image setter raises a change notification only when the reference differs, so
        /// reassigning a cached bitmap notifies nothing.
        /// </summary>
        public BitmapSource ItsXAxisImageSource
        {
            get { return _itsXAxisImageSource; }
            set
            {
                if (_itsXAxisImageSource == value)
                    return;

                _itsXAxisImageSource = value;
                RaisePropertyChanged(() => ItsXAxisImageSource);
            }
        }

        public BitmapSource ItsYAxisImageSource
        {
            get { return _itsYAxisImageSource; }
            set
            {
                if (_itsYAxisImageSource == value)
                    return;
                _itsYAxisImageSource = value;
                RaisePropertyChanged(() => ItsYAxisImageSource);
            }
        }

        public BitmapSource ItsHorizontalLineImageSource
        {
            get { return _itsHorizontalLineImageSource; }
            set
            {
                if (_itsHorizontalLineImageSource == value)
                    return;
                _itsHorizontalLineImageSource = value;
                RaisePropertyChanged(() => ItsHorizontalLineImageSource);
            }
        }

        public BitmapSource ItsWaterfallImageSource
        {
            get { return _itsWaterfallImageSource; }
            set
            {
                if (_itsWaterfallImageSource == value)
                    return;
                _itsWaterfallImageSource = value;
                RaisePropertyChanged(() => ItsWaterfallImageSource);
            }
        }

        private float ItsYAxisStepSize
        {
            get { return _itsYAxisStepSize; }
            set { _itsYAxisStepSize = value; }
        }

        public WaterfallController ItsWaterfallController
        {
            get { return _itsWaterfallController; }
            set { _itsWaterfallController = value; }
        }

        public TonicSweepDataProcessor ItsTonicSweepDataProcessor
        {
            get { return _itsTonicSweepDataProcessor; }
            set { _itsTonicSweepDataProcessor = value; }
        }

        /// <summary>
        /// The fields must be assigned before SetupCollections, which reads the channel band, and
        /// subscriptions come last, so no handler runs on a half-built object.
        /// </summary>
        internal BaseWaterfallViewModel(
            IEventAggregator itsEventAggregator, NetworkDrawingSizeInitializer networkDrawingSizeInitializer,
            ChannelBand channelBand,
            ScanningStateModel scanningStateModel, ICaptureNavigationWindowService captureNavigationWindowService)
        {
            this.eventAggregator = itsEventAggregator;
            _itsNetworkDrawableSizeInitializer = networkDrawingSizeInitializer;
            _itsChannelBand = channelBand;
            _itsScanningStateModel = scanningStateModel;
            _itsCaptureNavigationWindowService = captureNavigationWindowService;

            SetupCollections();
            SetupEventSubscribers();
        }

        /// <summary>
        /// Builds the default channels for the band and binds the size command to
        /// HandleSizeChanged.
        /// </summary>
        private void SetupCollections()
        {
            _itsSampleRectHeight = 1f;
            ItsYAxisAlignment = default(NetworkGraphYAxisAlignmentEnum);
            _channels = _itsChannelBand.CreateDefaultChannelsForBand(false);
            ItsSizeChangedCommand = new DelegateCommand(HandleSizeChanged);
        }

        private void SetupEventSubscribers()
        {
            eventAggregator.GetEvent<WiFiCollectionsUpdatedOnTimeFrameChangedEvent>().Subscribe(OnCollectionUpdated);
            eventAggregator.GetEvent<WindowScalingEvent>()
                              .Subscribe(OnWindowScalingChanged);
            eventAggregator.GetEvent<TimeFrameUpdatedEvent>().Subscribe(OnTimeFrameUpdated, true);
            eventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(OnLiveStatusUpdated);
            eventAggregator.GetEvent<WaterfallDataUpdatedOnTimeFrameChangedEvent>().Subscribe(OnNetworkChanged);
            eventAggregator.GetEvent<CentralTimerElapsedEvent>().Subscribe(OnCentralTimerElapsed, true);
            eventAggregator.GetEvent<ClearSweepDataRequestEvent>().Subscribe(OnClearSweepDataRequest);
            eventAggregator.GetEvent<CountryChangedEvent>().Subscribe(OnCountryChanged);
            eventAggregator.GetEvent<ViewTypeSelectedEvent>().Subscribe(OnViewTypeSelected);
        }

        /// <summary>
        /// Throttles redraw requests. The first call starts a 250 ms timer, and calls made while it
        /// is pending only set flags and return. When the timer ticks, one Draw runs, forced if any
        /// of the merged calls passed force, so a burst of requests gives a single Draw about 250
        /// ms after the first one.
        /// </summary>
        private void RecalculateAxesAndMaybeDraw(bool force = false)
        {
            _modifiersAndItsWaterfallNeedToBeChecked = true;
            // OR-ing keeps a forced request from being lost when an unforced one follows it before
            // the tick.
            _redrawsSkippedRecently |= force;

            if (_isHighResolution)
                return;

            _isHighResolution = true;

            // The timer is created once, on the dispatcher of the thread that first calls this
            // method, and its ticks run on that dispatcher.
            if (_redrawTimer == null)
            {
                _redrawTimer = new DispatcherTimer();
                _redrawTimer.Interval = TimeSpan.FromMilliseconds(250);
                _redrawTimer.Tick +=
                    (sender, args) =>
                        {
                            // Stopping first makes each tick a one-shot, and clearing the pending
                            // flag lets the next request start a new cycle.
                            _redrawTimer.Stop();
                            _isHighResolution = false;

                            if (!_modifiersAndItsWaterfallNeedToBeChecked)
                                return;

                            bool forceRedraw = _redrawsSkippedRecently;
                            _redrawsSkippedRecently = false;
                            _modifiersAndItsWaterfallNeedToBeChecked = false;
                            Draw(forceRedraw);
                        };
            }

            _redrawTimer.Stop(); //The timer is reset everytime that we need to redraw.
            _redrawTimer.Start();
        }

        private void OnNetworkChanged(EventArgs networkChanges)
        {
            // The flag is true, so network data changes always request a forced waterfall render.
            RecalculateAxesAndMaybeDraw(_itsFlagToRedraw);
        }

        private void OnLiveStatusUpdated(bool isLive)
        {
            _controlIsLive = isLive;
        }

        private void OnViewTypeSelected(ViewTypeSelectedEventArgs args)
        {
            if(args == null)
                return;

            // Only the Desktop and NetworkGraph views, at a detail level other than Basic, cause a
            // redraw; any other selection is ignored.
            var selectedViewType = args.ToViewType();
            var tabletGraphViewTypeIsSelected = selectedViewType == ViewType.NetworkGraph;
            var selectedViewtypeIsDesktopOrTablet = (selectedViewType == ViewType.Desktop || tabletGraphViewTypeIsSelected);
            if (selectedViewtypeIsDesktopOrTablet && args.ToDetailLevel() != DetailLevel.Basic)
            {
                RecalculateAxesAndMaybeDraw();
            }
        }
        private void OnCountryChanged(string countryCode)
        {
            // The channel list depends on the country, so it is rebuilt before the axes are
            // redrawn.
            _channels = _itsChannelBand.CreateDefaultChannelsForBand(false);
            RecalculateAxesAndMaybeDraw();
        }

        private void OnClearSweepDataRequest(EventArgs obj)
        {
            // Clearing only drops the bound image; the next waterfall render builds a new one.
            ItsWaterfallImageSource = null;
        }

        /// <summary>
        /// The order matters: GetTimeAxis sets the tail time and step size before the y-axis and
        /// lines are drawn from its labels, and the waterfall comes last. drawFromScratch only
        /// skips the 100 ms limit for the waterfall.
        /// </summary>
        private void Draw(bool drawFromScratch = false)
        {
            if (DrawableAreaOfNetworkGraphIsLargeEnough() == false)
                return;

            DrawXAxis();
            List<TimeAxisDescriptorElement> timeAxisDescriptorList = GetTimeAxis();
            DrawTimeAxisAndAmplitudeLines(timeAxisDescriptorList);
            DrawWaterfallIfDue(drawFromScratch);
        }

        private void OnCentralTimerElapsed(long timeElapsed)
        {
            // Only even counts go on, which halves the rate: a count of 3 returns here, while 4
            // requests a redraw if scanning is running.
            long remainder = timeElapsed % 2;
            if (remainder != 0)
            {
                return;
            }

            if (_itsScanningStateModel.IsRunning)
            {
                RecalculateAxesAndMaybeDraw();
            }
        }

        private void OnTimeFrameUpdated(TimeSpan newTimeFrameSpan)
        {
            ItsSelectedTimeSpan = newTimeFrameSpan;
            RecalculateAxesAndMaybeDraw();
        }

        /// <summary>
        /// The x-axis is redrawn right away so it follows the new width, while the rest of the
        /// redraw goes through the 250 ms throttle.
        /// </summary>
        internal void HandleSizeChanged()
        {
            if (DrawableAreaOfNetworkGraphIsLargeEnough() == false)
                return;

            DrawXAxis();
            RecalculateAxesAndMaybeDraw();
        }

        private void OnCollectionUpdated(EventArgs args)
        {
            RecalculateAxesAndMaybeDraw();
        }

        private void OnWindowScalingChanged(float scaling)
        {
            _itsSampleRectHeight = scaling;
        }

        private void DrawWaterfallIfDue(bool force = false)
        {
            // Example: a call 70 ms after the last render returns without drawing unless force is
            // set; one at 100 ms or later renders and moves the mark.
            DateTime now = DateTime.Now;
            if (!force && now < _itsLastDrawing.AddMilliseconds(100))
                return;

            _itsLastDrawing = now;
            DrawWaterfallBitmapSource();
        }

        private void DrawWaterfallBitmapSource()
        {
            try
            {
                // The waterfall area leaves 35 px on the left for the time axis and 25 px for the
                // channel axis; a 400 x 300 control gives a 365 x 275 image.
                SizeParameters sizeParameters = new SizeParameters((int)_itsViewModelControlSize.Width - 35, (int)_itsViewModelControlSize.Height - 25, _itsSampleRectHeight);

                ItsWaterfallImageSource = GetImageSource(sizeParameters);

            }
            catch (NullReferenceException)
            {
                //gets thrown when we want to draw, sometimes, but we have already destructed some of the drawables
            }
        }

        private BitmapSource GetImageSource(SizeParameters sizeParameters)
        {
            // The provider is built lazily, from whatever ItsTonicSweepDataProcessor and
            // ItsWaterfallController hold at the first render, and is then reused; setting
            // ItsWaterfallDrawableImageProvider to null makes the next render build a new one.
            if (_itsWaterfallDrawableImageProvider == null)
            {
                _itsWaterfallDrawableImageProvider = new DrawableImageProvider(_itsTonicSweepDataProcessor, _itsWaterfallController);
            }
            return _itsWaterfallDrawableImageProvider?.GetWaterfallBitmapSource(sizeParameters, _controlIsLive);
        }

        /// <summary>
        /// The size is truncated to whole pixels before the check, so the control must be at least
        /// 36 x 26; a width of 35.9 becomes 35 and fails.
        /// </summary>
        private bool DrawableAreaOfNetworkGraphIsLargeEnough()
        {
            Size itsViewModelControlSize = _itsViewModelControlSize;
            int itsWidth = (int)itsViewModelControlSize.Width;
            int itsHeight = (int)itsViewModelControlSize.Height;
            return (itsWidth - 35 > 0) && (itsHeight - 25 > 0);
        }

        /// <summary>
        /// Builds the time labels. The newest time comes from the first packet time while scanning,
        /// from the controller's last session update when ready, and is DateTime.MinValue
        /// otherwise. The tail is that time minus the selected span. The step is chosen, the first
        /// label is rounded to a whole step after the tail, and labels follow one step apart until
        /// the end of the span.
        /// </summary>
        private List<TimeAxisDescriptorElement> GetTimeAxis()
        {
            DateTime timeStampOnThis;
            if (_itsScanningStateModel.IsRunning)
            {
                timeStampOnThis = _itsCaptureNavigationWindowService.GetFirstPacketTime();
            }
            else
            {
                timeStampOnThis = _itsScanningStateModel.IsReady ? _itsWaterfallController.ItsSessionLastUpdateDateTime : DateTime.MinValue;
            }

            // Clamping at MinValue keeps Subtract from going below the smallest DateTime, which
            // would throw.
            if (timeStampOnThis > DateTime.MinValue.Add(_itsSelectedTimeSpan))
            {
                _itsTailTime = timeStampOnThis.Subtract(_itsSelectedTimeSpan);
            }
            else
            {
                _itsTailTime = DateTime.MinValue;
            }

            TimeSpan selectedTimeSpan = _itsSelectedTimeSpan;
            float totalSeconds = (float)selectedTimeSpan.TotalSeconds;
            TimeAxisDescriptor timeAxisDescriptor = new TimeAxisDescriptor();
            SetupYAxis((int)_itsViewModelControlSize.Width, (int)_itsViewModelControlSize.Height, totalSeconds);
            DateTime firstLabelTime = GetFirstLabelTime();
            double secondsFromTailToFirstLabel = firstLabelTime.Subtract(_itsTailTime).TotalSeconds;

            // Example: a 60 s span, a 10 s step and a tail at x:00:03 give a first label at
            // x:00:10, so this starts at 53 and counts down 53, 43, 33, 23, 13, 3, giving labels
            // at :10, :20, :30, :40, :50 and x:01:00.
            double secondsBeforeEnd = totalSeconds - secondsFromTailToFirstLabel;
            while (secondsBeforeEnd > 0)
            {
                DrawingAxis(timeAxisDescriptor, (float)secondsBeforeEnd, totalSeconds);
                secondsBeforeEnd -= ItsYAxisStepSize;
            }

            return timeAxisDescriptor.ItsAxisDescriptorList;
        }

        private DateTime GetFirstLabelTime()
        {
            // A tail of DateTime.MaxValue is returned as it is, because adding the step to it
            // would overflow.
            if (ItsTailTime == DateTime.MaxValue)
                return ItsTailTime;

            DateTime tailTime = ItsTailTime;
            // Adding one step before rounding down puts the first label after the tail and no more
            // than one step later; milliseconds and the DateTimeKind are dropped by the rebuild
            // below.
            DateTime nextLabelTime = tailTime.Add(new TimeSpan(0, 0, (int)ItsYAxisStepSize));
            int second = nextLabelTime.Second;
            int minute = nextLabelTime.Minute;
            int hour = nextLabelTime.Hour;
            int day = nextLabelTime.Day;
            int month = nextLabelTime.Month;
            int year = nextLabelTime.Year;

            // Steps under a minute round the seconds, steps under an hour round the minutes and
            // zero the seconds, and longer steps round the hours; for example a step of 300 rounds
            // x:17:42 down to x:15:00.
            if (ItsYAxisStepSize < 60)
            {
                second = second / (int)ItsYAxisStepSize * (int)ItsYAxisStepSize;
            }
            else if (ItsYAxisStepSize < 60 * 60)
            {
                second = 0;
                minute = minute / ((int)ItsYAxisStepSize / 60) * ((int)ItsYAxisStepSize / 60);
            }
            else
            {
                second = 0;
                minute = 0;
                hour = hour / ((int)ItsYAxisStepSize / (60 * 60)) * ((int)ItsYAxisStepSize / (60 * 60));
            }

            return new DateTime(year, month, day, hour, minute, second);
        }

        private void DrawingAxis(TimeAxisDescriptor timeAxisDescriptor, float secondsBeforeTail, float totalSeconds)
        {
            string label;
            DateTime tailTime = _itsTailTime;
            // The label time is the tail plus the offset into the span; GetTimeAxis passes the
            // countdown value here, so the offset is span minus countdown.
            DateTime timeStamp = tailTime.AddSeconds(_itsSelectedTimeSpan.TotalSeconds - secondsBeforeTail);

            // Times more than half a second past a whole second are rounded up so that labels land
            // on whole seconds.
            if (timeStamp.Millisecond > 500)
            {
                timeStamp = timeStamp.AddSeconds(1);
            }

            DateTime localTimeStamp = TimeZone.CurrentTimeZone.ToLocalTime(timeStamp);
            // Gives labels such as "3:05p"; with steps under a minute, labels that are not on a
            // whole minute become ":20" style seconds instead.
            label = localTimeStamp.ToString("h:mmt").ToLower();

            if (ItsYAxisStepSize < 60 && timeStamp.Second != 0)
            {
                label = timeStamp.ToString(":ss");
            }

            // The position passed is the label's offset in seconds from the tail, together with
            // the step and the whole span.
            timeAxisDescriptor.Add(label, (float)_itsSelectedTimeSpan.TotalSeconds - secondsBeforeTail, ItsYAxisStepSize, totalSeconds);
        }

        private void DrawTimeAxisAndAmplitudeLines(List<TimeAxisDescriptorElement> timeAxisDescriptorList)
        {
            Size sizeOfYAxis = new Size(35, (int)_itsViewModelControlSize.Height);

            // The comparison is by value, through TimeAxisElementComparer, so rebuilt but equal
            // labels count as unchanged.
            bool timeAxisChanged = _oldTimeAxisDescriptorList == null ||
                                   timeAxisDescriptorList.Count != _oldTimeAxisDescriptorList.Count ||
                                   !timeAxisDescriptorList.SequenceEqual(_oldTimeAxisDescriptorList, new TimeAxisElementComparer());
            bool sizeChanged = _oldSizeForLines != sizeOfYAxis;

            // When the labels and the height are unchanged and both bitmaps exist, the cached
            // bitmaps are reused without rendering again.
            if (!timeAxisChanged && !sizeChanged && _oldAmplitudeImageSource != null && _oldHorizontalLineImageSource != null)
            {
                ItsYAxisImageSource = _oldAmplitudeImageSource;
                ItsHorizontalLineImageSource = _oldHorizontalLineImageSource;
                return;
            }

            YAxisTimeDrawableData yAxis = new YAxisTimeDrawableData(ItsYAxisAlignment, timeAxisDescriptorList, 25, 5, _itsSampleRectHeight, null);
            GraphAmpitudeLinesDrawableData graphCenterDrawables = new GraphAmpitudeLinesDrawableData(ItsYAxisAlignment, timeAxisDescriptorList, 5);

            if (Application.Current?.Dispatcher != null)
            {
                try
                {
                    // Rendering runs synchronously on the UI dispatcher; a call made from the UI
                    // thread runs inline. A cancelled invoke is only traced, and the bound images
                    // then keep their previous values.
                    Application.Current?.Dispatcher.Invoke(() =>
                    {
                        _oldAmplitudeImageSource = yAxis.GetBitmap(new SizeParameters(35, (int) _itsViewModelControlSize.Height,
                                                                                         _itsSampleRectHeight));
                        _oldHorizontalLineImageSource = graphCenterDrawables.GetHorizontalLineBitmap(new SizeParameters((int) _itsViewModelControlSize.Width - 35,
                                                     (int) _itsViewModelControlSize.Height - 25, _itsSampleRectHeight));
                        ItsYAxisImageSource = _oldAmplitudeImageSource;
                        ItsHorizontalLineImageSource = _oldHorizontalLineImageSource;
                    });
                }
                catch (TaskCanceledException ex)
                {
                    Trace.TraceError("The operation was canceled : {0}", ex.Message);
                }
            }

            // The snapshot copies each element field by field, so later changes to the live
            // descriptors cannot make the next comparison see false equality.
            _oldTimeAxisDescriptorList =
                timeAxisDescriptorList.Select(
                    descriptor =>
                    new TimeAxisDescriptorElement
                        {
                            ItsCenterValue = descriptor.ItsCenterValue,
                            ItsLabelString = descriptor.ItsLabelString,
                            ItsValueStepBetweenLabels = descriptor.ItsValueStepBetweenLabels,
                            ItsSelectedTimeSpan = descriptor.ItsSelectedTimeSpan
                        }).ToList();
            _oldSizeForLines = sizeOfYAxis;
        }

        /// <summary>
        /// Value equality over the four fields a label is rendered from; SequenceEqual uses only
        /// Equals, and GetHashCode is kept consistent with it.
        /// </summary>
        private class TimeAxisElementComparer : IEqualityComparer<TimeAxisDescriptorElement>
        {
            public bool Equals(TimeAxisDescriptorElement x, TimeAxisDescriptorElement y)
            {
                if (ReferenceEquals(x, y))
                    return true;

                if (x == null || y == null)
                    return false;

                if (x.ItsCenterValue == y.ItsCenterValue && x.ItsLabelString == y.ItsLabelString &&
                    x.ItsValueStepBetweenLabels == y.ItsValueStepBetweenLabels &&
                    x.ItsSelectedTimeSpan == y.ItsSelectedTimeSpan)
                {
                    return true;
                }

                return false;
            }

            #region Implementation of IEqualityComparer<RalnoVan.NetworksPresenter.Windows.Models.TimeAxisDescriptorElement>

            public int GetHashCode(TimeAxisDescriptorElement obj)
            {
                // Unchecked lets the 17/23 multiply-add wrap on overflow instead of throwing; a
                // null label counts as 0.
                unchecked
                {
                    int hash = 17;
                    hash = hash * 23 + obj.ItsCenterValue.GetHashCode();
                    hash = hash * 23 + (obj.ItsLabelString?.GetHashCode() ?? 0);
                    hash = hash * 23 + obj.ItsValueStepBetweenLabels.GetHashCode();
                    hash = hash * 23 + obj.ItsSelectedTimeSpan.GetHashCode();
                    return hash;
                }
            }

            #endregion
        }

        /// <summary>
        /// Chooses seconds per label so that labels are at least about 34.55 px apart, over a
        /// height that excludes the 25 px axis band and a 5 px margin. Example: a height of 330 and
        /// a span of 300 s give 1 s per pixel and a minimum of 34.55, so the step becomes 60. A
        /// zero span keeps the step at 1. The width is not used.
        /// </summary>
        private void SetupYAxis(int width, int height, float totalSecondsToDraw)
        {
            float secondsPerPixel = totalSecondsToDraw / (height - 25 - 5);

            //The idea is to figure out how many seconds to skip in between drawing the time axis.
            int stepIndex = 0;
            float minimumStepSize = 34.55f * secondsPerPixel;
            ItsYAxisStepSize = 1f;

            while (ItsYAxisStepSize < minimumStepSize)
            {
                // Steps grow 1, 2, 5, 10, 20, 50, 100, ... by alternating x2, x2.5, x2; 50 is
                // pulled back to 30 and 3000 to 1800 so labels land on half minutes and half
                // hours. Because stepIndex keeps counting, the multiplier after such a swap no
                // longer matches the swapped value (30 goes on to 60, 150, 300).
                ItsYAxisStepSize = ItsYAxisStepSize * (stepIndex++ % 3 == 1 ? 2.5f : 2f);

                // Traced from 1, the loop gives 1, 2, 5, 10, 20, 30, 60, 120, 300, 600, 1200,
                // 1800, 3600, 7200 and so on; both swaps are exact in float, so the equality tests
                // match.
                if (ItsYAxisStepSize == 50)
                {
                    ItsYAxisStepSize = 30;
                }
                if (ItsYAxisStepSize == 3000)
                {
                    ItsYAxisStepSize = 1800;
                }
            }
        }

        private void DrawXAxis()
        {
            // A new x-axis drawable is built on each call from the current channels, band, scaling
            // and time, and is rendered into a strip the waterfall's width wide and 25 px high.
            XAxisDrawableData xAxis = new XAxisDrawableData(_itsNetworkDrawableSizeInitializer, _itsChannelBand, _itsSampleRectHeight, _channels, DateTime.Now);

            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher != null)
            {
                //If your asynchronous operation returns on one thread while the application UI is managed by another thread, you must address
                //the possibility of an InvalidOperationException when you attempt to update the user interface from your worker thread.
                try
                {
                    Application.Current?.Dispatcher.Invoke(() => ItsXAxisImageSource = xAxis.GetBitmap(new SizeParameters((int)_itsViewModelControlSize.Width - 35, 25, _itsSampleRectHeight)));
                }
                catch (TaskCanceledException ex)
                {
                    Trace.TraceError("The operation was canceled : {0}", ex.Message);
                }
            }
        }
    }
}
