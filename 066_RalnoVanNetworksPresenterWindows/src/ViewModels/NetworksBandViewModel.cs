/*
 * Holds the state behind a WPF networks band panel and drives it from aggregated events and button
 * commands. Sweep device, live status and channel band events feed handlers that recompute
 * ItsSweepDataAvailableFlag, then choose between spectrum analysis and channel utilization graph
 * types. Overlay buttons flip their own Content between "toggleOn" and "toggleOff", store the
 * matching include flag and publish a ChannelGraphDisplayTogglesUpdatedEvent. Each overlay click
 * and each graph type selection then closes the options panel. A one-shot timer closes that panel
 * ten seconds after it opens, and the band filter publishes the band chosen for the graph.
 */
using System;
using System.ComponentModel.Composition;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Logging;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Enums;
using RalnoVan.Tonic.Common;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// Exported through MEF, so the importing constructor receives the event aggregator and
    /// scanning state model.
    /// </summary>
    [Export]
    public class NetworksBandViewModel : NotificationObject
    {
        /// <summary>
        /// Command fires when the user clicks a selection from the 
        /// NetworkUtilizationGraphType control.  The command delegate 
        /// selects the graph type and closes the toggle options.
        /// </summary>
        public DelegateCommand<NetworkUtilizationGraphType> ItsNetworkUtilizationGraphTypeSelectedCommand { get; set; }

        public DelegateCommand<Button> ItsNetworkAPsCommand { get; private set; }
        public DelegateCommand<Button> ItsApDensityCommand { get; private set; }
        public DelegateCommand<Button> ItsCurrentTraceCommand { get; private set; }
        public DelegateCommand<Button> ItsSpectrumDensityCommand { get; private set; }
        public DelegateCommand<Button> ItsToggleOptionsCommand { get; private set; }
        public DelegateCommand<ChannelBand> ItsNetworkBandFilterCommand { get; private set; }

        public IEventAggregator EventAggregator
        {
            get { return eventAggregator; }
        }

        private bool itsHasSweepDeviceFlag;
        /// <summary>
        /// Bound visibility state. The setter raises PropertyChanged only when the value actually
        /// changes, the same guard the other flag properties use.
        /// </summary>
        public bool ItsHasSweepDeviceFlag
        {
            get => itsHasSweepDeviceFlag;
            set
            {
                if (itsHasSweepDeviceFlag == value)
                    return;
                itsHasSweepDeviceFlag = value;
                RaisePropertyChanged(() => ItsHasSweepDeviceFlag);
            }
        }

        private bool itsSweepDataAvailableFlag;
        /// <summary>
        /// Computed in three places with one formula: the view must show the scanning band, and
        /// either a sweep device is attached while live or the scanning model already holds sweep
        /// data.
        /// </summary>
        public bool ItsSweepDataAvailableFlag
        {
            get => itsSweepDataAvailableFlag;
            set
            {
                if (itsSweepDataAvailableFlag == value)
                    return;
                itsSweepDataAvailableFlag = value;
                RaisePropertyChanged(() => ItsSweepDataAvailableFlag);
            }
        }

        private bool itsChannelAirtimeViewFlag;
        /// <summary>
        /// True exactly when the selected graph type is ChannelUtilization, because
        /// SelectNetworkUtilizationGraphType sets it from that comparison.
        /// </summary>
        public bool ItsChannelAirtimeViewFlag
        {
            get => itsChannelAirtimeViewFlag;
            set
            {
                if(itsChannelAirtimeViewFlag == value)
                    return;
                itsChannelAirtimeViewFlag = value;
                RaisePropertyChanged(() => ItsChannelAirtimeViewFlag);
            }
        }

        private bool itsToggleOptionsVisibilityFlag;
        /// <summary>
        /// Set from the options button's Content after a click, and cleared by ToggleNetworkFilters
        /// whenever the panel is closed.
        /// </summary>
        public bool ItsToggleOptionsVisibilityFlag
        {
            get => itsToggleOptionsVisibilityFlag;
            set
            {
                if(itsToggleOptionsVisibilityFlag == value)
                    return;
                itsToggleOptionsVisibilityFlag = value;
                RaisePropertyChanged(() => ItsToggleOptionsVisibilityFlag);
            }
        }

        private bool itsSixGhzViewFlag;
        /// <summary>
        /// True only while the band filter is Both6Ghz.
        /// </summary>
        public bool ItsSixGhzViewFlag
        {
            get => itsSixGhzViewFlag;
            set
            {
                if (itsSixGhzViewFlag == value)
                    return;
                itsSixGhzViewFlag = value;
                RaisePropertyChanged(() => ItsSixGhzViewFlag);
            }
        }


        /// <summary>
        /// Starts at the enum's zero value. A first SelectNetworkUtilizationGraphType call with
        /// that same value returns early and leaves ItsChannelAirtimeViewFlag as initialised.
        /// </summary>
        private NetworkUtilizationGraphType itsCurrentNetworkUtilizationGraphType;
        /// <summary>
        /// Overlay include flags mirror the on/off state of their buttons and are republished
        /// together when the network graph view is selected.
        /// </summary>
        private bool itsNetworkAPsIncludeFlag, itsCurrentTraceIncludeFlag, itsSpectrumDensityIncludeFlag, itsApDensityIncludeFlag;
        /// <summary>
        /// True while the band shown equals the band being scanned. When false, sweep data is never
        /// reported available.
        /// </summary>
        private bool itsViewingScanningBandFlag;
        private bool itsLiveFlag;

        /// <summary>
        /// The options button from the last options click, kept so ToggleNetworkFilters can reset
        /// its Content. It stays null until the first click.
        /// </summary>
        private Button buttonToggleOptions;
        private System.Timers.Timer toggleOptionsTimer;

        private readonly IEventAggregator eventAggregator;
        private readonly ScanningStateModel scanningStateModel;
        /// <summary>
        /// Both bands start at Both, so the view initially counts as showing the scanning band.
        /// </summary>
        private ChannelBand itsCurrentViewSelectedBand;
        private ChannelBand itsCurrentScanningBand;

        /// <summary>
        /// Default constructor sets the current view to ChannelAirtimeViewFlag.
        /// </summary>
        /// <param name="eventAggregator"></param>
        [ImportingConstructor]
        public NetworksBandViewModel(IEventAggregator eventAggregator, ScanningStateModel scanningStateModel)
        {
            this.eventAggregator = eventAggregator;
            this.scanningStateModel = scanningStateModel;
            // Commands and the timer are created before the subscriptions because the handlers use
            // ItsNetworkBandFilterCommand and toggleOptionsTimer, which are null until
            // InitializeButtonCommands runs.
            InitializeButtonCommands();
            RegisterEvents();
        }

        private void RegisterEvents()
        {
            eventAggregator.GetEvent<SweepDeviceStateChangedEvent>().Subscribe(HandleSweepDeviceStateChanged);
            eventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(HandleLiveStatusChangedEvent);
            eventAggregator.GetEvent<ViewTypeSelectedEvent>().Subscribe(HandleViewTypeSelected);
            eventAggregator.GetEvent<ChannelBandChangedEvent>().Subscribe(HandleChannelBandChangedEvent, false, null);
        }

        /// <summary>
        /// Initializes the ICommand elements with their respective actions.
        /// </summary>
        private void InitializeButtonCommands()
        {
            // Starting state: all four overlays included, channel airtime view on, and the live
            // flag seeded from the model so the first availability check uses the current live
            // state.
            itsNetworkAPsIncludeFlag = true;
            itsApDensityIncludeFlag = true;
            itsCurrentTraceIncludeFlag = true;
            itsSpectrumDensityIncludeFlag = true;
            ItsHasSweepDeviceFlag = false;
            ItsChannelAirtimeViewFlag = true;
            itsViewingScanningBandFlag = true;
            itsLiveFlag = scanningStateModel.IsLive;
            itsCurrentScanningBand = ChannelBand.Both;
            itsCurrentViewSelectedBand = ChannelBand.Both;

            // Choosing a graph type also closes the options panel and stops its timer.
            ItsNetworkUtilizationGraphTypeSelectedCommand = new DelegateCommand<NetworkUtilizationGraphType>((type) =>
            {
                SelectNetworkUtilizationGraphType(type);
                ToggleNetworkFilters();
            });

            ItsToggleOptionsCommand = new DelegateCommand<Button>((button) => 
            { 
                HandleToggleOptionsSelection(button); 
            });

            ItsSpectrumDensityCommand = new DelegateCommand<Button>((button) =>
            {
                ChangeIt(button);
            });

            ItsNetworkAPsCommand = new DelegateCommand<Button>((button) =>
            {
                ChangeIt3(button);
            });

            ItsApDensityCommand = new DelegateCommand<Button>((button) =>
            {
                ChangeIt2(button);
            });

            ItsCurrentTraceCommand = new DelegateCommand<Button>((button) =>
            {
                ChangeIt4(button);
            });

            // 10000 ms gives a ten-second auto-close. With AutoReset false it fires once per
            // enable, and Elapsed runs off the UI thread, which is why ToggleNetworkFilters
            // marshals through the dispatcher.
            toggleOptionsTimer = new Timer(10000);
            toggleOptionsTimer.Elapsed += HandleToggleOptionsTimerElapsed;
            toggleOptionsTimer.AutoReset = false;
            ItsNetworkBandFilterCommand = new DelegateCommand<ChannelBand>((band) =>
            {
                ChannelBandFilter(band);
            }, (band) =>
            {
                // Disables the filter for the band already shown. For example, after Both6Ghz is
                // chosen, the Both6Ghz filter cannot execute until another band is chosen;
                // ChannelBandFilter raises CanExecuteChanged so the buttons refresh.
                return itsCurrentViewSelectedBand != band;
            });

            ItsSixGhzViewFlag = false;
        }

        private void HandleViewTypeSelected(ViewTypeSelectedEventArgs viewArgs)
        {
            ViewType thisView = viewArgs.ViewType;
            // Only the network graph view gets the full set of four include flags, so its graph
            // matches the buttons' current state. Other view types are ignored.
            if (thisView == ViewType.NetworkGraphView)
            {
                ChannelGraphDisplayTogglesEventArgs _event = new ChannelGraphDisplayTogglesEventArgs()
                {
                    NetworkAPs = itsNetworkAPsIncludeFlag,
                    ApDensity = itsApDensityIncludeFlag,
                    CurrentTrace = itsCurrentTraceIncludeFlag,
                    SpectrumDensity = itsSpectrumDensityIncludeFlag,
                };

                eventAggregator.GetEvent<ChannelGraphDisplayTogglesUpdatedEvent>().Publish(_event);
            }
        }

        /// <summary>
        /// Changes the property state of the element that was selected.
        /// </summary>
        /// <param name="selected"></param>
        private void SelectNetworkUtilizationGraphType(NetworkUtilizationGraphType selected)
        {
            // Reselecting the current type does nothing, so no duplicate property notification is
            // raised.
            if (itsCurrentNetworkUtilizationGraphType == selected)
                return;

            ItsChannelAirtimeViewFlag = selected == NetworkUtilizationGraphType.ChannelUtilization;
            itsCurrentNetworkUtilizationGraphType = selected;
        }

        #region Intra Class Event Handlers
        /// <summary>
        /// Method that listens to the SweepDeviceStateChangedEvent. The
        /// intention is to mutate the class level bool that determines the
        /// visibility of the NetworkUtilizationGraphType control in the view.
        /// </summary>
        /// <param name="isOn"></param>
        private void HandleSweepDeviceStateChanged(bool isOn)
        {
            this.ItsHasSweepDeviceFlag = isOn;
            // The device flag must be stored first because the availability formula reads
            // ItsHasSweepDeviceFlag.
            ResetTypeFromAppConditions();
        }

        private void ResetTypeFromAppConditions()
        {
            // Example: viewing the scanning band with a device attached but not live and no stored
            // sweep data gives false, so ChannelUtilization is selected. Stored sweep data alone
            // makes it true and selects SpectrumAnalysis.
            ItsSweepDataAvailableFlag = itsViewingScanningBandFlag && ((ItsHasSweepDeviceFlag && itsLiveFlag) || scanningStateModel.HasSweepData);
            if (ItsSweepDataAvailableFlag)
                SelectNetworkUtilizationGraphType(NetworkUtilizationGraphType.SpectrumAnalysis);
            else
                SelectNetworkUtilizationGraphType(NetworkUtilizationGraphType.ChannelUtilization);
        }

        /// <summary>
        /// Handles the LiveStatusChangedEvent, param names the new live status.
        /// </summary>
        /// <param name="isLive"></param>
        private void HandleLiveStatusChangedEvent(bool isLive)
        {
            // Stores the new live state, then applies the same availability formula and graph type
            // choice as ResetTypeFromAppConditions.
            itsLiveFlag = isLive;
            ItsSweepDataAvailableFlag = itsViewingScanningBandFlag && ((ItsHasSweepDeviceFlag && itsLiveFlag) || scanningStateModel.HasSweepData);
            if (ItsSweepDataAvailableFlag)
                SelectNetworkUtilizationGraphType(NetworkUtilizationGraphType.SpectrumAnalysis);
            else
                SelectNetworkUtilizationGraphType(NetworkUtilizationGraphType.ChannelUtilization);
        }

        /// <summary>
        /// Handles the ChannelBandChanged event. Mutates the class level
        /// enum.
        /// </summary>
        /// <param name="band"></param>
        private void HandleChannelBandChangedEvent(ChannelBand band)
        {
            Logger.LogInfo(LoggerMessage.Get("[GraphViewModel] ChannelBandChangedEvent handled. New ChannelBand: {0}", band));

            // The scanning band is stored before filtering, so ChannelBandFilter compares the new
            // view band with the new scanning band. The view therefore follows the scan and the
            // viewing flag becomes true.
            itsCurrentScanningBand = band;
            ChannelBandFilter(itsCurrentScanningBand);
        }

        private void HandleToggleOptionsTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a timer thread when the options panel has stayed open ten seconds.
            ToggleNetworkFilters();
        }
        #endregion

        #region Button Command Logic
        /// <summary>
        /// This button turns ON/OFF the spectrum density.
        /// </summary>
        /// <param name="selected"></param>
        private void ChangeIt(Button selected)
        {
            // The include flag is read from Content before flipping it: "toggleOff" means the
            // overlay was off, so this click turns it on. Any other Content sets the flag false
            // and turns Content into "toggleOn".
            itsSpectrumDensityIncludeFlag = (string)selected.Content == "toggleOff";
            selected.Content = (string)selected.Content == "toggleOn" ? "toggleOff" : "toggleOn";
            // Only SpectrumDensity is set in the published args; the other members keep the args
            // type's defaults.
            eventAggregator.GetEvent<ChannelGraphDisplayTogglesUpdatedEvent>().Publish(new ChannelGraphDisplayTogglesEventArgs() { SpectrumDensity = itsSpectrumDensityIncludeFlag });
            ToggleNetworkFilters();
        }

        /// <summary>
        /// This button turns ON/OFF the AP density.
        /// </summary>
        /// <param name="selected"></param>
        private void ChangeIt2(Button selected)
        {
            // Same pattern as ChangeIt, applied to AP density.
            itsApDensityIncludeFlag = (string)selected.Content == "toggleOff";
            selected.Content = (string)selected.Content == "toggleOn" ? "toggleOff" : "toggleOn";
            eventAggregator.GetEvent<ChannelGraphDisplayTogglesUpdatedEvent>().Publish(new ChannelGraphDisplayTogglesEventArgs() { ApDensity = itsApDensityIncludeFlag });
            ToggleNetworkFilters();
        }

        /// <summary>
        /// This button turns ON/OFF the network APs.
        /// </summary>
        /// <param name="selected"></param>
        private void ChangeIt3(Button selected)
        {
            // Same pattern as ChangeIt, applied to network APs.
            itsNetworkAPsIncludeFlag = (string)selected.Content == "toggleOff";
            selected.Content = (string)selected.Content == "toggleOn" ? "toggleOff" : "toggleOn";
            eventAggregator.GetEvent<ChannelGraphDisplayTogglesUpdatedEvent>().Publish(new ChannelGraphDisplayTogglesEventArgs() { NetworkAPs = itsNetworkAPsIncludeFlag });
            ToggleNetworkFilters();
        }

        /// <summary>
        /// This button turns ON/OFF the current trace.
        /// </summary>
        /// <param name="selected"></param>
        private void ChangeIt4(Button selected)
        {
            // Same pattern as ChangeIt, applied to the current trace.
            itsCurrentTraceIncludeFlag = (string)selected.Content == "toggleOff";
            selected.Content = (string)selected.Content == "toggleOn" ? "toggleOff" : "toggleOn";
            eventAggregator.GetEvent<ChannelGraphDisplayTogglesUpdatedEvent>().Publish(new ChannelGraphDisplayTogglesEventArgs() { CurrentTrace = itsCurrentTraceIncludeFlag });
            ToggleNetworkFilters();
        }

        private void ToggleNetworkFilters()
        {
            // Stopping the timer keeps a pending auto-close from firing after a manual close. The
            // button reset goes through Dispatcher.Invoke because this method is also reached from
            // the timer thread.
            toggleOptionsTimer.Enabled = false;
            ItsToggleOptionsVisibilityFlag = false;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (buttonToggleOptions != null)
                    buttonToggleOptions.Content = "toggleOff";
            });
        }

        /// <summary>
        /// Method that handles the ToggleOption button command.
        /// </summary>
        /// <param name="selected"></param>
        private void HandleToggleOptionsSelection(Button selected)
        {
            // Flips the timer with the panel state. For example, Content "toggleOff" with the
            // timer stopped becomes Content "toggleOn", the panel visible and the ten-second
            // countdown running; a second click reverses all three.
            Timer timer = toggleOptionsTimer;
            bool enable = toggleOptionsTimer.Enabled;
            timer.Enabled = !enable;

            // Remembering the clicked button lets a later close, whether by timer or by a
            // selection, reset its Content.
            buttonToggleOptions = selected;
            buttonToggleOptions.Content = (string)buttonToggleOptions.Content == "toggleOn" ? "toggleOff" : "toggleOn";
            ItsToggleOptionsVisibilityFlag = (string)buttonToggleOptions.Content == "toggleOn";
        }

        /// <summary>
        /// Handles the network band selection.
        /// </summary>
        /// <param name="band"></param>
        private void ChannelBandFilter(ChannelBand band)
        {
            itsCurrentViewSelectedBand = band;
            // Compared after storing the new band. Choosing Both6Ghz while scanning Both makes
            // this false, which blocks sweep data and forces ChannelUtilization below.
            itsViewingScanningBandFlag = itsCurrentViewSelectedBand == itsCurrentScanningBand;
            ItsNetworkBandFilterCommand.RaiseCanExecuteChanged();
            ItsSixGhzViewFlag = band == ChannelBand.Both6Ghz;

            // Only switches to ChannelUtilization when leaving the scanning band. Returning to it
            // does not select SpectrumAnalysis here; the other handlers make that choice.
            ItsSweepDataAvailableFlag = itsViewingScanningBandFlag && ((ItsHasSweepDeviceFlag && itsLiveFlag) || scanningStateModel.HasSweepData);
            if (itsViewingScanningBandFlag == false)
                SelectNetworkUtilizationGraphType(NetworkUtilizationGraphType.ChannelUtilization);

            // The band is published on every call, including calls triggered by a scanning band
            // change.
            eventAggregator.GetEvent<NetworkGraphBandUpdatedEvent>().Publish(band);
        }
        #endregion
    }
}
