using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RalnoVan.inSSIDer.Common.Network
{
    /// <summary>
    /// Event arguments carrying one message.
    /// </summary>
    public class SingleMessageEventArgs<T> : EventArgs
    {
        public SingleMessageEventArgs(T message)
        {
            Message = message;
        }

        public T Message { get; private set; }
    }

    /// <summary>
    /// Event arguments carrying two messages, e.g. an access point and its new alias.
    /// </summary>
    public class DoubleMessagesEventArgs<TFirst, TSecond> : EventArgs
    {
        public DoubleMessagesEventArgs(TFirst firstMessage, TSecond secondMessage)
        {
            FirstMessage = firstMessage;
            SecondMessage = secondMessage;
        }

        public TFirst FirstMessage { get; private set; }

        public TSecond SecondMessage { get; private set; }
    }

    /// <summary>
    /// One scanner pass: the readings the adapter reported, or null when no adapter was set.
    /// </summary>
    public class IncomingDataEventArgs<T> : EventArgs
    {
        public IncomingDataEventArgs(IEnumerable<T> dataCollection)
        {
            MyDataCollection = dataCollection;
        }

        public IEnumerable<T> MyDataCollection { get; private set; }
    }

    /// <summary>
    /// An adapter arrived or left; AvailableDevices is the adapter list after the change.
    /// </summary>
    public class DeviceCountAlteredEventArgs : EventArgs
    {
        public DeviceCountAlteredEventArgs(WirelessNetworkDevice alteredDevice, IEnumerable<WirelessNetworkDevice> availableDevices)
        {
            AlteredDevice = alteredDevice;
            AvailableDevices = availableDevices;
        }

        public WirelessNetworkDevice AlteredDevice { get; private set; }

        public IEnumerable<WirelessNetworkDevice> AvailableDevices { get; private set; }
    }

    /// <summary>
    /// The access points after a scan or a filter change: all of them, and those the filters let
    /// through.
    /// </summary>
    public class AccessPointsAvailableEventArgs : EventArgs
    {
        public AccessPointsAvailableEventArgs(ReadOnlyCollection<IAccessPoint> allAccessPoints,
            List<IAccessPoint> filteredAccessPoints, ScanningState currentScanState)
        {
            AllAccessPoints = allAccessPoints;
            FilteredAccessPoints = filteredAccessPoints;
            CurrentScanState = currentScanState;
        }

        public ReadOnlyCollection<IAccessPoint> AllAccessPoints { get; private set; }

        public List<IAccessPoint> FilteredAccessPoints { get; private set; }

        public ScanningState CurrentScanState { get; private set; }
    }
}
