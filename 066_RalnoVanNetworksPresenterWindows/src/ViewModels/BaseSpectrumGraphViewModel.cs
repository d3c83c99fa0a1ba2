/*
 * Drives a WPF spectrum graph for one channel band. It turns event-aggregator messages into
 * bitmaps the view binds to: network AP shapes, spectrum density, current trace, and X-axis,
 * Y-axis and amplitude-line images. Handlers only update selection, filter and toggle state and
 * then call RequestGraphUpdate, which coalesces requests through a 250 ms DispatcherTimer;
 * UpdateGraph then throttles, and DrawContent guards against re-entry. DrawContentCore asks the
 * collections service for radios and the density provider for sweep images, composes them at the
 * control size minus the axis strips, and publishes them. Axis images are rendered on the
 * application dispatcher, with labels computed from the sweep hardware's amplitude range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Networking;
using RalnoVan.NetworksPresenter.Windows.Drawing;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using RalnoVan.NetworksPresenter.Windows.Resources;
using RalnoVan.NetworksPresenter.Windows.Services;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Tonic.Common.Events;
using System.Windows.Threading;
using RalnoVan.Tonic.Common;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Enums;
using Microsoft.Practices.Prism.Commands;
using IDrawableImageProvider = RalnoVan.NetworksPresenter.Windows.Interfaces.IDrawableImageProvider;
using ChannelBand = RalnoVan.WiFi.Core.Enums.ChannelBand;
using StaticColorService = RalnoVan.NetworksPresenter.Windows.Services.StaticColorService;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// Base for band-specific spectrum graph view models. Derived types can override DrawContent,
    /// DrawContentCore and UpdateAxisDrawables, and disposing an instance removes the scan-cycle
    /// and capture-channel subscriptions it adds at runtime.
    /// </summary>
    public abstract class BaseSpectrumGraphViewModel : NotificationObject, IDisposable
    {
        /// <summary>
        /// Shared with derived types. Every handler in this class is registered through it, and the
        /// two runtime subscriptions are later removed through it by their tokens.
        /// </summary>
        internal readonly IEventAggregator eventAggregator;
        private readonly NetworkDrawingSizeInitializer ItsNetworkDrawingSizeInitializer;
        private readonly IWiFiCollectionsService ItsWiFiCollectionsService;
        private readonly ScanningStateModel ItsScanningStateModel;
        private BitmapSource ItsNetworkApsImageSourceReference;
        private BitmapSource ItsDensityCurrentTraceImageSourceReference;
        private BitmapSource ItsSpectrumDensityImageSourceReference;
        private Size ItsViewModelControlSizeReference;
        private BitmapSource ItsXAxisImageSourceReference;
        private BitmapSource ItsYAxisImageSourceReference;
        private BitmapSource ItsAmplitudeLinesImageSourceReference;
        /// <summary>
        /// Window scaling factor, 1 until a WindowScalingEvent arrives. It feeds SizeParameters,
        /// the label font size and axis drawing, but changing it does not by itself request a
        /// redraw.
        /// </summary>
        private float ItsScalingFactorReference;
        private IEssidDetails ItsSelectedEssidReference;
        private IEssidDetails ItsHighlightedEssidReference;
        private IApRadioDetails ItsSelectedBssidsApReference;
        private IBssidDetails ItsHighlightedBssidReference;
        /// <summary>
        /// UTC time of the last draw started by UpdateGraph, used for the 100 ms throttle on
        /// unforced updates.
        /// </summary>
        private DateTime ItsLastRedrawTime;
        private ViewType ItsCurrentView;
        private bool ItsNetworkApsFlagReference;
        private bool ItsCurrentTraceFlagReference;
        private bool ItsApDensityFlagReference;
        private bool ItsSpectrumDensityFlagReference;
        /// <summary>
        /// Set from capture-file parse requests; it decides whether density images are drawn when
        /// not live.
        /// </summary>
        private bool ItsCaptureFileParsedFlag;
        /// <summary>
        /// True while the sweep device reports active; it decides whether density images are drawn
        /// when live.
        /// </summary>
        private bool ItsDrawingDeviceIndicatorFlag;
        private bool ItsIsLiveFlag;
        /// <summary>
        /// Channels valid for this band, rebuilt on construction and on country change. Radios and
        /// reported capture channels count only when they match one of these by frequency and
        /// width.
        /// </summary>
        private List<RalnoVan.WiFi.Core.Models.Channel> ItsCurrentCaptureChannelSet = null;
        /// <summary>
        /// Last channel list from CaptureChannelChangedEvent, passed to the X-axis drawing. It is
        /// null until the first event arrives and is emptied when live status changes.
        /// </summary>
        private List<RalnoVan.WiFi.Core.Models.Channel> ItsCurrentCaptureChannels = null;
        private NetworkViewFilters ItsNetworkViewFilters;
        /// <summary>
        /// Tokens for the two subscriptions made when a view or scanning state needs scan-cycle and
        /// capture-channel updates; null while not subscribed.
        /// </summary>
        private SubscriptionToken ItsScanCycleCompletedEventToken;
        private SubscriptionToken ItsCaptureChannelChangedEventToken;
        /// <summary>
        /// Re-entry guard for DrawContent, cleared in a finally block so an exception during
        /// drawing does not leave drawing blocked.
        /// </summary>
        private volatile bool ItsBeingDrawnFlag = false;
        /// <summary>
        /// Created lazily on the first redraw request. As a DispatcherTimer built with the default
        /// constructor, it ticks on the dispatcher of the thread that created it.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer ItsRedrawTimer = null;
        /// <summary>
        /// Debounce state. ShouldRedraw records that a request arrived, ForceUpdate accumulates
        /// whether any pending request was forced, and RedrawScheduled is true while the timer is
        /// pending.
        /// </summary>
        private bool ItsShouldRedrawFlag = false;
        private bool ItsForceUpdateFlag = false;
        private bool ItsRedrawScheduledFlag = false;
        /// <summary>
        /// Built on first use from ItsTonicSweepDataProcessor. Once set, it is reused even if the
        /// processor property changes later, until something assigns null to it.
        /// </summary>
        private IDrawableImageProvider ItsDensityDrawableImageProviderReference = null;
        private TonicSweepDataProcessor ItsTonicSweepDataProcessorReference = null;
        public IDrawableImageProvider ItsDensityDrawableImageProvider
        {
            get { return ItsDensityDrawableImageProviderReference; }
            set { ItsDensityDrawableImageProviderReference = value; }
        }

        public TonicSweepDataProcessor ItsTonicSweepDataProcessor
        {
            get { return ItsTonicSweepDataProcessorReference; }
            set { ItsTonicSweepDataProcessorReference = value; }
        }
        protected ChannelBand ItsChannelBand { get; set; }
        private readonly object ItsLock = new object();

        /// <summary>
        /// The setter ignores the same reference and freezes a non-null bitmap so the UI thread can
        /// read it even if it was built on another thread, then raises PropertyChanged. The two
        /// density image properties below follow the same steps.
        /// </summary>
        public BitmapSource ItsNetworkApsImageSource
        {
            get { return ItsNetworkApsImageSourceReference; }
            set
            {
                if (value == ItsNetworkApsImageSourceReference) return;
                ItsNetworkApsImageSourceReference = value;

                var imageSource = ItsNetworkApsImageSourceReference;
                if (imageSource != null) imageSource.Freeze();
                RaisePropertyChanged(() => ItsNetworkApsImageSource);
            }
        }

        public BitmapSource ItsDensityCurrentTraceImageSource
        {
            get { return ItsDensityCurrentTraceImageSourceReference; }
            set
            {
                if (value == ItsDensityCurrentTraceImageSourceReference) return;
                ItsDensityCurrentTraceImageSourceReference = value;
                var imageSource = ItsDensityCurrentTraceImageSourceReference;
                if (imageSource != null) imageSource.Freeze();
                RaisePropertyChanged(() => ItsDensityCurrentTraceImageSource);
            }
        }

        public BitmapSource ItsSpectrumDensityImageSource
        {
            get { return ItsSpectrumDensityImageSourceReference; }
            set
            {
                if (value == ItsSpectrumDensityImageSourceReference) return;
                ItsSpectrumDensityImageSourceReference = value;
                var imageSource = ItsSpectrumDensityImageSourceReference;
                if (imageSource != null) imageSource.Freeze();
                RaisePropertyChanged(() => ItsSpectrumDensityImageSource);
            }
        }

        private NetworkGraphYAxisAlignmentEnum ItsNetworkGraphYAxisAlignment { get; set; }

        public ICommand ItsSizeChangedCommand { get; protected set; }
        /// <summary>
        /// Drives every size computation: the plot area is this size minus 35 pixels for the Y-axis
        /// strip and 25 for the X-axis strip. A changed value requests a forced redraw, and that
        /// redraw also refreshes the axes because DrawContentCore ends by calling
        /// UpdateAxisDrawables.
        /// </summary>
        public Size ItsViewModelControlSize
        {
            get { return ItsViewModelControlSizeReference; }
            set
            {
                if (Equals(value, ItsViewModelControlSizeReference)) return;
                ItsViewModelControlSizeReference = value;
                RequestGraphUpdate(true);
            }
        }

        /// <summary>
        /// The four display toggles share one pattern: ignore equal values, notify the view and
        /// request a forced redraw. Because requests are coalesced, setting several in a row yields
        /// a single redraw.
        /// </summary>
        public bool ItsNetworkApsFlag
        {
            get { return ItsNetworkApsFlagReference; }
            set
            {
                if (value.Equals(ItsNetworkApsFlagReference)) return;
                ItsNetworkApsFlagReference = value;
                RaisePropertyChanged(() => ItsNetworkApsFlag);
                RequestGraphUpdate(true);
            }
        }

        public bool ItsCurrentTraceFlag
        {
            get { return ItsCurrentTraceFlagReference; }
            set
            {
                if (value.Equals(ItsCurrentTraceFlagReference)) return;
                ItsCurrentTraceFlagReference = value;
                RaisePropertyChanged(() => ItsCurrentTraceFlag);
                RequestGraphUpdate(true);
            }
        }

        public bool ItsApDensityFlag
        {
            get { return ItsApDensityFlagReference; }
            set
            {
                if (value.Equals(ItsApDensityFlagReference)) return;
                ItsApDensityFlagReference = value;
                RaisePropertyChanged(() => ItsApDensityFlag);
                RequestGraphUpdate(true);
            }
        }

        public bool ItsSpectrumDensityFlag
        {
            get { return ItsSpectrumDensityFlagReference; }
            set
            {
                if (value.Equals(ItsSpectrumDensityFlagReference)) return;
                ItsSpectrumDensityFlagReference = value;
                RaisePropertyChanged(() => ItsSpectrumDensityFlag);
                RequestGraphUpdate(true);
            }
        }

        /// <summary>
        /// Unlike the plot-layer setters, the axis and amplitude-line setters do not freeze the
        /// bitmap.
        /// </summary>
        public BitmapSource ItsXAxisImageSource
        {
            get { return ItsXAxisImageSourceReference; }
            set
            {
                if (value == ItsXAxisImageSourceReference) return;
                ItsXAxisImageSourceReference = value;
                RaisePropertyChanged(() => ItsXAxisImageSource);
            }
        }

        public BitmapSource ItsYAxisImageSource
        {
            get { return ItsYAxisImageSourceReference; }
            set
            {
                if (value == ItsYAxisImageSourceReference) return;
                ItsYAxisImageSourceReference = value;
                RaisePropertyChanged(() => ItsYAxisImageSource);
            }
        }

        public BitmapSource ItsAmplitudeLinesImageSource
        {
            get { return ItsAmplitudeLinesImageSourceReference; }
            set
            {
                if (value == ItsAmplitudeLinesImageSourceReference) return;
                ItsAmplitudeLinesImageSourceReference = value;
                RaisePropertyChanged(() => ItsAmplitudeLinesImageSource);
            }
        }

        /// <summary>
        /// Runs InitializeDefaults before WireUpEventHandlers, so the default toggle and filter
        /// settings are applied directly rather than through any aggregator message.
        /// </summary>
        internal BaseSpectrumGraphViewModel(
            IEventAggregator eventAggregator,
            NetworkDrawingSizeInitializer networkDrawingSizeInitializer, 
            IWiFiCollectionsService wiFiCollectionsService,
            ChannelBand channelBand,
            ScanningStateModel scanningStateModel
        )
        {
            this.eventAggregator = eventAggregator;
            ItsNetworkDrawingSizeInitializer = networkDrawingSizeInitializer;
            ItsWiFiCollectionsService = wiFiCollectionsService;
            ItsChannelBand = channelBand;
            ItsScanningStateModel = scanningStateModel;
            InitializeDefaults();
            WireUpEventHandlers();
        }

        /// <summary>
        /// Each toggle is set through its property, so each raises PropertyChanged and schedules a
        /// forced redraw; the redraw timer is therefore created here, on the constructing thread.
        /// </summary>
        private void InitializeDefaults()
        {
            ItsScalingFactorReference = 1f;
            ItsNetworkGraphYAxisAlignment = NetworkGraphYAxisAlignmentEnum.Left;
            ItsSizeChangedCommand = new DelegateCommand(OnSizeChanged);
            ItsCurrentCaptureChannelSet = Channel.GetChannels(ItsChannelBand, false);
            ItsNetworkApsFlag = true;
            ItsApDensityFlag = true;
            ItsCurrentTraceFlag = true;
            ItsSpectrumDensityFlag = true;
            // The control size is still 0 by 0 at this point, so HasValidSize fails and the direct
            // forced UpdateGraph inside NetworksFiltered draws nothing. In effect the call records
            // HideHidden as the filter and clears the AP image.
            NetworksFilteredEventHandler(NetworkViewFilters.HideHidden);
        }

        /// <summary>
        /// These subscriptions last for the object's lifetime. Only the scan-cycle and
        /// capture-channel subscriptions, which are added later, are removed by Dispose.
        /// </summary>
        private void WireUpEventHandlers()
        {
            eventAggregator.GetEvent<WindowScalingEvent>().Subscribe(SetScalingFactor);
            eventAggregator.GetEvent<SweepDeviceStateChangedEvent>().Subscribe(SweepDeviceStateChangedEventHandler);
            eventAggregator.GetEvent<ScanningStateChangedEvent>().Subscribe(ScanningStateChangedEventHandler);
            eventAggregator.GetEvent<BssidHighlightedEvent>().Subscribe(BssidHighlightedEventHandler);
            eventAggregator.GetEvent<EssidHighlightedEvent>().Subscribe(EssidHighlightedEventHandler);
            eventAggregator.GetEvent<ViewTypeSelectedEvent>().Subscribe(ViewTypeSelectedEventHandler);
            eventAggregator.GetEvent<NetworksFilteredEvent>().Subscribe(NetworksFilteredEventHandler);
            eventAggregator.GetEvent<CountryChangedEvent>().Subscribe(CountryChangedEventHandler);
            eventAggregator.GetEvent<ChannelGraphDisplayTogglesUpdatedEvent>().Subscribe(ChannelGraphDisplayTogglesUpdatedEventHandler);
            eventAggregator.GetEvent<ClearSweepDataRequestEvent>().Subscribe(ClearSweepDataRequestEventHandler);
            eventAggregator.GetEvent<NetworkGraphBandUpdatedEvent>().Subscribe(NetworkGraphBandUpdatedEventHandler);
            eventAggregator.GetEvent<NewDensityDataAvailableEvent>().Subscribe(NewDensityDataAvailableEventHandler);
            eventAggregator.GetEvent<WiFiCollectionsUpdatedOnTimeFrameChangedEvent>().Subscribe(DataUpdatedHandler);
            eventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(LiveStatusChangedEventHandler);
            eventAggregator.GetEvent<CaptureFileParseRequestEvent>().Subscribe(CaptureFileParseRequestEventHandler);
        }

        /// <summary>
        /// Rebuilds the band's channel set so radio and capture-channel matching in CheckChannel
        /// uses the fresh list, then schedules a forced redraw.
        /// </summary>
        private void CountryChangedEventHandler(string regToken)
        {
            ItsCurrentCaptureChannelSet = Channel.GetChannels(ItsChannelBand, false);
            RequestGraphUpdate(true);
        }

        /// <summary>
        /// Drops the AP image and both density images at once instead of waiting the 250 ms for the
        /// redraw, so the view clears immediately.
        /// </summary>
        private void ClearSweepDataRequestEventHandler(EventArgs obj)
        {
            ItsNetworkApsImageSource = null;
            ClearGraphData();
            RequestGraphUpdate(true);
        }

        private void NetworkGraphBandUpdatedEventHandler(ChannelBand band)
        {
            RequestGraphUpdate(true);
        }

        /// <summary>
        /// Each nullable toggle is applied only when it has a value, so a sender can change one
        /// layer and leave the others as they are. Each property setter requests a redraw and the
        /// final call adds one more, and the timer coalesces them all into one.
        /// </summary>
        private void ChannelGraphDisplayTogglesUpdatedEventHandler(ChannelGraphDisplayTogglesEventArgs eventArgs)
        {
            bool? isEnabled = eventArgs.NetworkAPsEnabled;
            if (isEnabled.HasValue)
            {
                isEnabled = eventArgs.NetworkAPsEnabled;
                ItsNetworkApsFlag = isEnabled.Value;
            }

            isEnabled = eventArgs.APDensityEnabled;
            if (isEnabled.HasValue)
            {
                isEnabled = eventArgs.APDensityEnabled;
                ItsApDensityFlag = isEnabled.Value;
            }

            isEnabled = eventArgs.CurrentTraceEnabled;
            if (isEnabled.HasValue)
            {
                isEnabled = eventArgs.CurrentTraceEnabled;
                ItsCurrentTraceFlag = isEnabled.Value;
            }

            isEnabled = eventArgs.SpectrumDensityEnabled;
            if (isEnabled.HasValue)
            {
                isEnabled = eventArgs.SpectrumDensityEnabled;
                ItsSpectrumDensityFlag = isEnabled.Value;
            }

            RequestGraphUpdate(true);
        }

        /// <summary>
        /// Acts only on transitions; a repeated active or inactive report is ignored. On each
        /// transition both density images are cleared, so a device that starts or stops does not
        /// leave its last trace on screen.
        /// </summary>
        private void SweepDeviceStateChangedEventHandler(bool deviceActiveFlag)
        {
            Logger.LogInfo($"[BaseSpectrumGraphViewModel] SweepDeviceStateChangedEventHandler: {nameof(deviceActiveFlag)}={deviceActiveFlag}");
            if (deviceActiveFlag && !ItsDrawingDeviceIndicatorFlag)
            {
                ItsDrawingDeviceIndicatorFlag = true;
                ClearGraphData();
                RequestGraphUpdate(true);
            }
            else if (!deviceActiveFlag && ItsDrawingDeviceIndicatorFlag)
            {
                ItsDrawingDeviceIndicatorFlag = false;
                ClearGraphData();
                RequestGraphUpdate(true);
            }
        }

        private void CaptureFileParseRequestEventHandler(CaptureFileParseRequestEventArgs captureFileParseRequestEvent)
        {
            // A non-empty path counts as a parsed capture file; a null or empty path turns density
            // drawing off in non-live mode.
            ItsCaptureFileParsedFlag = !string.IsNullOrEmpty(captureFileParseRequestEvent.FilePathToBeParsed);
        }

        /// <summary>
        /// Maps the reporting device type to a band, with unknown types mapped to NoBand. Only a
        /// match with this graph's band schedules a redraw, and it is unforced, so UpdateGraph may
        /// still skip it if a draw happened within the last 100 ms.
        /// </summary>
        private void NewDensityDataAvailableEventHandler(uint wiSpyDeviceType)
        {
            ChannelBand channelBand;
            switch (wiSpyDeviceType)
            {
                case (uint)WiSpyDeviceType.WiSpy24X2:
                    channelBand = ChannelBand.B24GHZ;
                    break;
                case (uint)WiSpyDeviceType.WiSpyDFS:
                    channelBand = ChannelBand.B50GHZ;
                    break;
                case (uint)WiSpyDeviceType.WiSpy900:
                    channelBand = ChannelBand.B900MHZ;
                    break;
                default:
                    channelBand = ChannelBand.NoBand;
                    break;
            }

            if (channelBand == ItsChannelBand)
            {
                RequestGraphUpdate(false);
            }

        }

        private void NetworksFilteredEventHandler(NetworkViewFilters networkViewFilter)
        {
            ItsNetworkViewFilters = networkViewFilter;
            NetworksFiltered();
        }

        /// <summary>
        /// Bypasses the redraw timer and draws at once with a forced update.
        /// </summary>
        private void NetworksFiltered()
        {
            // clear cached aps
            ItsNetworkApsImageSource = null;
            UpdateGraph(true);
        }

        private void LiveStatusChangedEventHandler(bool isLive)
        {
            ItsIsLiveFlag = isLive;
            LiveStatusChanged();
        }

        /// <summary>
        /// Clears the axis images and the reported capture channels but schedules no redraw; the
        /// axes come back on the next size change or plot draw.
        /// </summary>
        private void LiveStatusChanged()
        {
            ItsXAxisImageSource = null;
            ItsYAxisImageSource = null;

            ItsCurrentCaptureChannels?.Clear();
        }

        private void DataUpdatedHandler(EventArgs obj)
        {
            RequestGraphUpdate(true);
        }

        /// <summary>
        /// A redraw is needed when either the previous or the new capture-channel list holds a
        /// channel of this band, matched by frequency and width. Example: going from an in-band
        /// channel to only out-of-band ones still redraws, so the X-axis reflects the removal.
        /// Going between two lists that are both entirely out-of-band changes nothing.
        /// </summary>
        private void CaptureChannelChangedEventHandler(Dictionary<int, RalnoVan.WiFi.Core.Models.Channel> channelList)
        {
            bool graphChanged = false;
            if (ItsCurrentCaptureChannels != null)
            {
                foreach (RalnoVan.WiFi.Core.Models.Channel channel in ItsCurrentCaptureChannels)
                {
                    if (CheckChannel(channel))
                    {
                        graphChanged = true;
                    }
                }
            }

            // Replaces the stored list with the dictionary's values; the keys are not kept.
            ItsCurrentCaptureChannels = channelList.Values.ToList();

            foreach (RalnoVan.WiFi.Core.Models.Channel channel in ItsCurrentCaptureChannels.Where(newChannel => CheckChannel(newChannel)))
            {
                graphChanged = true;
            }

            if (graphChanged)
            {
                UpdateAxisDrawables();
                RequestGraphUpdate(true);
            }
        }

        /// <summary>
        /// A null payload is ignored. Otherwise the existing scan-cycle and capture-channel
        /// subscriptions are removed first, so subscribing again cannot register the handlers
        /// twice. They are added back only for a primary Wifi or Spectrum view, and changing the
        /// view also clears the selected ESSID.
        /// </summary>
        private void ViewTypeSelectedEventHandler(ViewTypeSelectedEventArgs viewTypeSelectedEventArgs)
        {
            if (viewTypeSelectedEventArgs == null)
            {
                return;
            }
            ResetEventSubscriptions();
            ItsCurrentView = viewTypeSelectedEventArgs.ViewType;
            ItsSelectedEssidReference = null;
            if ((ItsCurrentView == ViewType.Wifi || ItsCurrentView == ViewType.Spectrum) &&
                !viewTypeSelectedEventArgs.IsSecondaryView)
            {
                ItsScanCycleCompletedEventToken =
                    eventAggregator.GetEvent<ScanCycleCompletedEvent>()
                        .Subscribe(ScanCycleCompletedEventHandler, true);
                ItsCaptureChannelChangedEventToken =
                    eventAggregator.GetEvent<CaptureChannelChangedEvent>()
                        .Subscribe(CaptureChannelChangedEventHandler, true);
                RequestGraphUpdate(true);
            }
        }

        /// <summary>
        /// Rebuilds the selection from the scanning-state model. Network takes the model's selected
        /// ESSID and Wifi clears it. Ap and Client take the AP radio and ESSID from the selected
        /// BSSID, or from the selected client's BSSID. Every state other than Ap and Client clears
        /// the selected AP. Subscriptions are removed first and restored only for Network, or for
        /// Wifi while the Wifi view is current.
        /// </summary>
        private void ScanningStateChangedEventHandler(ScanningState scanningState)
        {
            ResetEventSubscriptions();
            if (scanningState == ScanningState.Network)
            {
                ItsSelectedEssidReference = ItsScanningStateModel.SelectedEssid;
            }
            else if (scanningState == ScanningState.Wifi)
            {
                ItsSelectedEssidReference = null;
            }

            switch (scanningState)
            {
                case ScanningState.Ap:
                    ItsSelectedBssidsApReference = ItsScanningStateModel.SelectedBssid?.ApRadioInfo;
                    ItsSelectedEssidReference = ItsScanningStateModel.SelectedBssid?.Essid;
                    break;
                case ScanningState.Client:
                    ItsSelectedBssidsApReference =
                        ItsScanningStateModel.SelectedClient?.Bssid?.ApRadioInfo;
                    ItsSelectedEssidReference =
                        ItsScanningStateModel.SelectedClient?.Bssid?.Essid;
                    break;
                default:
                    ItsSelectedBssidsApReference = null;
                    break;
            }
            // The highlighted ESSID is cleared on any scanning-state change, so a highlight from
            // one state does not carry into the next.
            ItsHighlightedEssidReference = null;
            if (scanningState == ScanningState.Network ||
                (ItsCurrentView == ViewType.Wifi && scanningState == ScanningState.Wifi))
            {
                ItsScanCycleCompletedEventToken =
                    eventAggregator.GetEvent<ScanCycleCompletedEvent>()
                        .Subscribe(ScanCycleCompletedEventHandler, true);
                ItsCaptureChannelChangedEventToken =
                    eventAggregator.GetEvent<CaptureChannelChangedEvent>()
                        .Subscribe(CaptureChannelChangedEventHandler, true);
                RequestGraphUpdate(true);
            }
        }

        private void ResetEventSubscriptions()
        {
            RemoveCaptureChannelChangedEventHandler();
        }

        /// <summary>
        /// A null payload clears both the highlighted BSSID and the selected AP radio.
        /// </summary>
        private void BssidHighlightedEventHandler(IBssidDetails bssidDetails)
        {
            ItsHighlightedBssidReference = bssidDetails;
            ItsSelectedBssidsApReference = bssidDetails?.ApRadioInfo;
            RequestGraphUpdate(true);
        }

        private void EssidHighlightedEventHandler(IEssidDetails essidDetails)
        {
            ItsHighlightedEssidReference = essidDetails;
            RequestGraphUpdate(true);
        }

        /// <summary>
        /// Unforced, so frequent scan cycles are limited both by the timer and by the 100 ms
        /// throttle.
        /// </summary>
        private void ScanCycleCompletedEventHandler(ScanCycleCompletedEventArgs scanCycleCompletedEvent)
        {
            RequestGraphUpdate(false);
        }

        /// <summary>
        /// The factor is only stored here; it takes effect on the next redraw or size change.
        /// </summary>
        private void SetScalingFactor(float scalingFactor)
        {
            ItsScalingFactorReference = scalingFactor;
        }

        /// <summary>
        /// Bound through ItsSizeChangedCommand; it redraws the axes at once and schedules a forced
        /// plot redraw.
        /// </summary>
        internal void OnSizeChanged()
        {
            UpdateAxisDrawables();
            RequestGraphUpdate(true);
        }

        /// <summary>
        /// Coalesces redraw requests. The first request starts a 250 ms timer; later requests
        /// before the tick only mark that a redraw is wanted and OR their force flag in. Example:
        /// an unforced request at 0 ms and a forced one at 100 ms produce one forced UpdateGraph at
        /// about 250 ms.
        /// </summary>
        private void RequestGraphUpdate(bool forceUpdate = false)
        {
            ItsShouldRedrawFlag = true;
            ItsForceUpdateFlag = ItsForceUpdateFlag | forceUpdate;
            if (ItsRedrawScheduledFlag)
                return;

            ItsRedrawScheduledFlag = true;
            if (ItsRedrawTimer == null)
            {
                ItsRedrawTimer = new System.Windows.Threading.DispatcherTimer();
                ItsRedrawTimer.Interval = TimeSpan.FromMilliseconds(250);
                ItsRedrawTimer.Tick += RedrawTimerTickHandler;
            }
            ItsRedrawTimer.Stop();
            ItsRedrawTimer.Start();
        }

        /// <summary>
        /// The scheduled flag is cleared before drawing, so requests raised during the draw start a
        /// fresh timer. The force flag is copied and reset so it applies to this draw only.
        /// </summary>
        private void RedrawTimerTickHandler(object sender, EventArgs e)
        {
            ItsRedrawTimer.Stop();
            ItsRedrawScheduledFlag = false;
            if (!ItsShouldRedrawFlag)
                return;

            bool forceUpdate = ItsForceUpdateFlag;
            ItsShouldRedrawFlag = false;
            ItsForceUpdateFlag = false;
            UpdateGraph(forceUpdate);
        }

        /// <summary>
        /// Unforced calls within 100 ms of the last draw are dropped, not deferred, so their data
        /// shows only on a later request. Example: last draw at 1000 ms; an unforced call at 1080
        /// ms returns, while a forced call at the same moment draws.
        /// </summary>
        protected void UpdateGraph(bool forceUpdate = false)
        {
            var currentTime = DateTime.UtcNow;

            if (!forceUpdate &&
               (currentTime - ItsLastRedrawTime).TotalMilliseconds < 100)
                return;

            ItsLastRedrawTime = currentTime;

            DrawContent();
        }

        /// <summary>
        /// Skips the call if a draw is already in progress; the finally block releases the guard
        /// even when DrawContentCore throws.
        /// </summary>
        protected virtual void DrawContent()
        {
            if (ItsBeingDrawnFlag)
                return;

            ItsBeingDrawnFlag = true;

            try
            {
                DrawContentCore();
            }
            finally
            {
                ItsBeingDrawnFlag = false;
            }
        }

        /// <summary>
        /// Produces three separate layers the view can stack: AP shapes, spectrum density and
        /// current trace. A layer that yields no bitmap is published as null, which clears it in
        /// the view.
        /// </summary>
        protected virtual void DrawContentCore()
        {
            if (!HasValidSize())
                return;
            try
            {
                var sourceList = new List<BitmapSource>();

                List<BitmapSource> densityCurrentTraceSourceList = new List<BitmapSource>();
                List<BitmapSource> spectrumDensitySourceList = new List<BitmapSource>();
                // Example: an 835 by 425 control gives an 800 by 400 plot, and composites are
                // clipped to a rectangle at (2,2) of 796 by 396. Math.Max keeps the clip at zero
                // instead of negative when the plot is under 4 pixels.
                SizeParameters sizeParameters =
                    new SizeParameters((int)ItsViewModelControlSize.Width - 35,
                        (int)ItsViewModelControlSize.Height - 25, ItsScalingFactorReference);
                int combinedWidth = Math.Max(sizeParameters.ItsWidth - 4, 0);
                int combinedHeight = Math.Max(sizeParameters.ItsHeight - 4, 0);

                Rect clipRect = new Rect(
                    2,
                    2,
                    combinedWidth,
                    combinedHeight
                );

                if (ItsNetworkApsFlag)
                {
                    var drawableRadios = CreateDrawableRadios();

                    // Radios are composed only when at least one passes the channel and
                    // hidden-network filters; the radio group is disposed once it has produced its
                    // bitmap.
                    if (drawableRadios != null && drawableRadios.Count() > 0)
                    {
                        using(var drawableRadioGroup = new DrawableRadioGroup(ItsNetworkDrawingSizeInitializer, 5, ItsScalingFactorReference,
                                ItsNetworkGraphYAxisAlignment, drawableRadios, ItsChannelBand))
                        {
                            BitmapSource bitmap = drawableRadioGroup.GetBitmap(sizeParameters);
                            if(bitmap != null)
                            {
                                sourceList.Add(bitmap);
                            }
                        }                        
                    }
                }

                // Live mode needs an active sweep device and capture-file mode needs a parsed
                // file; otherwise both density layers end up null.
                bool canDrawDensity = ItsIsLiveFlag ? ItsDrawingDeviceIndicatorFlag : ItsCaptureFileParsedFlag;
                if (canDrawDensity)
                {
                    if (ItsSpectrumDensityFlag)
                    {
                        BitmapSource spectrumDensityDrawable = GetSpectrumDensityImage(sizeParameters);
                        if (spectrumDensityDrawable != null)
                        {
                            spectrumDensitySourceList.Add(spectrumDensityDrawable);
                        }
                    }
                    if (ItsCurrentTraceFlag)
                    {
                        BitmapSource currentTraceDrawable = GetDensityCurrentTraceImage(sizeParameters);

                        if (currentTraceDrawable != null)
                        {
                            densityCurrentTraceSourceList.Add(currentTraceDrawable);
                        }
                    }
                }

                BitmapSource imageSource = null;
                BitmapSource spectrumDensityImageSource = null;
                BitmapSource currentTraceImageSource = null;

                if (sourceList.Count > 0)
                {
                    imageSource = ImageSourceGenerator.ComposeCompositeBitmap(sourceList, sizeParameters, clipRect);
                }

                if (densityCurrentTraceSourceList.Count > 0)
                {
                    currentTraceImageSource = ImageSourceGenerator.ComposeCompositeBitmap(densityCurrentTraceSourceList, sizeParameters, clipRect);
                }

                if (spectrumDensitySourceList.Count > 0)
                {
                    spectrumDensityImageSource = ImageSourceGenerator.ComposeCompositeBitmap(spectrumDensitySourceList, sizeParameters, clipRect);
                }

                // Assigned even when null, so a layer that is turned off disappears;
                // UpdateAxisDrawables follows so the axes match the current size and scale.
                ItsNetworkApsImageSource = imageSource;
                ItsDensityCurrentTraceImageSource = currentTraceImageSource;
                ItsSpectrumDensityImageSource = spectrumDensityImageSource;
                UpdateAxisDrawables();

            }
            catch (Exception e)
            {
                // The error is logged and swallowed; images published before the failure stay in
                // place.
                RalnoVanLogger.LogError("DrawContent failed: " + e.ToString());
            }
        }

        /// <summary>
        /// Both density getters share one lazily built provider, fed with the value of
        /// ItsTonicSweepDataProcessor at the moment of first use.
        /// </summary>
        private BitmapSource GetSpectrumDensityImage(SizeParameters zoomValue)
        {
            if (ItsDensityDrawableImageProvider == null)
                ItsDensityDrawableImageProvider = new DrawableImageProvider(ItsTonicSweepDataProcessor, null);
            
            return ItsDensityDrawableImageProvider.GetBitmapSource(zoomValue);
        }

        private BitmapSource GetDensityCurrentTraceImage(SizeParameters zoomValue)
        {
            if (ItsDensityDrawableImageProvider == null)
                ItsDensityDrawableImageProvider = new DrawableImageProvider(ItsTonicSweepDataProcessor, null);
            
            return ItsDensityDrawableImageProvider.GetCurrentTraceBitmap(zoomValue);
        }
        /// <summary>
        /// Mirrors the plot size used by DrawContentCore: after truncation the control must be more
        /// than 35 pixels wide and more than 25 high. Example: a width of 35.9 truncates to 35,
        /// which leaves 0 and fails.
        /// </summary>
        internal bool HasValidSize()
        {
            if ((int)ItsViewModelControlSize.Width - 35 <= 0)
                return false;

            if ((int)ItsViewModelControlSize.Height - 25 <= 0)
                return false;

            return true;
        }
        /// <summary>
        /// Builds the drawable data on the calling thread, then renders the three bitmaps
        /// synchronously on the application dispatcher. Labels and range come from
        /// DetermineYAxisMarkings, so the amplitude lines line up with the Y-axis labels.
        /// </summary>
        internal virtual void UpdateAxisDrawables()
        {
            if (!HasValidSize()) return;
            List<int> yAxisLabels;
            float yAxisLowerEnd;
            float yAxisUpperEnd;
            DetermineYAxisMarkings(out yAxisLabels, out yAxisLowerEnd, out yAxisUpperEnd);

            var yAxisDrawableData = new YAxisSignalDrawableData(ItsNetworkGraphYAxisAlignment, yAxisLabels,
                                                                yAxisLowerEnd,
                                                                yAxisUpperEnd, 25, 5, ItsScalingFactorReference, null);
            var xAxisDrawableData = new XAxisDrawableData(ItsNetworkDrawingSizeInitializer, ItsChannelBand, ItsScalingFactorReference,
                                          ItsCurrentCaptureChannelSet, ItsCurrentCaptureChannels);
            var amplitudeLinesDrawableData = new GraphAmpitudeLinesDrawableData(ItsNetworkGraphYAxisAlignment, yAxisLabels,
                                                                       yAxisLowerEnd,
                                                                       yAxisUpperEnd, 5);

            var currentApp = Application.Current;
            Dispatcher updateAxisDispatcher = currentApp != null ? currentApp.Dispatcher : null;

            // Check for null first so it will not treat it as a TaskCanceledException
            if (updateAxisDispatcher == null)
                return;

            void RenderImages()
            {
                // The X axis spans the plot width in a 25-pixel strip, the Y axis uses a 35-pixel
                // strip over the full control height, and the amplitude lines cover the plot area.
                ItsXAxisImageSource =
                    xAxisDrawableData.GetBitmap(new SizeParameters(
                                                      (int)ItsViewModelControlSize.Width - 35, 25,
                                                      ItsScalingFactorReference));

                ItsYAxisImageSource =
                    yAxisDrawableData.GetBitmap(new SizeParameters(35,
                                                      (int)ItsViewModelControlSize.Height,
                                                      ItsScalingFactorReference));

                ItsAmplitudeLinesImageSource =
                    amplitudeLinesDrawableData.GetBitmap(new SizeParameters((int)ItsViewModelControlSize.Width - 35, (int)ItsViewModelControlSize.Height - 25, ItsScalingFactorReference));
            }

            try
            {
                var application = Application.Current;
                if (application != null)
                {
                    // Invoke blocks until RenderImages finishes. If the operation is aborted, for
                    // example while the dispatcher shuts down, it throws TaskCanceledException,
                    // which is logged instead of propagated.
                    application.Dispatcher.Invoke(new Action(RenderImages));
                }
            }
            catch (TaskCanceledException taskCanceledException)
            {
                RalnoVanLogger.LogError(string.Format("The operation was canceled : {0}", 0),
                       taskCanceledException.ToString());
            }
        }
        /// <summary>
        /// Clears only the two density layers; callers that also need the AP layer gone reset it
        /// themselves.
        /// </summary>
        private void ClearGraphData()
        {

            ItsDensityCurrentTraceImageSource = null;

            ItsSpectrumDensityImageSource = null;
        }

        /// <summary>
        /// Removes only the scan-cycle and capture-channel subscriptions; the subscriptions made in
        /// WireUpEventHandlers are not touched here.
        /// </summary>
        public void Dispose()
        {
            // remove event handlers
            RemoveCaptureChannelChangedEventHandler();
        }

        /// <summary>
        /// Unsubscribes by token and nulls each token, so calling it again, or when nothing was
        /// subscribed, does nothing.
        /// </summary>
        private void RemoveCaptureChannelChangedEventHandler()
        {
            if (ItsScanCycleCompletedEventToken != null)
            {
                eventAggregator.GetEvent<ScanCycleCompletedEvent>().Unsubscribe(
                    ItsScanCycleCompletedEventToken);
                ItsScanCycleCompletedEventToken = null;
            }

            if (ItsCaptureChannelChangedEventToken != null)
            {
                eventAggregator.GetEvent<CaptureChannelChangedEvent>().Unsubscribe(
                    ItsCaptureChannelChangedEventToken);
                ItsCaptureChannelChangedEventToken = null;
            }
        }

        /// <summary>
        /// Without a sweep processor the axis spans -100 to -25. With one, each end is an amplitude
        /// times a bottom margin plus a hardware-dependent offset. For non-Dbx3 hardware, 68 * 0.5
        /// - 134 = -100 and 208 * 0.5 - 134 = -30. For WiSpyDbx3, 68 * 0.49 - 126 = -92.68 and 208
        /// * 0.49 - 126 = -24.08.
        /// </summary>
        private void DetermineYAxisMarkings(out List<int> yAxisLabels, out float yAxisLowerEnd, out float yAxisUpperEnd)
        {
            yAxisLowerEnd = -100;
            yAxisUpperEnd = -25;

            TonicSweepDataProcessor tonicSweepDataProcessor = ItsTonicSweepDataProcessor;
            if (tonicSweepDataProcessor != null)
            {
                var hardwareVersion = ItsTonicSweepDataProcessor.ItsHardwareVersion;
                float amplitudeOffset;
                if (hardwareVersion != HardwareVersion.WiSpyDbx3)
                {
                    amplitudeOffset = -134;
                }
                else
                {
                    amplitudeOffset = -126;
                }

                var yAxisMarginBottom = ItsTonicSweepDataProcessor.ItsHardwareVersion == HardwareVersion.WiSpyDbx3 ? 0.49f : 0.5f;
                int maxAmp = ItsTonicSweepDataProcessor.ItsHardwareVersion == HardwareVersion.WiSpyDbx3 ? 208 : 208;
                int minAmp = ItsTonicSweepDataProcessor.ItsHardwareVersion == HardwareVersion.WiSpyDbx3 ? 68 : 68;
                yAxisLowerEnd = minAmp * yAxisMarginBottom + amplitudeOffset;
                yAxisUpperEnd = maxAmp * yAxisMarginBottom + amplitudeOffset;
            }
            // Label height is measured from the upper-end value rendered in Rubik at 14 times the
            // scale factor; it serves as the minimum vertical spacing between labels.
            var distMargin = (float)(14 * ItsScalingFactorReference);
            Typeface labelFont = new Typeface("Rubik");
            double labelHeight = TextFormatting.FormatText((int)yAxisUpperEnd, labelFont, distMargin, new SolidColorBrush(Colors.Black)).Height;
            int drawingHeight = (int)ItsViewModelControlSize.Height - 25;
            int labelStep = 10;
            // Pixels per dB over the plot height. Example: a 325-pixel control gives 300 pixels
            // over the default 75 dB range, which is 4 pixels per dB.
            double pixelsPerDbRatio = drawingHeight / (yAxisUpperEnd - yAxisLowerEnd);
            double ySpacer = 5 + (labelHeight / 2);
            double maxPixel = drawingHeight;
            yAxisLabels = new List<int>();
            double lastDisplayedPixel = double.NaN;
            // Labels fall on multiples of 10 inside the range, and the top label is dropped when
            // it lies within 7 dB of the upper end. Example: the range -100 to -25 gives -100 and
            // -30; since -25 minus -30 is 5, the top label becomes -40.
            int minAmpLabel = (int)(Math.Ceiling(yAxisLowerEnd / 10d) * 10);
            int maxAmpLabel = (int)(Math.Floor(yAxisUpperEnd / 10d) * 10);
            if (yAxisUpperEnd - maxAmpLabel < 7)
            {
                maxAmpLabel -= 10;
            }

            // The bottom and top labels are always kept. In-between labels are skipped when closer
            // to the top edge than 5 pixels plus half a label height, or within one label height
            // of the last kept label. Example at 4 px/dB: -100 sits at 300 px and -90 at 260 px,
            // 40 apart, so -90 is kept when labels are under 40 px tall.
            for (int amp = minAmpLabel; amp <= maxAmpLabel; amp += labelStep)
            {
                double pixelAmp = (yAxisUpperEnd - amp) * pixelsPerDbRatio;

                if (amp == minAmpLabel || amp == maxAmpLabel)
                {
                    yAxisLabels.Add(amp);
                    lastDisplayedPixel = pixelAmp;
                    continue;
                }

                if (pixelAmp < ySpacer)
                    continue;

                if (pixelAmp > maxPixel)
                    break;

                if (!double.IsNaN(lastDisplayedPixel))
                {
                    if (Math.Abs(pixelAmp - lastDisplayedPixel) < labelHeight) continue;
                }

                yAxisLabels.Add(amp);
                lastDisplayedPixel = pixelAmp;
            }
        }

        /// <summary>
        /// Matches a channel against the band's channel set by frequency and width; a null set or a
        /// null channel counts as no match.
        /// </summary>
        private bool CheckChannel(RalnoVan.WiFi.Core.Models.Channel newChannel)
        {
            if (ItsCurrentCaptureChannelSet == null || newChannel == null)
            {
                return false;
            }

            return ItsCurrentCaptureChannelSet.Any(
                channel =>
                (channel.GetFrequency() == newChannel.GetFrequency() && channel.Width == newChannel.Width));
        }

        /// <summary>
        /// Returns true only when a filter other than None is active and every BSSID's ESSID on the
        /// radio is non-null and hidden; a radio with no BSSIDs also yields true under an active
        /// filter. With NetworkViewFilters.None it returns false, so hidden-only radios are drawn.
        /// </summary>
        private bool CheckChannel(RalnoVan.WiFi.Core.Interfaces.IApRadioDetails apRadioDetails)
        {
            if (ItsNetworkViewFilters == NetworkViewFilters.None)
                return false;
            var bssids = apRadioDetails.Bssids.Values;

            // Need to check to see if the access point is only hidden networks
            IEnumerable<IEssidDetails> essidList = bssids.Select(bssid => bssid.Essid);

            foreach (var essid in essidList)
            {
                if (essid == null ||
                    !essid.IsHidden) return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the radios to draw, skipping any without a channel number, outside the band's
        /// channel set, or carrying only hidden networks under an active filter. Radios are ordered
        /// by channel number descending, then keyed by drawing priority plus a running counter, so
        /// the returned list follows ascending key order.
        /// </summary>
        private System.Collections.Generic.List<RalnoVan.NetworksPresenter.Windows.Drawing.DrawableRadio> CreateDrawableRadios()
        {
            var apRadios = ItsWiFiCollectionsService.GetRadiosOrdererDescending();
            List<IApRadioDetails> orderedRadios = apRadios.OrderByDescending(apRadio => apRadio.ChannelNumber).ToList();
            SortedList<DrawingPriority, DrawableRadio> sortedList = new SortedList<DrawingPriority, DrawableRadio>(orderedRadios.Count);
            int priorityOrder = 0;
            foreach (var apRadioInfo in orderedRadios)
            {
                var channel = new RalnoVan.WiFi.Core.Models.Channel(apRadioInfo.RadioInfo.Frequency, apRadioInfo.RadioInfo.ChannelWidthMhz);
                int? channelNumber = apRadioInfo.ChannelNumber;
                if (!channelNumber.HasValue) continue;
                if (CheckChannel(channel) &&
                    !CheckChannel(apRadioInfo))
                {
                    DrawableRadio drawableRadio = new DrawableRadio(channelNumber.Value, apRadioInfo.RadioInfo, false);
                    // The fill is the radio's density times 3, and is set only while scanning with
                    // the AP density toggle on.
                    if (ItsScanningStateModel.IsScanning && ItsApDensityFlag)
                    {
                        drawableRadio.ItsFillPercentage = ApRadioHelper.GetApDensity(apRadioInfo) * 3;
                    }
                    if (((object)ItsSelectedBssidsApReference != null) && apRadioInfo == ItsSelectedBssidsApReference)
                    {
                        drawableRadio.ItsDrawingPriority = DrawingPriority.Highlighted;
                        drawableRadio.ItsColor = StaticColorService.ItsHighlightedRadioColor;
                        drawableRadio.ItsLineThickness = 4;
                        drawableRadio.ItsHighlightFontFlag = true;
                    }

                    // For each BSSID, a name match with the highlighted ESSID colors and labels
                    // the radio, and an ESSID object equal to the selected one sets Selected
                    // priority. These assignments overwrite each other, so the last matching BSSID
                    // decides the final look.
                    foreach (var bss in apRadioInfo.Bssids.Values)
                    {
                        if (ItsHighlightedEssidReference != null)
                        {
                            if (bss.ItsEssidName == ItsHighlightedEssidReference.Name)
                            {
                                drawableRadio.ItsDrawingPriority = DrawingPriority.Highlighted;
                                drawableRadio.ItsLineThickness = 4;
                                drawableRadio.ItsColor = StaticColorService.ItsSelectedEssidColor;
                                drawableRadio.ItsLabel = bss.ItsEssidName;
                            }
                        }
                        if (bss.Essid != null && bss.Essid == ItsSelectedEssidReference)
                        {
                            drawableRadio.ItsDrawingPriority = DrawingPriority.Selected;
                            drawableRadio.ItsLabel = bss.ItsEssidName + "\n" + bss.ItsChannelNumber;
                            drawableRadio.ItsLineThickness = 4;
                            drawableRadio.ItsColor = StaticColorService.GetColorForBssid(bss);
                        }
                    }


                    // Repeated after the ESSID loop so a selected AP keeps Highlighted priority
                    // and the highlight color even when an ESSID match changed them. A label set
                    // by the ESSID loop is kept; otherwise the highlighted BSSID's ESSID name is
                    // used.
                    if (((object)ItsSelectedBssidsApReference != null) && apRadioInfo == ItsSelectedBssidsApReference)
                    {
                        drawableRadio.ItsDrawingPriority = DrawingPriority.Highlighted;
                        drawableRadio.ItsColor = StaticColorService.ItsHighlightedRadioColor;
                        if (string.IsNullOrEmpty(drawableRadio.ItsLabel))
                            drawableRadio.ItsLabel = ItsHighlightedBssidReference?.ItsEssidName;
                    }

                    // The counter advances even when Add throws. A key that collides with an
                    // earlier radio's key makes Add throw ArgumentException, and that radio is
                    // left out of the result.
                    try
                    {
                        sortedList.Add((DrawingPriority)(
                            drawableRadio.ItsDrawingPriority + priorityOrder++), drawableRadio);
                    }
                    catch (ArgumentException) { }
                }
            }

            return sortedList.Values.ToList();
        }
    }
}
