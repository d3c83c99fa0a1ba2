using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Inssider.ViewModels
{
    // This class provides the Link speed for the connected radio
    [Export]
    public class LinkSpeedViewModel : NotificationObject
    {
        private readonly IEventAggregator _itsEventAggregator;

        // The mac address of the connected radio
        private IMacAddress _itsConnectedMacAddress;

        // The most recently wifiScan that matches the connected radio
        private IEssidDetails _itsConnectedEssid;

        // The most recently wifiScan that matches the connected radio
        private IBssidDetails _itsConnectedNetwork;

        // Link speed of the connected radio
        private double? _itsLinkSpeed;

        /// <summary>
        /// Why wait for the first scan bat when the scan is happening to show the link speed.
        /// So make _itsShowLinkSpeedFlag true when we need to show the link speed even if scan is in process.
        /// </summary>
        private bool _itsShowLinkSpeedFlag;

        // Flag to determine whether to show the link speed or a message
        public bool ItsShowLinkSpeedFlag
        {
            get
            {
                return _itsShowLinkSpeedFlag;
            }

            private set
            {
                // Equal values return early so that no PropertyChanged notification is raised.
                if (value == _itsShowLinkSpeedFlag)
                {
                    return;
                }

                _itsShowLinkSpeedFlag = value;
                RaisePropertyChanged(() => ItsShowLinkSpeedFlag);
            }
        }

        // Getters and setters for LinkSpeed
        public double? ItsLinkSpeed
        {
            get
            {
                return _itsLinkSpeed;
            }

            set
            {
                if ((value == null && _itsLinkSpeed == null)
                    || (value == null && _itsLinkSpeed != null) 
                    || (value != null && _itsLinkSpeed == null)
                    || Math.Abs((double)(value - _itsLinkSpeed)) >= Double.Epsilon)
                {
                    _itsLinkSpeed = value;
                    RaisePropertyChanged(() => ItsLinkSpeed);
                }
            }
        }

        // Basic constructor, subscribe to valuable events
        [ImportingConstructor]
        public LinkSpeedViewModel(IEventAggregator eventAggregator)
        {
            _itsEventAggregator = eventAggregator;
            InitializeView();
        }

        // Subscribe to the valuable events.
        private void InitializeView()
        {
            // These subscriptions are made in the constructor, so this instance never sees events
            // published before it was created.
            _itsEventAggregator.GetEvent<ConnectedLinkSpeedChangedEvent>().Subscribe(HandleLinkSpeedChangedEvent);
            _itsEventAggregator.GetEvent<ConnectedMacAddressEvent>().Subscribe(HandleConnectedMacAddressEvent);
            _itsEventAggregator.GetEvent<ScanningStateChangedEvent>().Subscribe(HandleScanningStateChangedEvent);
        }

        // This method keeps track of the connected MAC address
        private void HandleConnectedMacAddressEvent(IMacAddress macAddressEvent)
        {
            // The address is only stored here and the flag is not recomputed. A new address takes
            // effect on the next link-speed or scanning-state event.
            _itsConnectedMacAddress = macAddressEvent;
        }

        // Set the LinkSpeed, and alert the subscribed graph
        private void HandleLinkSpeedChangedEvent(double? linkSpeedEvent)
        {
            // The speed is stored before the flag is recomputed because IsScanValid reads
            // _itsLinkSpeed.
            ItsLinkSpeed = linkSpeedEvent;
            // Both a new speed and a change in scanning state can change whether the speed is
            // shown, so both handlers recompute the flag.
            ItsShowLinkSpeedFlag = IsScanValid();
        }

        // Update whether the link speed can be shown
        private void HandleScanningStateChangedEvent(ScanningState scanningState)
        {
            ItsShowLinkSpeedFlag = IsScanValid();
        }

        // Return if the current infoBssid is connected
        private bool IsScanValid()
        {
            // The speed is shown only when a speed is known, a matching network has been recorded,
            // and that network's MAC address equals the connected MAC address. Any missing piece
            // gives false.
            if (_itsLinkSpeed == null)
            {
                return false;
            }

            if (_itsConnectedNetwork == null)
            {
                return false;
            }

            // The comparison uses the last address received from ConnectedMacAddressEvent. Until
            // one arrives, that field is null.
            return _itsConnectedNetwork.ItsMacAddress.Equals(_itsConnectedMacAddress);
        }
    }
}
