/*
 * View model for the expert capture controls. It exposes bindable flags, a file-progress value and
 * three commands, and each command only publishes a start, stop or save request on the event
 * aggregator. State comes back in through aggregator events: capture-to-file status switches start
 * and stop, open and save progress drive the progress display, and view selection shows or hides
 * the whole panel. Export becomes visible when a scanning-state change arrives while the current
 * scanner type is Pcap, and is hidden again when live status turns false. The scanning-state
 * subscription is dropped after that first Pcap match and restored when live status becomes true.
 */
using System;
using System.ComponentModel.Composition;
using System.Runtime.CompilerServices;
using System.Windows;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    [Export]
    public class ExpertControlsViewModel : NotificationObject
    {
        /// <summary>
        /// This is the shared bus: the commands publish to it, and every state change reaches this
        /// view model through it.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        private readonly ScanningStateModel _scanningStateModel;
        private bool _showExportFlag;
        /// <summary>
        /// A null token means the view model is not subscribed to scanning-state changes, and
        /// OnLiveStatusChanged uses that to decide whether to subscribe again.
        /// </summary>
        private SubscriptionToken _scanningStateToken;

        public bool ItsShowExportFlag
        {
            get { return _showExportFlag; }
            set
            {
                // The equality guard skips the change notification when the value has not changed,
                // so bindings refresh only on real changes; the other properties use the same
                // pattern.
                if (value == _showExportFlag) return;
                _showExportFlag = value;
                RaisePropertyChanged(nameof(ItsShowExportFlag));
            }
        }

        /// <summary>
        /// Both progress handlers treat a value strictly between 0 and 1 as a transfer still in
        /// progress.
        /// </summary>
        private double _fileProgress;

        public bool ItsEnableStartFlag
        {
            get { return _enableStartFlag; }
            set
            {
                if (value == _enableStartFlag) return;
                _enableStartFlag = value;
                RaisePropertyChanged(nameof(ItsEnableStartFlag));
            }
        }

        public bool ItsEnableStopFlag
        {
            get { return _enableStopFlag; }
            set
            {
                if (value == _enableStopFlag) return;
                _enableStopFlag = value;
                RaisePropertyChanged(nameof(ItsEnableStopFlag));
            }
        }

        /// <summary>
        /// Open and save progress both write here, so the display shows whichever event reported
        /// last.
        /// </summary>
        public double ItsFileProgress
        {
            get { return _fileProgress; }
            set
            {
                if (value == _fileProgress) return;
                _fileProgress = value;
                RaisePropertyChanged(nameof(ItsFileProgress));
            }
        }

        private bool _showFileProgressFlag;

        public bool ItsShowFileProgressFlag
        {
            get { return _showFileProgressFlag; }
            set
            {
                if (value == _showFileProgressFlag) return;
                _showFileProgressFlag = value;
                RaisePropertyChanged(nameof(ItsShowFileProgressFlag));
            }
        }

        private bool _enableStartFlag;
        private bool _enableStopFlag;

        public bool ItsShowExpertControlsFlag
        {
            get { return _showExpertControlsFlag; }
            set
            {
                if (value == _showExpertControlsFlag) return;
                _showExpertControlsFlag = value;
                RaisePropertyChanged(nameof(ItsShowExpertControlsFlag));
            }
        }

        private bool _showExpertControlsFlag;

        private Microsoft.Practices.Prism.Commands.DelegateCommand _savePcapCommand;

        /// <summary>
        /// All three commands are created once in InitializeCommands and cannot be replaced from
        /// outside.
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand ItsSavePcapCommand
        {
            get { return _savePcapCommand; }
            private set { _savePcapCommand = value; }
        }

        private Microsoft.Practices.Prism.Commands.DelegateCommand _startPcapCommand;

        public Microsoft.Practices.Prism.Commands.DelegateCommand ItsStartPcapCommand
        {
            get { return _startPcapCommand; }
            private set { _startPcapCommand = value; }
        }

        private Microsoft.Practices.Prism.Commands.DelegateCommand _stopPcapCommand;

        public Microsoft.Practices.Prism.Commands.DelegateCommand ItsStopPcapCommand
        {
            get { return _stopPcapCommand; }
            private set { _stopPcapCommand = value; }
        }

        [ImportingConstructor]
        public ExpertControlsViewModel(IEventAggregator eventAggregator, ScanningStateModel scanningStateModel)
        {
            _eventAggregator = eventAggregator;
            // Subscriptions are made before the commands and flags exist.
            SubscribeToEvents();
            this.InitializeCommands();
            _scanningStateModel = scanningStateModel;
        }

        private void InitializeCommands()
        {
            ItsSavePcapCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(SavePcap);
            ItsStartPcapCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(StartPcap);
            ItsStopPcapCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(StopPcap);
            // Start is enabled and stop disabled until a capture-to-file event reports otherwise.
            ItsEnableStartFlag = true;
            ItsShowExpertControlsFlag = true;
            ItsEnableStopFlag = false;
        }

        private void SubscribeToEvents()
        {
            // Passing true makes Prism keep a strong reference to the handler, and the token is
            // kept so OnScanningStateChanged can unsubscribe later.
            _scanningStateToken = _eventAggregator.GetEvent<ScanningStateChangedEvent>().Subscribe(this.OnScanningStateChanged, true);
            _eventAggregator.GetEvent<CaptureToFileInProgress>().Subscribe(this.OnCaptureToFileInProgress);
            _eventAggregator.GetEvent<PcapOpenProgressEvent>().Subscribe(OnPcapOpenProgress);
            _eventAggregator.GetEvent<PcapSaveProgressEvent>().Subscribe(this.OnPcapSaveProgress);
            _eventAggregator.GetEvent<ViewTypeSelectedEvent>().Subscribe(args => this.OnViewTypeSelected(args.ItsViewType));
            _eventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(OnLiveStatusChanged);
        }

        /// <summary>
        /// When pcapMode is true, start is disabled, stop is enabled and progress is shown; when it
        /// is false, all three are reversed.
        /// </summary>
        private void OnCaptureToFileInProgress(bool pcapMode)
        {
            ItsEnableStartFlag = !pcapMode;
            ItsShowFileProgressFlag = pcapMode;
            ItsEnableStopFlag = pcapMode;
        }

        private void OnLiveStatusChanged(bool liveStatus)
        {
            if (!liveStatus)
            {
                ItsShowExportFlag = false;
                return;
            }
            // Subscribing again only when the token was cleared avoids attaching a second handler
            // for the same event.
            if (_scanningStateToken == null)
            {
                _scanningStateToken = _eventAggregator.GetEvent<ScanningStateChangedEvent>().Subscribe(this.OnScanningStateChanged, true);
            }
        }

        private void OnPcapSaveProgress(double progress)
        {
            ItsFileProgress = progress;
            // For example, 0.5 shows the bar, while 0 or 1.0 hides it, so ItsFileProgress keeps
            // its last value after the bar disappears.
            ItsShowFileProgressFlag = progress > 0 && progress < 1;
        }

        private void OnPcapOpenProgress(double progress)
        {
            ItsFileProgress = progress;
            ItsShowFileProgressFlag = progress > 0 && progress < 1;
        }

        private void OnScanningStateChanged(ScanningState scanningState)
        {
            // The scanningState argument is not used: the decision depends only on the model's
            // current scanner type, and any type other than Pcap changes nothing.
            ScannerTypes scannerType = _scanningStateModel.CurrentScannerType;
            if (scannerType == ScannerTypes.Pcap)
            {
                ItsShowExportFlag = true;
                // After the token is cleared, no further scanning-state events arrive until live
                // status becomes true again.
                if (_scanningStateToken != null)
                {
                    _eventAggregator.GetEvent<ScanningStateChangedEvent>().Unsubscribe(_scanningStateToken);
                    _scanningStateToken = null;
                }
            }
        }

        /// <summary>
        /// The command does no work itself; it publishes a request with empty arguments for
        /// whatever handler is subscribed.
        /// </summary>
        private void SavePcap()
        {
            _eventAggregator.GetEvent<SaveRecentToPcapRequestEvent>().Publish(EventArgs.Empty);
        }

        private void StartPcap()
        {
            _eventAggregator.GetEvent<StartPcapRequestEvent>().Publish(EventArgs.Empty);
        }

        private void StopPcap()
        {
            _eventAggregator.GetEvent<StopPcapRequestEvent>().Publish(EventArgs.Empty);
        }

        private void OnViewTypeSelected(ViewType viewType)
        {
            // The controls are hidden only for the Wifispydbm view and shown for every other view
            // type.
            ItsShowExpertControlsFlag = viewType != ViewType.Wifispydbm;
        }
    }
}
