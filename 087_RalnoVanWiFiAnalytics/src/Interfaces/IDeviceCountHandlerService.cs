using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFiAnalytics.Interfaces
{
    /// <summary>
    /// Counts the devices seen in captured packets.
    /// </summary>
    public interface IDeviceCountHandlerService
    {
        void HandleDeviceCountFromPacket(PacketMetaData packet);
    }
}
