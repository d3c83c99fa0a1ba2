/*
 * Reports whether the active Wi-Fi adapter has a link and how fast it transmits, exported through
 * MEF under both the interface and the concrete type. Each public check gets the active adapter
 * from the injected provider, then looks up the IPv4 adapter-address entry whose description
 * matches it. A transmit speed of UInt64.MaxValue is treated as having no link.
 */
using System;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using System.ComponentModel.Composition;
using RalnoVan.WiFi.Services;
using System.Linq;
using System.Net.NetworkInformation;
using IPIntertop;

namespace RalnoVan.WiFi.Windows.WiFiLinkSpeed
{
    [Export(typeof(IWiFiLinkSpeedProvider))]
    [Export(typeof(WiFiLinkSpeedProvider))]
    public class WiFiLinkSpeedProvider : IWiFiLinkSpeedProvider
    {
        /// <summary>
        /// Set once through MEF constructor injection and used by both public checks to find the
        /// active adapter.
        /// </summary>
        private readonly NetworkAdaptersProvider _adaptersProvider;
        [ImportingConstructor]
        public WiFiLinkSpeedProvider(NetworkAdaptersProvider adaptersProvider)
        {
            _adaptersProvider = adaptersProvider;
        }

        /// <summary>
        /// Detrmines if we can return link speed.
        /// </summary>
        public WiFiConnectionStatus CanReturnLinkSpeed()
        {
            var active = _adaptersProvider.GetActiveWiFiAdapter();

            if (active == null)
            {
                // Are the WiFi Adapters on?
                return WiFiConnectionStatus.AdapterOff;
            }
            var adapter = GetIpAdapter(active.Description);
            if(adapter == null)
            {
                return WiFiConnectionStatus.Connected;
            }

            var speed = adapter.Value.TrasmitLinkSpeed;
            if (speed != UInt64.MaxValue)
            {
                return WiFiConnectionStatus.Connected;
            }
            return WiFiConnectionStatus.NotConnected;
        }

        private static IP_ADAPTER_ADDRESSES? GetIpAdapter(string name)
        {
            var adapters = IPAddressExtension.GetAllNetworkInterfaces(FAMILY.AF_INET);
            // The cast to a nullable struct makes FirstOrDefault return null, not a zeroed entry,
            // when no description matches.
            var net = (from adapter in adapters
                       where adapter.Description == name
                       select (IP_ADAPTER_ADDRESSES?)adapter).FirstOrDefault();
            return net;
        }
        /// <summary>
        /// Returns the current WiFi link speed in Mbps.
        /// </summary>
        public double GetLinkSpeedMbps()
        {
            var active = _adaptersProvider.GetActiveWiFiAdapter();
            if(active == null)
            {
                return 0;
            }

            var adapter = GetIpAdapter(active.Description);
            if(adapter == null)
            {
                return 0;
            }
            var speed = adapter.Value.TrasmitLinkSpeed;
            // The raw speed is divided by one million, so 866700000 gives 866.7; the MaxValue
            // sentinel, like a missing adapter, gives 0.
            return speed == UInt64.MaxValue ? 0 : speed / 1000000d;

        }

        public string GetLinkSpeedString()
        {
            // Uses current-culture number formatting with no space, so 866.7 becomes "866.7Mbps"
            // and no link gives "0Mbps".
            return $"{GetLinkSpeedMbps()}Mbps";
        }

    }
}
