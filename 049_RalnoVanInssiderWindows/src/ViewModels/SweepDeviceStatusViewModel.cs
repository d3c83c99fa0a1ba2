/*
 * Turns sweep-device and data-source events from the event aggregator into bindable text and flags
 * for a status display. The constructor sets the live flag and the band label before it
 * subscribes, so events only change those starting values. Device activation picks a display name
 * from the hardware version and sets the presence flag; deactivation clears it. No event sets
 * visibility directly. Each change to presence or to the live flag recomputes it as presence AND
 * live, so the status shows only while a device is attached and the source is live.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.SweepDevice.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Enums;
using ChannelBand = RalnoVan.WiFi.Core.Enums.ChannelBand;

namespace RalnoVan.Inssider.Windows.ViewModels
{
    [Export]
    public class SweepDeviceStatusViewModel: NotificationObject
    {
        /// <summary>
        /// Display names chosen in OnSweepDevicePresenceChanged, followed by the two labels
        /// ItsChannelBand can hold.
        /// </summary>
        private const string SweepDeviceLucid = "WiSpy Lucid";
        private const string SweepDeviceClarity = "WiPry Clarity";
        private const string SweepDeviceDbX = "Wi-Spy DBx";
        private const string SixGhz = "6 GHz";
        private const string DualBand = "Dual Band";
        private readonly IEventAggregator _eventAggregator;
        
        private bool _hasSweepDeviceFlag;
        private bool _sweepDeviceStatusVisibilityFlag;
        private bool _dataSourceLiveFlag;
        private string _channelBand;
        private string _sweepDeviceName;

        
        
        /// <summary>
        /// Like the other properties, this setter raises a change notification, so bindings see
        /// a new name as soon as it is set.
        /// </summary>
        public string ItsSweepDeviceName
        {
            get => _sweepDeviceName;
            set
            {
                _sweepDeviceName = value;
                RaisePropertyChanged(() => ItsSweepDeviceName);
            }
        }

        public bool ItsSweepDeviceStatusVisibilityFlag
        {
            get => _sweepDeviceStatusVisibilityFlag;
            set
            {
                _sweepDeviceStatusVisibilityFlag = value;
                RaisePropertyChanged(() => ItsSweepDeviceStatusVisibilityFlag);
            }
        }

        public bool ItsHasSweepDeviceFlag
        {
            get => _hasSweepDeviceFlag;
            set
            {
                // When presence is already true, a repeated activation returns here, so visibility
                // is not recomputed; the device name has still been updated.
                if (_hasSweepDeviceFlag == value)
                {
                    return;
                }

                _hasSweepDeviceFlag = value;
                // Example: with live true, setting presence to true makes visibility true; a later
                // live value of false drops visibility to false and leaves presence unchanged.
                ItsSweepDeviceStatusVisibilityFlag = _hasSweepDeviceFlag && _dataSourceLiveFlag;
            }
        }

        public bool ItsDataSourceLiveFlag
        {
            get => _dataSourceLiveFlag;
            set
            {
                _dataSourceLiveFlag = value;
                ItsSweepDeviceStatusVisibilityFlag = _hasSweepDeviceFlag && _dataSourceLiveFlag;
            }
        }

        public string ItsChannelBand
        {
            get => _channelBand;
            set
            {
                _channelBand = value;
                RaisePropertyChanged(()=>ItsChannelBand);
            }
        }

        
        [ImportingConstructor]
        public SweepDeviceStatusViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            // Runs before any device event, so visibility starts false, because presence is false
            // even though live is true.
            ItsDataSourceLiveFlag = true;
            ItsChannelBand = DualBand;
            SubscribeEvents();
        }

        private void SubscribeEvents()
        {
            _eventAggregator.GetEvent<TonicSweepDeviceActivatedEvent>().Subscribe(OnSweepDevicePresenceChanged);
            _eventAggregator.GetEvent<TonicSweepDeviceDeactivatedEvent>().Subscribe(OnSweepDeviceDeactivated);
            _eventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(OnLiveStatusChanged);
            _eventAggregator.GetEvent<ChannelBandChangedEvent>().Subscribe(OnChannelBandChanged);
        }

        private void OnChannelBandChanged(ChannelBand band)
        {
            // Only FiveAndSixGhz maps to the 6 GHz label; every other band value shows Dual Band.
            ItsChannelBand = band == ChannelBand.FiveAndSixGhz ? SixGhz : DualBand;
        }

        private void OnLiveStatusChanged(bool liveFlag)
        {
            ItsDataSourceLiveFlag = liveFlag;
            // Any live-status change resets the band label to Dual Band, whatever band was shown
            // before.
            ItsChannelBand = DualBand;
        }

        private void OnSweepDeviceDeactivated(DeviceIdentifier identifier)
        {
            // The identifier is not consulted and the last device name stays set; only presence
            // and, through it, visibility change.
            ItsHasSweepDeviceFlag = false;
        }

        private void OnSweepDevicePresenceChanged(DeviceIdentifier identifier)
        {
            var hardwareVersion = identifier.ItsHardwareVersion;
            switch (hardwareVersion)
            {
                // The guard clauses compare by equality; any hardware version other than these two
                // falls to the default and is shown with the DBx name.
                case var _ when hardwareVersion == HardwareVersion.WiSpyLucid:
                    ItsSweepDeviceName = SweepDeviceLucid;
                    break;
                    
                case var _ when hardwareVersion == HardwareVersion.WiPryClarity:
                    ItsSweepDeviceName = SweepDeviceClarity;
                    break;
                    
                default:
                    ItsSweepDeviceName = SweepDeviceDbX;
                    break;
            }

            // The name is set first, so it is already in place when visibility turns on.
            ItsHasSweepDeviceFlag = true;
        }
        

    }
}
