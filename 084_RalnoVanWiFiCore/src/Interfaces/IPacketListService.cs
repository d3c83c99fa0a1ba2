using System.Collections.Generic;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFi.Core.Interfaces
{
    /// <summary>
    /// The events heard in the capture and the packets around them, which the event graph, the
    /// client events list and the packet flow view show.
    /// </summary>
    public interface IPacketListService
    {
        List<BaseWiFiEventMetaData> ItsPackets { get; }

        List<BaseWiFiEventMetaData> GetPacketsForEssid(IEssidDetails essid);

        List<BaseWiFiEventMetaData> GetNetworkConnectedEvents(IClientDetails client);

        /// <summary>
        /// The packets heard within the given number of seconds of the event.
        /// </summary>
        List<PacketMetaData> GetPacketListAroundGivenEventTimestamp(ClientWiFiEventMetaData wifiEvent, int seconds);
    }
}
