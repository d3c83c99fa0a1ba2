using System;
using System.Collections.Generic;
using System.Linq;
using ManagedWifi;

namespace RalnoVan.inSSIDer.Common.Network
{
    /// <summary>
    /// Keeps the list of Wi-Fi adapters the WLAN client reports and tells when one arrives or
    /// leaves. Each WLAN interface keeps the same WirelessNetworkDevice for as long as it is
    /// plugged in, so devices can be compared by reference.
    /// </summary>
    public class NetworkManager
    {
        /// <summary>
        /// How many spark points the access points keep; set from the settings by the network
        /// controller.
        /// </summary>
        public static int MaxSparkPoints { get; set; }

        /// <summary>
        /// The newest reading's time; access points age against it.
        /// </summary>
        public static DateTime LatestNetworkDataTimestamp { get; set; }

        public event Action<DeviceCountAlteredEventArgs> DeviceAddedEvent;
        public event Action<DeviceCountAlteredEventArgs> DeviceRemovedEvent;

        private readonly WlanClient _wlanClient;
        private readonly Dictionary<WlanInterface, WirelessNetworkDevice> _devices = new Dictionary<WlanInterface, WirelessNetworkDevice>();
        private readonly object _lock = new object();

        public NetworkManager(WlanClient wlanClient)
        {
            _wlanClient = wlanClient;
        }

        /// <summary>
        /// Starts listening for adapters arriving and leaving.
        /// </summary>
        public void Init()
        {
            _wlanClient.InterfaceArrivedEvent.ItsEvent += InterfaceArrived;
            _wlanClient.InterfaceRemovedEvent.ItsEvent += InterfaceRemoved;
        }

        public IEnumerable<WirelessNetworkDevice> GetWirelessDevices()
        {
            lock (_lock)
            {
                WlanInterface[] interfaces = _wlanClient.Interfaces;
                foreach (WlanInterface gone in _devices.Keys.Where(i => !interfaces.Contains(i)).ToList())
                    _devices.Remove(gone);

                return interfaces.Select(i =>
                {
                    WirelessNetworkDevice device;
                    if (!_devices.TryGetValue(i, out device))
                    {
                        device = new WirelessNetworkDevice(i);
                        _devices.Add(i, device);
                    }
                    return device;
                }).ToList();
            }
        }

        private void InterfaceArrived(object sender, InterfaceNotificationEventsArgs e)
        {
            List<WirelessNetworkDevice> devices = GetWirelessDevices().ToList();
            WirelessNetworkDevice added = devices.FirstOrDefault(d => d.WlanInterface == sender);

            var handler = DeviceAddedEvent;
            if (handler != null)
                handler(new DeviceCountAlteredEventArgs(added, devices));
        }

        private void InterfaceRemoved(object sender, InterfaceNotificationEventsArgs e)
        {
            WirelessNetworkDevice removed;
            lock (_lock)
                _devices.TryGetValue((WlanInterface)sender, out removed);
            List<WirelessNetworkDevice> devices = GetWirelessDevices().ToList();

            var handler = DeviceRemovedEvent;
            if (handler != null)
                handler(new DeviceCountAlteredEventArgs(removed, devices));
        }
    }

    /// <summary>
    /// Makes the network manager over the WLAN client.
    /// </summary>
    public class NetworkManagerFactory
    {
        public NetworkManager GetNetworkManager()
        {
            return new NetworkManager(new WlanClient());
        }
    }
}
