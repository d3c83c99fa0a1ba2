using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFi.Core.Services
{
    /// <summary>
    /// Keeps the Wi-Fi events announced in the capture (WiFiEventAddedEvent) and the packets captured live
    /// (LivePacketCaptureEvent) until all data is cleared, for the event graph, the client events list and the
    /// packet flow view.
    /// </summary>
    [Export(typeof(IPacketListService))]
    public class PacketListService : IPacketListService
    {
        private readonly List<BaseWiFiEventMetaData> _events = new List<BaseWiFiEventMetaData>();
        private readonly List<PacketMetaData> _packets = new List<PacketMetaData>();
        private readonly object _listsLock = new object();

        [ImportingConstructor]
        public PacketListService(IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<WiFiEventAddedEvent>().Subscribe(AddEvent);
            eventAggregator.GetEvent<LivePacketCaptureEvent>().Subscribe(AddPacket);
            eventAggregator.GetEvent<ClearAllDataRequestEvent>().Subscribe(ClearLists);
        }

        public List<BaseWiFiEventMetaData> ItsPackets
        {
            get
            {
                lock (_listsLock)
                {
                    return new List<BaseWiFiEventMetaData>(_events);
                }
            }
        }

        /// <summary>
        /// The events about the network (an event names its networks, a client event its client's).
        /// </summary>
        public List<BaseWiFiEventMetaData> GetPacketsForEssid(IEssidDetails essid)
        {
            lock (_listsLock)
            {
                return _events.Where(wifiEvent => wifiEvent.ItsEssidList.Contains(essid)).ToList();
            }
        }

        public List<BaseWiFiEventMetaData> GetNetworkConnectedEvents(IClientDetails client)
        {
            lock (_listsLock)
            {
                return _events.Where(wifiEvent => wifiEvent.ItsClientList.Contains(client)).ToList();
            }
        }

        public List<PacketMetaData> GetPacketListAroundGivenEventTimestamp(ClientWiFiEventMetaData wifiEvent, int seconds)
        {
            TimeSpan range = TimeSpan.FromSeconds(seconds);
            lock (_listsLock)
            {
                return _packets.Where(packet => (packet.Timestamp - wifiEvent.Timestamp).Duration() <= range).ToList();
            }
        }

        private void AddEvent(BaseWiFiEventMetaData wifiEvent)
        {
            lock (_listsLock)
            {
                _events.Add(wifiEvent);
            }
        }

        private void AddPacket(PacketMetaData packet)
        {
            lock (_listsLock)
            {
                _packets.Add(packet);
            }
        }

        private void ClearLists(EventArgs args)
        {
            lock (_listsLock)
            {
                _events.Clear();
                _packets.Clear();
            }
        }
    }
}
