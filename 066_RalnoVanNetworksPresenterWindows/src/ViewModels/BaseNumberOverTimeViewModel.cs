/*
 * Abstract base view model for a value-over-time graph, drawn as frozen bitmaps: a y-axis strip,
 * horizontal grid lines, a time x-axis and a content image that subclasses supply by overriding
 * CreateCompositeImage. Size reports arrive through ItsSizeChangedCommand, are filtered for
 * sub-pixel jitter and stored in ItsViewModelControlSize, which marks the axes stale and calls
 * UpdateGraph. UpdateGraph redraws both axes when either axis image is missing or _needsUpdate is
 * set, otherwise only the x-axis, and then redraws the content. The time span and scaling factor
 * are shared state updated from event-aggregator subscriptions, and they take effect only on the
 * next draw.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.NetworksPresenter.Windows.Drawing;
using RalnoVan.WiFiAnalytics;
using RalnoVan.WiFiAnalytics.Models;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    public abstract class BaseNumberOverTimeViewModel : RalnoVan.Infrastructure.ViewModels.NotificationObject
    {
        protected const float DEFAULT_Y_MAX = 0.07f;

        private readonly IEventAggregator _eventAggregator;
        private readonly IAppSettingsAccessor _settingAccessor;
        private readonly ITimeframeSynchronizer _timeframeSynchronizer;
        protected readonly ScanningStateModel _scanningStateModel;
        private BitmapSource _compositeImageSource;
        /// <summary>
        /// Width of the x-axis time window. It starts from the synchronizer's seconds and is
        /// replaced whenever the applicationTimeSpanSeconds setting changes.
        /// </summary>
        internal TimeSpan graphTimeSpan;
        private Size _controlSize;
        private BitmapSource _xAxisImageSource;
        private BitmapSource _yAxisImageSource;
        private BitmapSource _yAxisLinesImageSource;
        private float _yAxisMax = DEFAULT_Y_MAX;
        private NetworkDrawingSizeInitializer _itsSizeInitalizer;
        /// <summary>
        /// Starts at 1 and follows WindowScalingEvent. Every bitmap is sized with it, so a new
        /// scale shows up only on the next draw.
        /// </summary>
        private float _scalingFactor;
        /// <summary>
        /// Set when the control size or y max changes, which forces DrawBothAxes on the next
        /// UpdateGraph. DrawBothAxes clears it when it finishes.
        /// </summary>
        private bool _needsUpdate;
        private ICommand _sizeChangedCommand;

        public BitmapSource ItsCompositeImageSource
        {
            get => _compositeImageSource;
            set
            {
                if (_compositeImageSource == value)
                    return;

                _compositeImageSource = value;
                // Freezing makes the WPF bitmap immutable and usable from other threads. The
                // null-conditional lets a null image be assigned.
                _compositeImageSource?.Freeze();
                RaisePropertyChanged(() => ItsCompositeImageSource);
            }
        }

        public ICommand ItsSizeChangedCommand
        {
            get => _sizeChangedCommand;
            protected set => _sizeChangedCommand = value;
        }

        public Size ItsViewModelControlSize
        {
            get => _controlSize;
            set
            {
                if (value == _controlSize)
                {
                    return;
                }
                _controlSize = value;
                _needsUpdate = true;
                // Redraws immediately. A size with a zero dimension is still stored, but
                // UpdateGraph then returns without drawing.
                UpdateGraph();
            }
        }

        public BitmapSource ItsXAxisImageSource
        {
            get => _xAxisImageSource;
            set
            {
                if (_xAxisImageSource == value)
                    return;

                _xAxisImageSource = value;
                _xAxisImageSource?.Freeze();
                RaisePropertyChanged(() => ItsXAxisImageSource);
            }
        }

        public BitmapSource ItsYAxisImageSource
        {
            get => _yAxisImageSource;
            set
            {
                if (_yAxisImageSource == value)
                    return;

                _yAxisImageSource = value;
                _yAxisImageSource?.Freeze();
                RaisePropertyChanged(() => ItsYAxisImageSource);
            }
        }

        public BitmapSource ItsYAxisLinesImageSource
        {
            get => _yAxisLinesImageSource;
            set
            {
                if (_yAxisLinesImageSource == value)
                    return;

                _yAxisLinesImageSource = value;
                _yAxisLinesImageSource?.Freeze();
                RaisePropertyChanged(() => ItsYAxisLinesImageSource);
            }
        }
        public float ItsYAxisMin => 0;

        public float ItsYAxisMax
        {
            get => _yAxisMax;
            set
            {
                // Changes under 0.001 are ignored. A real change only marks the axes stale and
                // does not redraw by itself.
                if (Math.Abs(value - _yAxisMax) < .001)
                {
                    return;
                }

                _yAxisMax = value;
                _needsUpdate = true;
            }
        }

        /// <summary>
        /// Spacing between y tick marks. Changing it does not set _needsUpdate.
        /// </summary>
        public float ItsYAxisStepSize
        {
            get => _yAxisStepSize;
            set => _yAxisStepSize = value;
        }
        private float _yAxisStepSize = .05f;

        public BaseNumberOverTimeViewModel(IEventAggregator eventAggregator, IAppSettingsAccessor setttingsAccessor, ITimeframeSynchronizer timeframeSynchronizer, ScanningStateModel scanningStateModel)
        {
            _eventAggregator = eventAggregator;
            _scanningStateModel = scanningStateModel;
            _settingAccessor = setttingsAccessor;
            _timeframeSynchronizer = timeframeSynchronizer;
            _scalingFactor = 1f;
            SubscribeToEvents();
        }

        private void SubscribeToEvents()
        {
            ItsSizeChangedCommand = new DelegateCommand<object>(OnSizeChangedCommandreceived);
            // The cast truncates fractional seconds, so 90.7 becomes a 90 s window.
            graphTimeSpan = new TimeSpan(0, 0, (int)_timeframeSynchronizer.ItsTimeSpanSeconds);
            _itsSizeInitalizer = new NetworkDrawingSizeInitializer(_eventAggregator);
            // The filter passes only the time-span setting. The handler runs on the publishing
            // thread, and false asks Prism to hold the subscriber by a weak reference.
            _eventAggregator.GetEvent<AppSettingUpdatedEvent<int>>().Subscribe(OnAppSettingUpdated, ThreadOption.PublisherThread, false, setting => setting.Key == "applicationTimeSpanSeconds");
            _eventAggregator.GetEvent<WindowScalingEvent>().Subscribe(OnWindowScaleChanged);
        }

        private void OnWindowScaleChanged(float newScale)
        {
            _scalingFactor = newScale;
        }

        private void OnAppSettingUpdated(AppSetting<int> newSettingdata)
        {
            graphTimeSpan = new TimeSpan(0, 0, newSettingdata.NewValue);
        }

        private void OnSizeChangedCommandreceived(object arg)
        {
            // The command argument must be a boxed Size, or this cast throws.
            Size newSize = (Size)arg;
            // The jitter check applies only once a non-zero size has been set through
            // ItsViewModelControlSize. Storing newSize there triggers UpdateGraph at the new size.
            if (ItsViewModelControlSize.Width > 0 && ItsViewModelControlSize.Height > 0)
            {
                // For example, with 400x300 stored, a report of 400.6x299.5 is dropped, while
                // 401x300 passes because a difference of exactly 1 is not below 1.
                if (Math.Abs(ItsViewModelControlSize.Height - newSize.Height) < 1 && Math.Abs(ItsViewModelControlSize.Width - newSize.Width) < 1)
                    return;
            }
            ItsViewModelControlSize = newSize;
        }

        protected void UpdateGraph()
        {
            Size controlSize = ItsViewModelControlSize;
            // Nothing is drawn until both dimensions are non-zero.
            if (Math.Abs(controlSize.Width - 0) < .001 || Math.Abs(controlSize.Height - 0) < .001)
                return;

            if (ItsXAxisImageSource == null || ItsYAxisImageSource == null || _needsUpdate)
                DrawBothAxes();
            else
                DrawXAxis();

            DrawContent();
        }

        protected void DrawContent()
        {
            ItsCompositeImageSource = CreateCompositeImage();
        }

        protected void DrawBothAxes()
        {
            float yAxisMin = 0;
            // The loop bound is lowered by a quarter step so that a tick lying at or near the max
            // is left out. With max 0.07 and step 0.05 the bound is 0.0575, giving ticks 0 and
            // 0.05; with max 0.10 it is 0.0875, so 0.10 gets no tick.
            float yAxisMax = _yAxisMax - ItsYAxisStepSize / 4;

            var yAxisTickMarkList = new List<float>();
            while (yAxisMin < yAxisMax)
            {
                yAxisTickMarkList.Add(yAxisMin);
                yAxisMin += ItsYAxisStepSize;
            }
            // The axis range still uses the full ItsYAxisMax, so the top of the axis has no label
            // when the tick loop stops below it.
            var yAxisData = new YAxisGenericDrawableData(NetworkGraphYAxisAlignmentEnum.Left, yAxisTickMarkList, ItsYAxisMin, ItsYAxisMax, 25, _scalingFactor, null);
            // Grid lines fill the plot area: the control width minus the 35 px y-axis strip, and
            // the height minus the 25 px x-axis strip.
            ItsYAxisLinesImageSource = (new GraphUtilizationLinesDrawableData(NetworkGraphYAxisAlignmentEnum.Left,
                yAxisTickMarkList,
                ItsYAxisMin,
                ItsYAxisMax)).GetBitmap(new SizeParameters((int)ItsViewModelControlSize.Width - 35, (int)(ItsViewModelControlSize.Height - 25), _scalingFactor));

            TimeSpan appTimeSpanSeconds = graphTimeSpan;
            // The y-axis strip is 35 px wide and spans the full control height.
            ItsYAxisImageSource = yAxisData.GetBitmap(new SizeParameters(35, (int)ItsViewModelControlSize.Height, _scalingFactor));
            DateTime endDate = _scanningStateModel.EndDate;
            // The time window ends at the scanning end date converted to local time.
            var xAxisData = new XAxisOverTimeDrawableData(appTimeSpanSeconds, endDate.ToLocalTime(), _scalingFactor);
            ItsXAxisImageSource = xAxisData.GetBitmap(new SizeParameters((int)ItsViewModelControlSize.Width - 35, 25, _scalingFactor));
            _needsUpdate = false;
        }

        /// <summary>
        /// Redraws only the time axis. It is used when the y range is unchanged but the end date
        /// may have moved.
        /// </summary>
        protected void DrawXAxis()
        {
            TimeSpan appTimeSpanSeconds = graphTimeSpan;
            DateTime endDate = _scanningStateModel.EndDate;
            var xAxisData = new XAxisOverTimeDrawableData(appTimeSpanSeconds, endDate.ToLocalTime(), _scalingFactor);
            ItsXAxisImageSource = xAxisData.GetBitmap(new SizeParameters((int)ItsViewModelControlSize.Width - 35, 25, _scalingFactor));
        }

        /// <summary>
        /// Returns the plot-area size with each side clamped at zero. For example, 500x300 gives
        /// 465x275, and 30x20 gives 0x0.
        /// </summary>
        internal SizeParameters GetSizeParameters()
        {
            int yAxisHeight = (int)Math.Max(ItsViewModelControlSize.Height - 25, 0);
            int xAxisWidth = (int)Math.Max(ItsViewModelControlSize.Width - 35, 0);
            return new SizeParameters(xAxisWidth, yAxisHeight, _scalingFactor);
        }

        /// <summary>
        /// Subclasses override this to render the graph content. The base returns null, which
        /// clears ItsCompositeImageSource on each draw.
        /// </summary>
        internal virtual BitmapSource CreateCompositeImage()
        {
            return null;
        }
    }
}
