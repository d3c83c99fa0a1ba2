/*
 * Reports whether a link speed can be read, and returns that speed in Mbps or null.
 */
using System.Net.NetworkInformation;

namespace RalnoVan.WiFi.Core.Interfaces
{
    public interface IWiFiLinkSpeedProvider
    {
        Enums.WiFiConnectionStatus CanReturnLinkSpeed();
        double? GetLinkSpeedMbps();
    }
}
