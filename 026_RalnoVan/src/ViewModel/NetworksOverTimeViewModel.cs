/*
 * Renders a graph of RSSI over time as bitmaps: one composite plot of signal history for the
 * graphed networks, plus separately drawn X, left Y and right Y axis strips. New Wi-Fi table data,
 * network selection, data-group and colour-scheme events and size changes all lead to redraws.
 * Each redraw reads the span and head time from the shared data window. It collects a history line
 * for each visible access point and hands them to the graph helper and image generator. The row
 * list is swapped, not mutated, under a lock that the composite render also takes.
 */
using RalnoVan.Chrome;
using RalnoVan.Controller;
using RalnoVan.Drawing;
using RalnoVan.Enum;
using RalnoVan.Event;
using RalnoVan.Helper;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Interface;
using RalnoVan.Local.Wifi;
using RalnoVan.Model;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.NetworksPresenter.Windows.Drawing;
using RalnoVan.View;
using AxesDrawer = RalnoVan.NetworksPresenter.Windows.Helpers.AxesDrawer;

namespace RalnoVan.ViewModel
{
    public class NetworksOverTimeViewModel : NotificationObject
    {
        private BitmapSource _itsCompositeImageSource;
        /// <summary>
        /// Backing field for ItsViewModelControlSize. DrawImageSourcesForComposite and
        /// UpdateCompositeIfTimeSpanHasChanged read it directly, and other members read it through
        /// the property.
        /// </summary>
        internal Size _itsViewModelControlSize;
        private BitmapSource _itsXAxisImageSource;
        private BitmapSource _itsLeftYAxisImageSource;
        private BitmapSource _itsRightYAxisImageSource;
        private readonly SelectedGroupTypeSynchronizer _itsSelectedGroupTypeSynchronizer;
        private readonly IEventAggregator _itsEventAggregator;
        /// <summary>
        /// AxesSizeChanged is called on this drawer before every size-driven redraw.
        /// </summary>
        internal IAxesDrawer ItsAxesDrawer;
        /// <summary>
        /// Guards replacement of ItsWifiTableRows and the composite render that enumerates them.
        /// </summary>
        private object _itsLock;
        private readonly StyleProvider _itsStyleProvider;
        private AbstractColorScheme _itsColorScheme;
        private readonly IDecoratedWiFiDataProvider _itsDecoratedWiFiDataProvider;
        private readonly IRssiOverTimeGraphHelper _itsRssiOverTimeGraphHelper;
        private readonly IImageSourceGenerator _itsImageSourceGenerator;
        private ICommand _itsSizeChangedCommand;
        protected TimeGraphLines ItsTimeGraphLines { get; set; }
        internal IList<IWifiTableRow> ItsWifiTableRows { get; set; }

        /// <summary>
        /// Initialize subscribes to events, so handlers can run as soon as construction finishes.
        /// </summary>
        public NetworksOverTimeViewModel(IEventAggregator eventAggregator, SelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer, StyleProvider styleProvider,
            IDecoratedWiFiDataProvider decoratedWiFiDataProvider, IRssiOverTimeGraphHelper rssiOverTimeGraphHelper, IImageSourceGenerator imageSourceGenerator)
        {
            _itsSelectedGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
            _itsStyleProvider = styleProvider;
            _itsDecoratedWiFiDataProvider = decoratedWiFiDataProvider;
            _itsEventAggregator = eventAggregator;
            _itsRssiOverTimeGraphHelper = rssiOverTimeGraphHelper;
            _itsImageSourceGenerator = imageSourceGenerator;

            Initialize();
        }

        /// <summary>
        /// The lock and the empty row list are created before the subscriptions, so a handler that
        /// fires early renders an empty graph instead of hitting null.
        /// </summary>
        private void Initialize()
        {
            ItsSizeChangedCommand = new DelegateCommand<object>(NetworksOverTimeViewModel_SizeChanged);
            ItsAxesDrawer = new AxesDrawer(true, false);
            _itsLock = new object();
            ItsTimeGraphLines = new TimeGraphLines();
            ItsColorScheme = _itsStyleProvider.ItsDisplayColorScheme;

            lock (_itsLock)
            {
                ItsWifiTableRows = new ObservableCollection<IWifiTableRow>();
            }

            SetupEventListeners();
        }

        private void SetupEventListeners()
        {
            // Only the data-group event is delivered on the UI thread. The Wi-Fi data and
            // selection handlers start task work and reach the UI thread later through
            // Dispatcher.Invoke.
            _itsEventAggregator.GetEvent<NetworkDataGroupAvailableEvent>().SubscribeOnUIThread(NetworkDataGroupAvailableHandler);
            _itsEventAggregator.GetEvent<WifiDataAvailableEvent>().Subscribe(WifiDataAvailableHandler);
            _itsEventAggregator.GetEvent<ColorSchemeChangedEvent>().Subscribe(ColorSchemeChangedHandler);
            _itsEventAggregator.GetEvent<NetworkSelectedEvent>().Subscribe(NetworkSelectedHandler);
        }

        /// <summary>
        /// Stores the selection first, so the redraw started on a task thread can mark that access
        /// point's line as selected.
        /// </summary>
        private void NetworkSelectedHandler(IAccessPoint selectedAccessPoint)
        {
            ItsSelectedNetwork = selectedAccessPoint;
            Task.Factory.StartNew(NetworkDataGroupAvailableHandler);
        }
        
        private void ColorSchemeChangedHandler(EventArgs eventArgs)
        {
            ItsColorScheme = _itsStyleProvider.ItsDisplayColorScheme;
        }

        private void WifiDataAvailableHandler(WifiTableRowListEventArgs eventArgs)
        {
            Task.Factory.StartNew(() =>
            {
                lock (_itsLock)
                {
                    // This swaps in a whole new list reference under the lock rather than mutating
                    // the old one, so a drawing pass that holds the lock sees one consistent list.
                    // ESSID grouping takes the ESSID rows, any other grouping the radio rows.
                    ItsWifiTableRows = _itsSelectedGroupTypeSynchronizer.ItsSelectedGroupType == GroupType.ESSID ? eventArgs.ItsWifiTableData.ItsEssidRows : eventArgs.ItsWifiTableData.ItsRadioRows;
                }

                // Runs outside the lock; the render takes the lock again itself.
                NetworkDataGroupAvailableHandler();
            });
        }

        /// <summary>
        /// The parameter must be a boxed Size or the cast throws. The handler returns while the
        /// stored size is not positive, or when both dimensions differ by less than 1. For example,
        /// stored 800x400 and new 800.5x400.7 means no redraw. It never stores the new size.
        /// </summary>
        private void NetworksOverTimeViewModel_SizeChanged(object size)
        {
            var s = (Size)size;
            if (ItsViewModelControlSize.Height <= 0D)
            {
                return;
            }
            if (ItsViewModelControlSize.Width <= 0D)
            {
                return;
            }
            if (Math.Abs(ItsViewModelControlSize.Width - s.Width) < 1 && Math.Abs(ItsViewModelControlSize.Height - s.Height) < 1)
            {
                return;
            }
            
            ItsAxesDrawer.AxesSizeChanged();
            UpdateComposite();
        }

        /// <summary>
        /// The second argument is the window start, not the head time. With head 12:10 and span 10
        /// minutes it is 12:00, and inside the render it becomes the data source's ItsEndTime.
        /// </summary>
        private void UpdateComposite()
        {
            var span = GetHistorySpan();
            var end = GetHistoryEndTime();
            var start = end.Subtract(span);

            ItsCompositeImageSource = ResizeAndDrawCompositeImageSource(span, start);
            DrawImageSourcesForComposite();
        }

        /// <summary>
        /// Axis strips match the plot area. For a control of 800x400, the X axis is 745x25 and each
        /// Y axis is 55x400. Both Y axes mark -90 to -30 in steps of 10 over a -100 to -20 range,
        /// and only the left one carries the "RSSI" label. Colours come from the style provider's
        /// current scheme, not from ItsColorScheme.
        /// </summary>
        private void DrawImageSourcesForComposite()
        {
            var axisLabelColor = _itsStyleProvider.ItsDisplayColorScheme.ItsAxisLabelColor.ToColor();
            var drawableData = new XAxisOverTimeDrawableData(GetHistorySpan(), GetHistoryEndTime(), axisLabelColor);
            var yAxisValues = new List<int>{ -90, -80, -70, -60, -50, -40, -30 };
            var yAxisDrawableData = new YAxisDrawableData(NetworkGraphYAxisAlignmentEnum.Left, yAxisValues, -100, -20, 25, 5, axisLabelColor, "RSSI");
            var rightYAxisDrawableData = new YAxisDrawableData(NetworkGraphYAxisAlignmentEnum.Right, yAxisValues, -100, -20, 25, 5, axisLabelColor);

            ItsXAxisImageSource = ItsAxesDrawer.DrawXAxis(drawableData, new SizeParameters((int)_itsViewModelControlSize.Width - 55, 25));
            ItsLeftYAxisImageSource = ItsAxesDrawer.DrawLeftYAxis(yAxisDrawableData, new SizeParameters(55, (int)_itsViewModelControlSize.Height));
            ItsRightYAxisImageSource = ItsAxesDrawer.DrawRightYAxis(rightYAxisDrawableData, new SizeParameters(55, (int)_itsViewModelControlSize.Height));
        }

        /// <summary>
        /// DataWindowProvider is static, so the span and head time are shared window state rather
        /// than per view model.
        /// </summary>
        private TimeSpan GetHistorySpan()
        {
            return DataWindowProvider.ItsWifiDataWindow.ItsTimeSpan;
        }

        private void UpdateCompositeIfTimeSpanHasChanged()
        {
            // Treats a dimension within 0.001 of zero as empty; negative sizes still pass this
            // check.
            if (Math.Abs(_itsViewModelControlSize.Height - 0) < 0.001 || Math.Abs(_itsViewModelControlSize.Width - 0) < 0.001)
            {
                return;
            }

            UpdateComposite();
        }

        /// <summary>
        /// Dispatcher.Invoke blocks the calling task thread until the UI-thread redraw finishes.
        /// </summary>
        private void NetworkDataGroupAvailableHandler()
        {
            Application.Current.Dispatcher.Invoke(ResetTimeGraphLinesAndUpdtaeComposite);
        }

        private DateTime GetHistoryEndTime()
        {
            return DataWindowProvider.ItsWifiDataWindow.ItsHeadTime;
        }

        /// <summary>
        /// The plot area is the control minus the 55-pixel Y strip and the 25-pixel X strip, so
        /// 800x400 gives 745x375. A non-positive size yields an empty BitmapImage.
        /// </summary>
        internal BitmapSource ResizeAndDrawCompositeImageSource(TimeSpan historySpan, DateTime historyEndTime)
        {
            if (ItsViewModelControlSize.Height <= 0)
            {
                return new BitmapImage();
            }

            if (ItsViewModelControlSize.Width <= 0)
            {
                return new BitmapImage();
            }

            // The group type is read once before the lock, so one render uses a single grouping
            // rule throughout.
            var selectedGroupType = _itsSelectedGroupTypeSynchronizer.ItsSelectedGroupType;
            lock (_itsLock)
            {
                var sizeParams = new SizeParameters((int) ItsViewModelControlSize.Width - 55, (int) ItsViewModelControlSize.Height - 25);
                var imageSources = GetImageSourcesForDataWidget(historySpan, historyEndTime, selectedGroupType, sizeParams);
                return _itsImageSourceGenerator.ComposeCompositeBitmap(imageSources, sizeParams, new Rect(0, 0, sizeParams.ItsWidth, sizeParams.ItsHeight));
            }
        }

        /// <summary>
        /// Color.Empty means no decorated radio was found; AddTimelineCollectionData uses it to
        /// skip the access point.
        /// </summary>
        internal RalnoVan.Infrastructure.Drawing.Color GetColorForAccessPoint(IAccessPoint ap)
        {
            var decoratedRadio = _itsDecoratedWiFiDataProvider.TryGetDecoratedRadioForAp(ap);
            return decoratedRadio == null ? RalnoVan.Infrastructure.Drawing.Color.Empty : decoratedRadio.ItsColor;
        }

        internal bool ApIsSelectedAccessPoint(IAccessPoint ap)
        {
            // With no selection, no access point counts as selected.
            return ItsSelectedNetwork != null && ItsSelectedNetwork.Equals(ap);
        }

        /// <summary>
        /// Only rows with ItsGraphFlag set are drawn. With BSSID grouping only the first access
        /// point of each row is added; any other grouping adds every one. The caller holds _itsLock
        /// while ItsWifiTableRows is enumerated here.
        /// </summary>
        private List<BitmapSource> GetImageSourcesForDataWidget(TimeSpan historySpan, DateTime historyEndTime, GroupType selectedGroupType, SizeParameters sizeParams)
        {
            var collectionDataSource = new TimelineCollectionDataSource {ItsTimeSpan = historySpan, ItsEndTime = historyEndTime, ItsSizeParameters = sizeParams};
            var visibleRows = ItsWifiTableRows.Where(r => r.ItsGraphFlag);
            foreach (var row in visibleRows)
            {
                foreach (var ap in row.ItsGroupApList)
                {
                    AddTimelineCollectionData(collectionDataSource, ap);

                    if (selectedGroupType == GroupType.BSSID)
                    {
                        break;
                    }
                }
            }

            // Called only after every line has been added.
            collectionDataSource.MoveSelectedLineToEnd();

            var imageSource = _itsRssiOverTimeGraphHelper.GetRenderedBitmapSourceFromRssiHistory(collectionDataSource);
            return new List<BitmapSource> {imageSource};
        }

        /// <summary>
        /// Time lines, colours and selected states are parallel lists. Returning before any add
        /// when the colour is empty keeps all three the same length.
        /// </summary>
        internal void AddTimelineCollectionData(TimelineCollectionDataSource collectionDataSource, IAccessPoint ap)
        {
            var apColor = GetColorForAccessPoint(ap);
            if (apColor == RalnoVan.Infrastructure.Drawing.Color.Empty)
            {
                return;
            }

            // The threshold is ItsEndTime, which holds the window start computed in
            // UpdateComposite.
            collectionDataSource.ItsTimeLines.Add(ap.GetRssiHistorySinceTimeThreshold(collectionDataSource.ItsEndTime));
            collectionDataSource.ItsLineColors.Add(apColor);
            collectionDataSource.ItsSelectedStates.Add(ApIsSelectedAccessPoint(ap));
        }

        /// <summary>
        /// Subscribed on the UI thread. It redraws only when neither dimension of the control size
        /// is near zero, whatever the event carries.
        /// </summary>
        private void NetworkDataGroupAvailableHandler(NetworkDataGroupCollectionInfo netDataGrp)
        {
            UpdateCompositeIfTimeSpanHasChanged();
        }

        public BitmapSource ItsCompositeImageSource
        {
            get { return _itsCompositeImageSource; }
            set
            {
                // Skips the change notification when the same image is assigned again.
                if (Equals(value, _itsCompositeImageSource)) return;
                _itsCompositeImageSource = value;
                RaisePropertyChanged(() => ItsCompositeImageSource);
            }
        }

        public ICommand ItsSizeChangedCommand
        {
            get { return _itsSizeChangedCommand; }
            protected set { _itsSizeChangedCommand = value; }
        }

        /// <summary>
        /// Any change redraws, even to a zero size; the composite is then an empty image.
        /// </summary>
        public Size ItsViewModelControlSize
        {
            get { return _itsViewModelControlSize; }
            set
            {
                if (value.Equals(_itsViewModelControlSize)) return;
                _itsViewModelControlSize = value;

                // The axes drawer is told about the resize before the composite and axes are
                // redrawn.
                ItsAxesDrawer.AxesSizeChanged();

                UpdateComposite();
            }
        }

        public BitmapSource ItsXAxisImageSource
        {
            get { return _itsXAxisImageSource; }
            set
            {
                if (Equals(value, _itsXAxisImageSource)) return;
                _itsXAxisImageSource = value;
                RaisePropertyChanged(() => ItsXAxisImageSource);
            }
        }

        public BitmapSource ItsLeftYAxisImageSource
        {
            get { return _itsLeftYAxisImageSource; }
            set
            {
                if (Equals(value, _itsLeftYAxisImageSource)) return;
                _itsLeftYAxisImageSource = value;
                RaisePropertyChanged(() => ItsLeftYAxisImageSource);
            }
        }

        public BitmapSource ItsRightYAxisImageSource
        {
            get { return _itsRightYAxisImageSource; }
            set
            {
                if (Equals(value, _itsRightYAxisImageSource)) return;
                _itsRightYAxisImageSource = value;
                RaisePropertyChanged(() => ItsRightYAxisImageSource);
            }
        }

        private void ResetTimeGraphLinesAndUpdtaeComposite()
        {
            ItsTimeGraphLines.ResetMaxValues();
            // The maximum X value is the span in seconds, so a 10-minute window gives 600.
            ItsTimeGraphLines.ItsMaxXValue = (float)GetHistorySpan().TotalSeconds;
            UpdateComposite();
        }

        public AbstractColorScheme ItsColorScheme
        {
            get { return _itsColorScheme; }
            set
            {
                // Raises a change notification on every set, even for the same scheme.
                _itsColorScheme = value;
                RaisePropertyChanged(() => ItsColorScheme);
            }
        }

        /// <summary>
        /// Plain auto-property with no notification; set by NetworkSelectedHandler before a redraw.
        /// </summary>
        public IAccessPoint ItsSelectedNetwork { get; set; }
    }
}
