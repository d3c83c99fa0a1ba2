using System;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// An event of one or more clients (an association, a roam, a handshake...), with the packet
    /// heard closest to it, which the packet flow view centres its packets on.
    /// </summary>
    public class ClientWiFiEventMetaData : BaseWiFiEventMetaData
    {
        public ClientWiFiEventMetaData(WiFiEvents wifiEvent, DateTime timestamp, List<IClientDetails> clients)
            : base(wifiEvent, timestamp, clients, true)
        {
        }

        public ulong UniqueId => ItsEventId;

        public WiFiEvents EventSource => ItsWiFiEvent;

        public WiFiEvents EventType => ItsWiFiEvent;

        public WiFiEvents ConnectedModel => ItsWiFiEvent;

        public List<IClientDetails> ClientDetails => ItsClientList;

        public DateTime Timestamp => ItsDateTime;

        public PacketMetaData ClosestPacket { get; set; }
    }
}
