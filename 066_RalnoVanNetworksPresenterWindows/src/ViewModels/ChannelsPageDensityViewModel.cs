/*
 * Backs the channels page's display controls: four overlay toggle buttons for the channel graph, a
 * two-way band selector (2.4/5 GHz versus 5/6 GHz), and an options panel that hides itself. The
 * constructor stores the injected services, builds the commands and starting state, and only then
 * subscribes to aggregator events. Band and sweep-device events arrive through those subscriptions
 * and update the tag strings and flags that the view binds to. Overlay buttons flip their own Tag,
 * publish the new state and close the options panel. A one-shot timer closes the panel if nothing
 * is pressed within ten seconds.
 */
using System;
using System.ComponentModel.Composition;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    [Export]
    public class ChannelsPageDensityViewModel : Infrastructure.ViewModels.NotificationObject
    {
        #region Class Variables

        #region Public Variables
        /// <summary>
        /// Raises PropertyChanged only when the value actually changes, so rebinding the same value
        /// does not notify the view.
        /// </summary>
        public bool ItsTwoFiveGhzButtonEnabledFlag
        {
            get { return MyTwoFiveGhzButtonState; }
            set
            {
                if (MyTwoFiveGhzButtonState != value)
                {
                    MyTwoFiveGhzButtonState = value;
                    this.RaisePropertyChanged(() => ItsTwoFiveGhzButtonEnabledFlag);
                }
            }
        }

        /// <summary>
        /// Unlike the 2.4/5 GHz flag, this setter raises PropertyChanged on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public bool ItsSixGhzButtonEnabledFlag
        {
            get { return MySixGhzButtonState; }
            set
            {
                MySixGhzButtonState = value;
                this.RaisePropertyChanged(() => ItsSixGhzButtonEnabledFlag);
            }
        }

        /// <summary>
        /// Holds one of "toggleOn", "toggleOff" or "disabled", set by the band handlers below; the
        /// view reads it to style the 5/6 GHz band button.
        /// </summary>
        public string ItsSixGhzTag
        {
            get
            {
                return MySixGhzTag;
            }

            set
            {
                MySixGhzTag = value;
                this.RaisePropertyChanged(() => ItsSixGhzTag);
            }
        }

        public string ItsTwoFiveGhzTag
        {
            get { return MyTwoFiveGhzTag; }
            set
            {
                MyTwoFiveGhzTag = value;
                this.RaisePropertyChanged(() => ItsTwoFiveGhzTag);
            }
        }
        /// <summary>
        /// Set by the sweep and live-status handlers: true when a sweep device is running and live
        /// data is displayable, otherwise it mirrors the scanning model's ItsIsScanning.
        /// </summary>
        public bool ItsSweepDataAvailableFlag
        {
            get
            {
                return MySweepDataAvailableFlag;
            }

            set
            {
                if (MySweepDataAvailableFlag != value)
                {
                    MySweepDataAvailableFlag = value;
                    this.RaisePropertyChanged(() => ItsSweepDataAvailableFlag);
                }
            }
        }
        public bool ItsToggleOptionsVisibilityFlag
        {
            get { return MyToggleOptionsVisibility; }
            set
            {
                if (MyToggleOptionsVisibility != value)
                {
                    MyToggleOptionsVisibility = value;
                    this.RaisePropertyChanged(() => ItsToggleOptionsVisibilityFlag);
                }
            }
        }
        /// <summary>
        /// Only HandleSweepDeviceSetAsPrimary sets this to true, and HandleLiveStatusChanged resets
        /// it to false; it also hides the network buttons.
        /// </summary>
        public bool ItsSweepDeviceSetAsPrimaryFlag
        {
            get
            {
                return MySweepDeviceSetAsPrimaryFlag;
            }

            set
            {
                if (MySweepDeviceSetAsPrimaryFlag != value)
                {
                    MySweepDeviceSetAsPrimaryFlag = value;
                    this.RaisePropertyChanged(() => ItsSweepDeviceSetAsPrimaryFlag);
                }
            }
        }
        /// <summary>
        /// True only while the saved band is FiveAndSixGhz (see HandleChannelBandChanged).
        /// </summary>
        public bool ItsSixGhzEnabledFlag
        {
            get
            {
                return MySixGhzEnabled;
            }
            set
            {
                if (MySixGhzEnabled != value)
                {
                    MySixGhzEnabled = value;
                    this.RaisePropertyChanged(() => ItsSixGhzEnabledFlag);
                }
            }
        }
        /// <summary>
        /// Shown only when the 5/6 GHz band is inactive and no sweep device is primary.
        /// </summary>
        public bool ItsNetworkButtonsVisibilityFlag
        {
            get { return MyNetworkButtonsVisibility; }
            set
            {
                if (MyNetworkButtonsVisibility != value)
                {
                    MyNetworkButtonsVisibility = value;
                    this.RaisePropertyChanged(() => ItsNetworkButtonsVisibilityFlag);
                }
            }
        }
        /// <summary>
        /// The pressed Button is the command parameter, because the handler reads and rewrites that
        /// button's Tag to track its on/off state.
        /// </summary>
        public Infrastructure.DelegateCommand<Button> ItsNetworkAPsCommand
        {
            get { return MyNetworkAPsCommand; }
            private set { MyNetworkAPsCommand = value; }
        }
        public Infrastructure.DelegateCommand<Button> ItsApDensityCommand
        {
            get { return MyApDensityCommand; }
            private set { MyApDensityCommand = value; }
        }
        public Infrastructure.DelegateCommand<Button> ItsCurrentTraceCommand
        {
            get { return MyCurrentTraceCommand; }
            private set { MyCurrentTraceCommand = value; }
        }
        public Infrastructure.DelegateCommand<Button> ItsSpectrumDensityCommand
        {
            get { return MySpectrumDensityCommand; }
            private set { MySpectrumDensityCommand = value; }
        }
        public Infrastructure.DelegateCommand<Button> ItsToggleOptionsCommand
        {
            get { return MyToggleOptionsCommand; }
            private set { MyToggleOptionsCommand = value; }
        }

        /// <summary>
        /// Its CanExecute is false for the band already saved in MySavedChannelBand, so the active
        /// band cannot be re-requested.
        /// </summary>
        public Infrastructure.DelegateCommand<ChannelBand> ItsChannelBandToggleButtonChangeCommand
        {
            get { return MyChannelBandToggleButtonChangeCommand; }
            private set { MyChannelBandToggleButtonChangeCommand = value; }
        }
        #endregion

        #region Private Variables

        IEventAggregator MyEventAggregator;
        ScanningStateModel MyScanningStateModel;
        ISweepDeviceManager MySweepDeviceManager;
        /// <summary>
        /// Combined with MySweepDataIsDisplayable whenever ItsSweepDataAvailableFlag is recomputed.
        /// </summary>
        bool MySweepDeviceIsRunning = false;
        bool MySweepDataIsDisplayable = false;
        bool MySweepDataAvailableFlag = false;
        /// <summary>
        /// The four overlay states start true in setup, are updated by their button handlers, and
        /// are republished together when the Channels view is selected.
        /// </summary>
        bool MyNetworkAPsState = false;
        bool MyApDensityState = false;
        bool MyCurrentTraceState = false;
        bool MySpectrumDensityState = false;
        bool MyTwoFiveGhzButtonState = false;
        bool MySixGhzButtonState = false;
        bool MyToggleOptionsVisibility = false;
        bool MySweepDeviceSetAsPrimaryFlag = false;
        bool MySixGhzEnabled = false;
        bool MyNetworkButtonsVisibility = false;
        string MySixGhzTag;
        string MyTwoFiveGhzTag;
        /// <summary>
        /// Compared by CanHandleChannelButtonToggleClicked and updated on every band change.
        /// </summary>
        ChannelBand MySavedChannelBand;
        /// <summary>
        /// The last button passed to the toggle-options command; HideToggleOptions and
        /// ChangeToggleOptionVisibility read and write its Tag.
        /// </summary>
        Button MyCurrentButton;
        /// <summary>
        /// One-shot timer that auto-hides the options panel; it is created in setup with a 10,000
        /// ms interval.
        /// </summary>
        Timer MyToggleOptionsTimer;
        Infrastructure.DelegateCommand<Button> MyNetworkAPsCommand;
        Infrastructure.DelegateCommand<Button> MyApDensityCommand;
        Infrastructure.DelegateCommand<Button> MyCurrentTraceCommand;
        Infrastructure.DelegateCommand<Button> MySpectrumDensityCommand;
        Infrastructure.DelegateCommand<Button> MyToggleOptionsCommand;
        Infrastructure.DelegateCommand<ChannelBand> MyChannelBandToggleButtonChangeCommand;

        #endregion

        #endregion

        #region Constructors
        [ImportingConstructor]
        public ChannelsPageDensityViewModel(IEventAggregator eventAggregator, ScanningStateModel scanningStateModel, ISweepDeviceManager sweepDeviceManager)
        {
            // The services must be stored before setup runs, because setup reads
            // MyScanningStateModel. Subscribing last means no handler runs before the commands it
            // uses exist.
            MyEventAggregator = eventAggregator;
            MyScanningStateModel = scanningStateModel;
            MySweepDeviceManager = sweepDeviceManager;
            ChannelsPageDensityEnvironmentSetup();
            SubscribeToEvents();
        }


        #endregion

        #region Private Functions
        void ChannelsPageDensityEnvironmentSetup()
        {
            MyNetworkAPsState = true;
            ItsSpectrumDensityCommand = new Infrastructure.DelegateCommand<Button>(HandleSpectrumDensityButtonPressed);
            MySweepDeviceIsRunning = false;
            ItsSixGhzEnabledFlag = false;
            ItsNetworkButtonsVisibilityFlag = true;
            ItsToggleOptionsVisibilityFlag = false;
            ItsTwoFiveGhzTag = "toggleOn";
            ItsSixGhzTag = "disabled";
            ItsSixGhzButtonEnabledFlag = true;
            ItsTwoFiveGhzButtonEnabledFlag = true;
            // The initial displayable state comes from the scanning model's live flag, which
            // HandleLiveStatusChanged updates later.
            MySweepDataIsDisplayable = MyScanningStateModel.ItsIsLive;
            MySavedChannelBand = ChannelBand.TwoPointFourAndFiveGhz;
            // AutoReset is false, so each enable produces at most one Elapsed call. That call
            // comes on a thread-pool thread, which is why HideToggleOptions goes through the
            // dispatcher.
            MyToggleOptionsTimer = new Timer(10000);
            MyToggleOptionsTimer.Elapsed += HandleToggleOptionsTimeElapsed;
            MyToggleOptionsTimer.AutoReset = false;
            ItsNetworkAPsCommand = new Infrastructure.DelegateCommand<Button>(HandleNetworkApsButtonPressed);
            ItsApDensityCommand = new Infrastructure.DelegateCommand<Button>(HandleApDensityButtonPressed);
            ItsCurrentTraceCommand = new Infrastructure.DelegateCommand<Button>(HandleCurrentTraceButtonPressed);
            MyApDensityState = true;
            MyCurrentTraceState = true;
            MySpectrumDensityState = true;
            ItsToggleOptionsCommand = new Infrastructure.DelegateCommand<Button>(HandleToggleOptionsButtonPressed);
            // The band command is built last, after MySavedChannelBand is set, because its
            // CanExecute compares against that field.
            ItsChannelBandToggleButtonChangeCommand = new Infrastructure.DelegateCommand<ChannelBand>(HandleChannelButtonToggleClicked, CanHandleChannelButtonToggleClicked);
        }

        void SubscribeToEvents()
        {
            MyEventAggregator.GetEvent<SweepDeviceStateChangedEvent>().Subscribe(HandleSweepDeviceStateChanged);
            MyEventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(HandleLiveStatusChanged);
            MyEventAggregator.GetEvent<ViewTypeSelectedEvent>().Subscribe(HandleViewChanged);
            MyEventAggregator.GetEvent<SweepDeviceSetAsPrimaryCaptureEvent>().Subscribe(HandleSweepDeviceSetAsPrimary);
            MyEventAggregator.GetEvent<ChannelBandChangedEvent>().Subscribe(HandleChannelBandChanged);
            MyEventAggregator.GetEvent<CaptureFileChannelBandUpdatedEvent>().Subscribe(HandleCaptureFileChannelBandUpdated);
        }

        void HandleChannelBandChanged(ChannelBand channelBand)
        {
            MySavedChannelBand = channelBand;
            // For example, FiveAndSixGhz gives ItsSixGhzEnabledFlag true, so the network buttons
            // are hidden whatever the primary flag says.
            ItsSixGhzEnabledFlag = channelBand == ChannelBand.FiveAndSixGhz;
            ItsNetworkButtonsVisibilityFlag = !ItsSixGhzEnabledFlag && !MySweepDeviceSetAsPrimaryFlag;
            // Any band value other than these two cases updates only the saved band and the flags
            // above, and leaves the tags unchanged.
            switch (channelBand)
            {
                case ChannelBand.TwoPointFourAndFiveGhz:
                    {
                        SetChannelBandToTwoFive();
                        break;
                    }
                case ChannelBand.FiveAndSixGhz:
                    {
                        SetChannelBandToSix();
                        break;
                    }
            }
        }

        /// <summary>
        /// Used when a capture file reports its closest band. Only the matching band button stays
        /// enabled and marked "toggleOn"; the other is disabled.
        /// </summary>
        void HandleCaptureFileChannelBandUpdated(ChannelBand closestChannelBand)
        {
            if (closestChannelBand == ChannelBand.FiveAndSixGhz)
            {
                ItsSixGhzTag = "toggleOn";
                ItsTwoFiveGhzTag = "disabled";
                ItsSixGhzButtonEnabledFlag = true;
                ItsTwoFiveGhzButtonEnabledFlag = false;
            }
            else
            {
                ItsTwoFiveGhzTag = "toggleOn";
                ItsSixGhzTag = "disabled";
                ItsTwoFiveGhzButtonEnabledFlag = true;
                ItsSixGhzButtonEnabledFlag = false;
            }
            // Re-evaluates CanExecute after the tags change. MySavedChannelBand is not touched
            // here, so the result depends on the band saved earlier.
            ItsChannelBandToggleButtonChangeCommand.RaiseCanExecuteChanged();
        }

        void HandleSweepDeviceStateChanged(bool isRunning)
        {
            MySweepDeviceIsRunning = isRunning;
            // By precedence this reads (running && displayable) ? true : ItsIsScanning. For
            // example, running true and displayable false falls back to the scanning model's
            // ItsIsScanning.
            ItsSweepDataAvailableFlag = MySweepDeviceIsRunning && MySweepDataIsDisplayable ? true : MyScanningStateModel.ItsIsScanning;
        }

        void HandleLiveStatusChanged(bool liveStatus)
        {
            // A live-status change re-enables both band buttons and clears the primary flag before
            // recomputing data availability with the new displayable value.
            MySweepDataIsDisplayable = liveStatus;
            ItsTwoFiveGhzButtonEnabledFlag = true;
            ItsSixGhzButtonEnabledFlag = true;
            ItsSweepDeviceSetAsPrimaryFlag = false;
            ItsSweepDataAvailableFlag = MySweepDeviceIsRunning && MySweepDataIsDisplayable ? true : MyScanningStateModel.ItsIsScanning;
        }

        private void HandleNetworkApsButtonPressed(Button button)
        {
            // The new state is read before the Tag is flipped. A Tag of "toggleOff" means the
            // overlay is being turned on, so the state is true. A Tag of "toggleOn" gives false
            // and becomes "toggleOff"; any other value, including null, gives false and becomes
            // "toggleOn".
            MyNetworkAPsState = ((string)button.Tag) == "toggleOff";
            button.Tag = ((string)button.Tag) == "toggleOn" ? "toggleOff" : "toggleOn";
            // Only this button's field is assigned in the published args.
            var ItsGraphDisplayToggles = new ChannelGraphDisplayTogglesEventArgs();
            ItsGraphDisplayToggles.ItsNetworkAPsButtonEnabled = MyNetworkAPsState;
            MyEventAggregator.GetEvent<ChannelGraphDisplayTogglesUpdatedEvent>().Publish(ItsGraphDisplayToggles);
            HideToggleOptions();
        }
        private void HandleApDensityButtonPressed(Button button)
        {
            MyApDensityState = ((string)button.Tag) == "toggleOff";
            button.Tag = ((string)button.Tag) == "toggleOn" ? "toggleOff" : "toggleOn";
            var ItsGraphDisplayToggles = new ChannelGraphDisplayTogglesEventArgs();
            ItsGraphDisplayToggles.ItsApDensityButtonEnabled = MyApDensityState;
            MyEventAggregator.GetEvent<ChannelGraphDisplayTogglesUpdatedEvent>().Publish(ItsGraphDisplayToggles);
            HideToggleOptions();
        }
        private void HandleCurrentTraceButtonPressed(Button button)
        {
            MyCurrentTraceState = ((string)button.Tag) == "toggleOff";
            button.Tag = ((string)button.Tag) == "toggleOn" ? "toggleOff" : "toggleOn";
            var ItsGraphDisplayToggles = new ChannelGraphDisplayTogglesEventArgs();
            ItsGraphDisplayToggles.ItsCurrentChanTraceButtonEnabled = MyCurrentTraceState;
            MyEventAggregator.GetEvent<ChannelGraphDisplayTogglesUpdatedEvent>().Publish(ItsGraphDisplayToggles);
            HideToggleOptions();
        }
        private void HandleSpectrumDensityButtonPressed(Button button)
        {
            MySpectrumDensityState = ((string)button.Tag) == "toggleOff";
            button.Tag = ((string)button.Tag) == "toggleOn" ? "toggleOff" : "toggleOn";
            var ItsGraphDisplayToggles = new ChannelGraphDisplayTogglesEventArgs();
            ItsGraphDisplayToggles.ItsSpectrumDensityButtonEnabled = MySpectrumDensityState;
            MyEventAggregator.GetEvent<ChannelGraphDisplayTogglesUpdatedEvent>().Publish(ItsGraphDisplayToggles);
            HideToggleOptions();
        }

        private void HandleToggleOptionsButtonPressed(Button button)
        {
            // Flipping Enabled means a press while the countdown runs stops it, and a press while
            // it is stopped starts a fresh 10-second countdown.
            MyToggleOptionsTimer.Enabled = !MyToggleOptionsTimer.Enabled;
            MyCurrentButton = button;
            // The panel's visibility is then taken from this new Tag in
            // ChangeToggleOptionVisibility.
            MyCurrentButton.Tag = ((string)MyCurrentButton.Tag) == "toggleOn" ? "toggleOff" : "toggleOn";
            ChangeToggleOptionVisibility();
        }

        private bool CanHandleChannelButtonToggleClicked(ChannelBand channelBand)
        {
            // Returns false only when the requested band equals the saved one.
            return !(MySavedChannelBand == channelBand);
        }
        #endregion

        #region Event Handlers / Actions
        private void SetChannelBandToSix()
        {
            ItsSixGhzTag = "toggleOn";
            // The inactive band is shown as selectable ("toggleOff") only when live data is
            // displayable; otherwise it is "disabled".
            ItsTwoFiveGhzTag = MySweepDataIsDisplayable ? "toggleOff" : "disabled";
            MySavedChannelBand = ChannelBand.FiveAndSixGhz;
            ItsChannelBandToggleButtonChangeCommand.RaiseCanExecuteChanged();
        }

        private void SetChannelBandToTwoFive()
        {
            // Mirrors SetChannelBandToSix with the roles swapped.
            ItsSixGhzTag = MySweepDataIsDisplayable ? "toggleOff" : "disabled";
            ItsTwoFiveGhzTag = "toggleOn";
            MySavedChannelBand = ChannelBand.TwoPointFourAndFiveGhz;
            ItsChannelBandToggleButtonChangeCommand.RaiseCanExecuteChanged();
        }

        private void HandleSweepDeviceSetAsPrimary(EventArgs args)
        {
            ItsSweepDeviceSetAsPrimaryFlag = true;
            // This runs after the primary flag is set to true, so the expression always evaluates
            // to false and the network buttons are hidden.
            ItsNetworkButtonsVisibilityFlag = !ItsSixGhzEnabledFlag && !MySweepDeviceSetAsPrimaryFlag;
        }

        private void HandleToggleOptionsTimeElapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on the timer's thread-pool thread, not the UI thread.
            HideToggleOptions();
        }

        private void HandleViewChanged(ViewTypeSelectedEventArgs args)
        {
            var viewTypeSelected = args.ItsViewType;
            // Only selecting the Channels view republishes all four overlay states, so the graph
            // shows the buttons' current settings.
            if (viewTypeSelected == ViewType.Channels)
            {
                var ItsGraphDisplayToggles = new ChannelGraphDisplayTogglesEventArgs();
                ItsGraphDisplayToggles.ItsNetworkAPsButtonEnabled = MyNetworkAPsState;
                ItsGraphDisplayToggles.ItsApDensityButtonEnabled = MyApDensityState;
                ItsGraphDisplayToggles.ItsCurrentChanTraceButtonEnabled = MyCurrentTraceState;
                ItsGraphDisplayToggles.ItsSpectrumDensityButtonEnabled = MySpectrumDensityState;
                // Every selection of the Channels view publishes the full set again, even if
                // nothing changed.
                MyEventAggregator.GetEvent<ChannelGraphDisplayTogglesUpdatedEvent>().Publish(ItsGraphDisplayToggles);
            }

        }
        #endregion

        #region Private Functions

        private void HideToggleOptions()
        {
            // Stopping the timer here keeps a pending countdown from firing after a button press
            // has already closed the panel.
            MyToggleOptionsTimer.Enabled = false;
            ItsToggleOptionsVisibilityFlag = false;
            // Dispatcher.Invoke runs the Tag write on the UI thread, which the button requires
            // when this is called from the timer's Elapsed handler.
            Application.Current.Dispatcher.Invoke(() => MyCurrentButton.Tag = "toggleOff");
        }

        private void HandleChannelButtonToggleClicked(ChannelBand channelBand)
        {
            // The band is not changed here. A reset-warning dialog request carrying the requested
            // band is published, and the band state moves only when HandleChannelBandChanged later
            // runs.
            MyEventAggregator.GetEvent<ShowDataResetWarningDialogEvent>().Publish(channelBand);
            ItsChannelBandToggleButtonChangeCommand.RaiseCanExecuteChanged();
            HideToggleOptions();
        }

        private void ChangeToggleOptionVisibility()
        {
            // The panel is visible exactly when the options button's Tag is "toggleOn" after the
            // flip in HandleToggleOptionsButtonPressed.
            ItsToggleOptionsVisibilityFlag = ((string)MyCurrentButton.Tag) == "toggleOn";
        }

        #endregion
    }
}
