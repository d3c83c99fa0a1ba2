using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// The Wi-Fi connection of this machine: the BSSID it is connected to and its SSID; a null
    /// address means not connected.
    /// </summary>
    public class ConnectionAttributes
    {
        public IMacAddress ItsMacAddress { get; }

        public string ItsSsid { get; }

        public ConnectionAttributes(IMacAddress macAddress, string ssid)
        {
            ItsMacAddress = macAddress;
            ItsSsid = ssid;
        }

        public IMacAddress GetMacAddressConnected()
        {
            return ItsMacAddress;
        }
    }
}
