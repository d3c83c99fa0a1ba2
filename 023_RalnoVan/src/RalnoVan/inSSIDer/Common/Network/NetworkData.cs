using System;

namespace RalnoVan.inSSIDer.Common.Network
{
    public enum NetworkType
    {
        Unknown,
        Infrastructure,
        Adhoc
    }

    /// <summary>
    /// The cipher a network's WPA or RSN (WPA2) security uses; None when it has no such security.
    /// </summary>
    public enum NetworkSecurity
    {
        None,
        WEP,
        TKIP,
        CCMP
    }

    /// <summary>
    /// One reading of one access point (BSSID) from one scan.
    /// </summary>
    public class NetworkData
    {
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// The BSSID, as AA:BB:CC:DD:EE:FF.
        /// </summary>
        public string HwAddress { get; set; }

        public string Ssid { get; set; }

        public uint Channel { get; set; }

        public double Frequency { get; set; }

        /// <summary>
        /// The highest rate the access point offers, in Mbps.
        /// </summary>
        public double MaxRate { get; set; }

        /// <summary>
        /// Signal in dBm.
        /// </summary>
        public int Rssi { get; set; }

        /// <summary>
        /// Link quality, 0 to 100.
        /// </summary>
        public uint SignalQuality { get; set; }

        public NetworkType NetworkType { get; set; }

        public NetworkSecurity RsnNetworkSecurity { get; set; }

        public NetworkSecurity WpaNetworkSecurity { get; set; }
    }
}
