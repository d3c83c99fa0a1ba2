/*
 * Backs the graph area with bindable display flags and with commands for the band filter, the
 * graph-type choice and the per-band and RSSI graph toggles. Handlers for sweep-device,
 * live-status, view-type and channel-band events all update the same shared fields and rerun one
 * sweep-availability formula, which then picks the utilization graph type. Toggle clicks flip a
 * button Tag string and publish the new visibility on the event aggregator. The options panel
 * closes through HideToggleOptions, either on any toggle or when the one-shot timer fires. That
 * method expects ToggleOptions to have run first, because it writes to the button that
 * ToggleOptions stores.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive.Linq;
using System.Timers;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFiAnalytics.Models;
using System.Windows.Controls; // needed for Button
using RalnoVan.Infrastructure;
using RalnoVan.NetworksPresenter.Windows.Views;
using System.Windows;
using RalnoVan.WiFi.Core;
using System.Windows.Threading;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    [Export]
    public class GraphViewModel : NotificationObject
    {
        #region Private Member(s)

        /// <summary>
        /// Used both to subscribe to incoming events and to publish toggle and band updates.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Supplies the starting live state and the ItsCanShowSweepData term used in every
        /// sweep-availability check.
        /// </summary>
        private readonly ScanningStateModel _scanningStateModel;
        /// <summary>
        /// Last graph type applied by SetNetworkUtilizationGraphType, which skips a type equal to
        /// it; it starts at the enum's default value.
        /// </summary>
        private NetworkUtilizationGraphType _networkUtilizationGraphType;
        private bool _hasSweepDevice;
        /// <summary>
        /// True while the band from ChannelBandChangedEvent equals the filter band; sweep data
        /// counts as available only when it is true.
        /// </summary>
        private bool _bandsMatch;
        private bool _isLive;
        private bool _isSweepDataAvailable;
        private bool _isChannelAirtimeView;
        private bool _isToggleOptionsVisible;
        /// <summary>
        /// The four show flags start true and are flipped by the toggle commands;
        /// OnViewTypeSelected republishes all four together.
        /// </summary>
        private bool _show24GHzGraphs;
        private bool _show5GHzGraphs;
        private bool _show6GHzGraphs;
        private bool _showRssiGraph;
        /// <summary>
        /// Set by ToggleOptions so HideToggleOptions can reset the same button's Tag later.
        /// </summary>
        private Button _toggleOptionsButton;
        /// <summary>
        /// One-shot timer that closes the options panel after it has been open for a while.
        /// </summary>
        private Timer _toggleOptionsTimer;

        private bool _isSixGhzView;

        /// <summary>
        /// _channelBand holds the last band received from ChannelBandChangedEvent, and _filterBand
        /// the last band passed to FilterNetworkBand; both start as None.
        /// </summary>
        private ChannelBand _channelBand;
        private ChannelBand _filterBand;
        #endregion

        #region Public Properties

        public bool ItsHasSweepDeviceFlag
        {
            get { return _hasSweepDevice; }
            set
            {
                // Each setter in this region skips equal values, so PropertyChanged fires only on
                // a real change.
                if (_hasSweepDevice == value)
                    return;
                _hasSweepDevice = value;
                RaisePropertyChanged(() => ItsHasSweepDeviceFlag);
            }
        }

        public bool ItsSweepDataAvailableFlag
        {
            get { return _isSweepDataAvailable; }
            set
            {
                if (_isSweepDataAvailable == value)
                    return;
                _isSweepDataAvailable = value;
                RaisePropertyChanged(() => ItsSweepDataAvailableFlag);
            }
        }

        public bool ItsChannelAirtimeViewFlag
        {
            get { return _isChannelAirtimeView; }
            set
            {
                if (_isChannelAirtimeView == value)
                    return;
                _isChannelAirtimeView = value;
                RaisePropertyChanged(() => ItsChannelAirtimeViewFlag);
            }
        }

        public bool ItsToggleOptionsVisibilityFlag
        {
            get { return _isToggleOptionsVisible; }
            set
            {
                if (_isToggleOptionsVisible == value)
                    return;
                _isToggleOptionsVisible = value;
                RaisePropertyChanged(() => ItsToggleOptionsVisibilityFlag);
            }
        }

        /// <summary>
        /// True only while the filter band is sixGhzGroup.
        /// </summary>
        public bool ItsSixGhzViewFlag
        {
            get { return _isSixGhzView; }
            set
            {
                if (_isSixGhzView == value)
                    return;
                _isSixGhzView = value;
                RaisePropertyChanged(() => ItsSixGhzViewFlag);
            }
        }


        private DelegateCommand<NetworkUtilizationGraphType> _networkUtilizationGraphTypeSelectedCommand;

        /// <summary>
        /// Unlike the other commands, this one has a public setter; InitializeProperties assigns
        /// all of them once.
        /// </summary>
        public DelegateCommand<NetworkUtilizationGraphType> ItsNetworkUtilizationGraphTypeSelectedCommand
        {
            get { return _networkUtilizationGraphTypeSelectedCommand; }
            set { _networkUtilizationGraphTypeSelectedCommand = value; }
        }

        private DelegateCommand<Button> _networkAPsCommand;

        public DelegateCommand<Button> ItsNetworkAPsCommand
        {
            get { return _networkAPsCommand; }
            private set { _networkAPsCommand = value; }
        }

        private DelegateCommand<Button> _apDensityCommand;

        public DelegateCommand<Button> ItsApDensityCommand
        {
            get { return _apDensityCommand; }
            private set { _apDensityCommand = value; }
        }

        private DelegateCommand<Button> _currentTraceCommand;

        public DelegateCommand<Button> ItsCurrentTraceCommand
        {
            get { return _currentTraceCommand; }
            private set { _currentTraceCommand = value; }
        }

        private DelegateCommand<Button> _spectrumDensityCommand;

        public DelegateCommand<Button> ItsSpectrumDensityCommand
        {
            get { return _spectrumDensityCommand; }
            private set { _spectrumDensityCommand = value; }
        }

        private DelegateCommand<Button> _toggleOptionsCommand;

        public DelegateCommand<Button> ItsToggleOptionsCommand
        {
            get { return _toggleOptionsCommand; }
            private set { _toggleOptionsCommand = value; }
        }

        private DelegateCommand<ChannelBand> _networkBandFilterCommand;

        public DelegateCommand<ChannelBand> ItsNetworkBandFilterCommand
        {
            get { return _networkBandFilterCommand; }
            private set { _networkBandFilterCommand = value; }
        }

        public IEventAggregator EventAggregator { get { return _eventAggregator; } }
        #endregion

        #region Public Method(s)

        /// <summary>
        /// Both fields are assigned before InitializeProperties because it reads
        /// _scanningStateModel. Subscriptions come last, so no handler can run before the timer and
        /// commands exist.
        /// </summary>
        [ImportingConstructor]
        public GraphViewModel(
            IEventAggregator eventAggregator,
            ScanningStateModel scanningStateModel
            )
        {
            _eventAggregator = eventAggregator;
            _scanningStateModel = scanningStateModel;
            InitializeProperties();
            SubscribeEvents();
        }

        #endregion

        #region Private Method(s)
        private void InitializeProperties()
        {
            _show24GHzGraphs = true;
            _show5GHzGraphs = true;
            _show6GHzGraphs = true;
            _showRssiGraph = true;
            ItsHasSweepDeviceFlag = false;
            ItsChannelAirtimeViewFlag = true;
            ItsSixGhzViewFlag = false;
            _bandsMatch = true;
            // Starts from the model's live state; later values arrive only through
            // LiveStatusChangedEvent.
            _isLive = _scanningStateModel.ItsIsLive;

            _channelBand = ChannelBand.None;
            _filterBand = ChannelBand.None;
            // 10000 ms with AutoReset false, so Elapsed fires once, ten seconds after the timer is
            // enabled. System.Timers.Timer raises Elapsed on a thread-pool thread, which is why
            // HideToggleOptions goes through the dispatcher.
            _toggleOptionsTimer = new Timer(10000);
            _toggleOptionsTimer.Elapsed += OnToggleOptionsTimerElapsed;
            _toggleOptionsTimer.AutoReset = false;
            // CanFilterNetworkBand disables the command for whichever band is already the filter,
            // starting with None.
            ItsNetworkBandFilterCommand = new DelegateCommand<ChannelBand>(FilterNetworkBand, CanFilterNetworkBand);
            ItsNetworkUtilizationGraphTypeSelectedCommand = new DelegateCommand<NetworkUtilizationGraphType>(OnNetworkUtilizationGraphTypeSelected);
            // The command names do not match their handlers. ItsNetworkAPsCommand toggles 2.4 GHz,
            // ItsApDensityCommand toggles 5 GHz, ItsCurrentTraceCommand toggles 6 GHz and
            // ItsSpectrumDensityCommand toggles RSSI.
            ItsNetworkAPsCommand = new DelegateCommand<Button>(Toggle24GHzGraphs);
            ItsApDensityCommand = new DelegateCommand<Button>(Toggle5GHzGraphs);
            ItsCurrentTraceCommand = new DelegateCommand<Button>(Toggle6GHzGraphs);
            ItsToggleOptionsCommand = new DelegateCommand<Button>(ToggleOptions);
            ItsSpectrumDensityCommand = new DelegateCommand<Button>(ToggleRssiGraph);
        }

        private void SubscribeEvents()
        {
            EventAggregator.GetEvent<SweepDeviceStateChangedEvent>().Subscribe(OnSweepDeviceStateChanged);
            EventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(OnLiveStatusChanged);
            EventAggregator.GetEvent<ViewTypeSelectedEvent>().Subscribe(OnViewTypeSelected);
            EventAggregator.GetEvent<ChannelBandChangedEvent>().Subscribe(OnChannelBandChanged, false, null);
        }

        /// <summary>
        /// Setting _channelBand first and then filtering on the same value leaves both bands equal,
        /// so _bandsMatch becomes true. For example, sixGhzGroup arrives, both fields become
        /// sixGhzGroup and ItsSixGhzViewFlag turns true.
        /// </summary>
        private void OnChannelBandChanged(ChannelBand channelBand)
        {
            NetsLogger.LogDebug(String.Format("[GraphViewModel] ChannelBandChangedEvent handled. New ChannelBand: {0}", channelBand));
            _channelBand = channelBand;
            FilterNetworkBand(_channelBand);
        }

        private void OnToggleOptionsTimerElapsed(object sender, ElapsedEventArgs e)
        {
            HideToggleOptions();
        }

        /// <summary>
        /// Only AllTimeView is handled, and all other view types are ignored. It publishes all four
        /// show flags at once, so the newly shown view gets the full current state.
        /// </summary>
        private void OnViewTypeSelected(ViewTypeSelectedEventArgs args)
        {
            ViewType viewType = args.ItsViewType;
            switch (viewType)
            {
                case var allTimeView when allTimeView == ViewType.AllTimeView:
                    var eventArgs = new ChannelGraphDisplayTogglesEventArgs()
                    {
                        ItsToggle24GHzGraphs = _show24GHzGraphs,
                        ItsToggle5GHzGraphs = _show5GHzGraphs,
                        ItsToggle6GHzGraphs = _show6GHzGraphs,
                        ItsToggleRssiGraph = _showRssiGraph
                    };
                    EventAggregator.GetEvent<ChannelGraphDisplayTogglesUpdatedEvent>().Publish(eventArgs);
                    break;
            }
        }

        private void OnNetworkUtilizationGraphTypeSelected(NetworkUtilizationGraphType networkUtilizationGraphType)
        {
            SetNetworkUtilizationGraphType(networkUtilizationGraphType);
            HideToggleOptions();
        }

        /// <summary>
        /// The early return stops a repeated type from re-setting the airtime flag. That flag is
        /// true only for ApDensity.
        /// </summary>
        private void SetNetworkUtilizationGraphType(NetworkUtilizationGraphType networkUtilizationGraphType)
        {
            if (_networkUtilizationGraphType == networkUtilizationGraphType) return;
            ItsChannelAirtimeViewFlag = (networkUtilizationGraphType == NetworkUtilizationGraphType.ApDensity);
            _networkUtilizationGraphType = networkUtilizationGraphType;
        }

        /// <summary>
        /// Sweep data is available when the bands match and either a sweep device is present while
        /// live, or the model allows it. For example, bands match, device present, not live, model
        /// false gives false, so ApDensity is chosen; otherwise SpectrumDensity.
        /// </summary>
        private void OnSweepDeviceStateChanged(bool hasSweepDevice)
        {
            ItsHasSweepDeviceFlag = hasSweepDevice;
            ItsSweepDataAvailableFlag = _bandsMatch && ((_hasSweepDevice && _isLive) || _scanningStateModel.ItsCanShowSweepData);
            if (ItsSweepDataAvailableFlag == false)
            {
                SetNetworkUtilizationGraphType(NetworkUtilizationGraphType.ApDensity);
                return;  // Just return , there ain't no sweep work to do here.
            }
            SetNetworkUtilizationGraphType(NetworkUtilizationGraphType.SpectrumDensity);
        }

        /// <summary>
        /// Uses the same availability formula and graph-type choice as OnSweepDeviceStateChanged,
        /// with the new live state in place of the device state.
        /// </summary>
        private void OnLiveStatusChanged(bool isLive)
        {
            _isLive = isLive;
            ItsSweepDataAvailableFlag = _bandsMatch && ((_hasSweepDevice && _isLive) || _scanningStateModel.ItsCanShowSweepData);
            if (ItsSweepDataAvailableFlag == false)
            {
                SetNetworkUtilizationGraphType(NetworkUtilizationGraphType.ApDensity);
                return;  // Just return , there ain't no sweep work to do here.
            }
            SetNetworkUtilizationGraphType(NetworkUtilizationGraphType.SpectrumDensity);
        }

        private void Toggle24GHzGraphs(Button button)
        {
            // The old Tag is read before it flips. "toggleOff" means the graphs were hidden, so
            // the click shows them and sets the Tag to "toggleOn". "toggleOn" hides them and sets
            // the Tag to "toggleOff". Any other Tag, null included, hides them and sets the Tag to
            // "toggleOn".
            var toggleOffFlag = (string)button.Tag == "toggleOff";
            button.Tag = (string)button.Tag == "toggleOn" ? "toggleOff" : "toggleOn";
            _show24GHzGraphs = toggleOffFlag;
            // Only the 2.4 GHz member is set, so the other members of the published args keep
            // their default values.
            var eventArgs = new ChannelGraphDisplayTogglesEventArgs()
            {
                ItsToggle24GHzGraphs = _show24GHzGraphs
            };
            EventAggregator.GetEvent<ChannelGraphDisplayTogglesUpdatedEvent>().Publish(eventArgs);

            // Every graph toggle also closes the options panel and stops its timer.
            HideToggleOptions();
        }

        private void Toggle5GHzGraphs(Button button)
        {
            var toggleOffFlag = (string)button.Tag == "toggleOff";
            button.Tag = (string)button.Tag == "toggleOn" ? "toggleOff" : "toggleOn";
            _show5GHzGraphs = toggleOffFlag;
            var eventArgs = new ChannelGraphDisplayTogglesEventArgs()
            {
                ItsToggle5GHzGraphs = _show5GHzGraphs
            };
            EventAggregator.GetEvent<ChannelGraphDisplayTogglesUpdatedEvent>().Publish(eventArgs);
            HideToggleOptions();
        }

        private void Toggle6GHzGraphs(Button button)
        {
            var toggleOffFlag = (string)button.Tag == "toggleOff";
            button.Tag = (string)button.Tag == "toggleOn" ? "toggleOff" : "toggleOn";
            _show6GHzGraphs = toggleOffFlag;
            var eventArgs = new ChannelGraphDisplayTogglesEventArgs()
            {
                ItsToggle6GHzGraphs = _show6GHzGraphs
            };
            EventAggregator.GetEvent<ChannelGraphDisplayTogglesUpdatedEvent>().Publish(eventArgs);
            HideToggleOptions();
        }

        /// <summary>
        /// Can run on the timer's thread, so the button Tag is reset through the UI dispatcher.
        /// Invoke blocks until the UI thread has applied it.
        /// </summary>
        private void HideToggleOptions()
        {
            _toggleOptionsTimer.Enabled = false;
            ItsToggleOptionsVisibilityFlag = false;
            Application.Current.Dispatcher.Invoke(() => { _toggleOptionsButton.Tag = "toggleOff"; });
        }

        private void ToggleRssiGraph(Button button)
        {
            var toggleOffFlag = (string)button.Tag == "toggleOff";
            button.Tag = (string)button.Tag == "toggleOn" ? "toggleOff" : "toggleOn";
            _showRssiGraph = toggleOffFlag;
            var eventArgs = new ChannelGraphDisplayTogglesEventArgs()
            {
                ItsToggleRssiGraph = _showRssiGraph
            };
            EventAggregator.GetEvent<ChannelGraphDisplayTogglesUpdatedEvent>().Publish(eventArgs);
            HideToggleOptions();
        }


        /// <summary>
        /// Flipping Enabled starts the ten-second auto-hide when the panel opens and stops it when
        /// the panel closes. This relies on the timer state and the Tag staying in step. Visibility
        /// follows the new Tag: "toggleOn" shows the panel and anything else hides it.
        /// </summary>
        private void ToggleOptions(Button button)
        {
            var timer = _toggleOptionsTimer;
            timer.Enabled = !timer.Enabled;
            _toggleOptionsButton = button;
            _toggleOptionsButton.Tag = (string)_toggleOptionsButton.Tag == "toggleOn" ? "toggleOff" : "toggleOn";
            ItsToggleOptionsVisibilityFlag = (string)_toggleOptionsButton.Tag == "toggleOn";
        }

        /// <summary>
        /// Stores the filter band and refreshes CanExecute so the chosen band's button disables. It
        /// then compares the filter band with the channel band and recomputes availability.
        /// </summary>
        private void FilterNetworkBand(ChannelBand channelBand)
        {
            _filterBand = channelBand;
            ItsNetworkBandFilterCommand.RaiseCanExecuteChanged();
            // For example, with _channelBand None and a filter of sixGhzGroup, the six-GHz flag
            // turns on but _bandsMatch is false. Availability becomes false and ApDensity is
            // forced.
            ItsSixGhzViewFlag = (channelBand == ChannelBand.sixGhzGroup);

            _bandsMatch = _channelBand == _filterBand;

            ItsSweepDataAvailableFlag = _bandsMatch && ((_hasSweepDevice && _isLive) || _scanningStateModel.ItsCanShowSweepData);
            // Only a mismatch changes the graph type here. When the bands match, the current type
            // is kept even if availability changed.
            if (_bandsMatch == false)
                SetNetworkUtilizationGraphType(NetworkUtilizationGraphType.ApDensity);

            // Published on every call, including when OnChannelBandChanged is the caller.
            EventAggregator.GetEvent<NetworkGraphBandUpdatedEvent>().Publish(channelBand);
        }

        private bool CanFilterNetworkBand(ChannelBand channelBand)
        {
            // Returns false only for the band that is already the filter, so reselecting it is
            // disabled.
            return _filterBand != channelBand;
        }
        #endregion
    }
}
