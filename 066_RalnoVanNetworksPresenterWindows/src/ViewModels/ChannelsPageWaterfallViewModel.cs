/*
 * Chooses which one of four channel plots to show (a waterfall or an airtime plot, each for 6 GHz
 * or for 2.4/5 GHz) and exposes that choice as bindable boolean properties. Sweep-device,
 * live-status and channel-band events from the event aggregator update private state. Each handler
 * then calls UpdateSubPlotVisibilities, which derives all four visibility flags from two inputs:
 * whether a waterfall applies and whether 6 GHz is selected.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFiAnalytics.Models;
using System.ComponentModel.Composition;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels {
    [Export]
    public class ChannelsPageWaterfallViewModel : NotificationObject {
        /// <summary>
        /// Each setter below returns early when the value is unchanged, so a change notification is
        /// raised only on a real transition.
        /// </summary>
        public bool ItsSixGhzWaterfallViewVisibilityFlag {
            get => _itsSixGhzWaterfallViewVisibilityFlag; 
            set {
                if( _itsSixGhzWaterfallViewVisibilityFlag == value ) {
                    return;
                }

                _itsSixGhzWaterfallViewVisibilityFlag = value;
                RaisePropertyChanged( () => ItsSixGhzWaterfallViewVisibilityFlag );
            }
        }

        public bool ItsTwoFiveGhzWaterfallViewVisibilityFlag {
            get => _itsTwoFiveGhzWaterfallViewVisibilityFlag; 
            set {
                if( _itsTwoFiveGhzWaterfallViewVisibilityFlag == value ) {
                    return;
                }

                _itsTwoFiveGhzWaterfallViewVisibilityFlag = value;
                RaisePropertyChanged( () => ItsTwoFiveGhzWaterfallViewVisibilityFlag );
            }
        }
        public bool ItsSixGhzAirtimeViewVisibilityFlag {
            get => _itsSixGhzAirtimeViewVisibilityFlag; 
            set {
                if( _itsSixGhzAirtimeViewVisibilityFlag == value ) {
                    return;
                }

                _itsSixGhzAirtimeViewVisibilityFlag = value;
                RaisePropertyChanged( () => ItsSixGhzAirtimeViewVisibilityFlag );
            }
        }

        public bool ItsTwoFiveGhzAirtimeViewVisibilityFlag {
            get => _itsTwoFiveGhzAirtimeViewVisibilityFlag; 
            set {
                if( _itsTwoFiveGhzAirtimeViewVisibilityFlag == value ) {
                    return;
                }

                _itsTwoFiveGhzAirtimeViewVisibilityFlag = value;
                RaisePropertyChanged( () => ItsTwoFiveGhzAirtimeViewVisibilityFlag );
            }
        }

        public bool ItsSixGhzEnabledFlag {
            get => _itsSixGhzEnabledFlag; 
            set {
                if( _itsSixGhzEnabledFlag == value ) {
                    return;
                }

                _itsSixGhzEnabledFlag = value;
                RaisePropertyChanged( () => ItsSixGhzEnabledFlag );
            }
        }

        private readonly IEventAggregator _eventAggregator;
        private readonly ScanningStateModel _scanningStateModel;
        private bool _sweepDeviceConnectedFlag = false;
        private bool _itsSixGhzEnabledFlag = false;
        private bool _itsSixGhzWaterfallViewVisibilityFlag = false;
        private bool _itsTwoFiveGhzWaterfallViewVisibilityFlag = false;
        private bool _itsSixGhzAirtimeViewVisibilityFlag = false;
        private bool _itsTwoFiveGhzAirtimeViewVisibilityFlag = false;
        private bool _isLiveFlag = false;
        /// <summary>
        /// Combined waterfall decision. It is recomputed only by the device and live-status
        /// handlers, never by the band handler.
        /// </summary>
        private bool _itIsAWaterfallView = false;
        [ImportingConstructor]
        public ChannelsPageWaterfallViewModel( IEventAggregator eventAgrregator, ScanningStateModel scanningStateModel ) {
            _eventAggregator = eventAgrregator;
            _scanningStateModel = scanningStateModel;
            // The scanning model must be assigned before this call, because InitializeFlags reads
            // IsLive from it. Flags are set before subscribing, so no event handler runs against
            // uninitialised state.
            InitializeFlags();
            SubscribeToEvents();
        }

        /// <summary>
        /// Only the live state is read from the scanning model here; the waterfall decision stays
        /// false until a device or live-status event arrives, so at startup the 2.4/5 GHz airtime
        /// view is the only one that is shown, and the setters below are called here
        /// to raise it.
        /// </summary>
        private void InitializeFlags() {
            _sweepDeviceConnectedFlag = false;
            _isLiveFlag = _scanningStateModel.IsLive;
            ItsSixGhzEnabledFlag = false;
            UpdateSubPlotVisibilities();
        }

        private void SubscribeToEvents() {
            _eventAggregator.GetEvent<SweepDeviceStateChangedEvent>().Subscribe( DeviceConnectionChanged );
            _eventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe( LiveStatusChanged );
            _eventAggregator.GetEvent<ChannelBandChangedEvent>().Subscribe( ChannelBandExists );
        }

        private void ChannelBandExists( ChannelBand channelBand ) {
            // Any band other than six_GHz, including 2.4 and 5 GHz, selects the 2.4/5 GHz plots.
            ItsSixGhzEnabledFlag = channelBand == ChannelBand.six_GHz;
            // The waterfall decision is reused as last computed, so a change in
            // IsSpectrumDataAvailable is not picked up until the next device or live-status event.
            UpdateSubPlotVisibilities();
        }

        private void LiveStatusChanged( bool isLive ) {
            _isLiveFlag = isLive;
            // Available spectrum data alone selects a waterfall; otherwise both a connected device
            // and live scanning are needed. Example: device connected, not live, no spectrum data
            // gives false, so an airtime plot is shown.
            _itIsAWaterfallView = ( _sweepDeviceConnectedFlag && _isLiveFlag ) || _scanningStateModel.IsSpectrumDataAvailable;
            UpdateSubPlotVisibilities();
        }

        private void DeviceConnectionChanged( bool hasConnected_Flag ) {
            _sweepDeviceConnectedFlag = hasConnected_Flag;
            // Same formula as in LiveStatusChanged, combining the new connection state with the
            // last live state received.
            _itIsAWaterfallView = ( _sweepDeviceConnectedFlag && _isLiveFlag ) || _scanningStateModel.IsSpectrumDataAvailable;
            UpdateSubPlotVisibilities();
        }
        /// <summary>
        /// For every combination of the two inputs, exactly one flag ends up true. Waterfall with 6
        /// GHz shows only the 6 GHz waterfall, and no waterfall without 6 GHz shows only the 2.4/5
        /// GHz airtime plot.
        /// </summary>
        private void UpdateSubPlotVisibilities() {
          ItsSixGhzWaterfallViewVisibilityFlag = _itIsAWaterfallView ? _itsSixGhzEnabledFlag : false;
          ItsTwoFiveGhzWaterfallViewVisibilityFlag = _itIsAWaterfallView && !_itsSixGhzEnabledFlag;
          ItsSixGhzAirtimeViewVisibilityFlag = _itIsAWaterfallView ? false : _itsSixGhzEnabledFlag;
          ItsTwoFiveGhzAirtimeViewVisibilityFlag = !_itIsAWaterfallView && !_itsSixGhzEnabledFlag;
        }
    }

}
