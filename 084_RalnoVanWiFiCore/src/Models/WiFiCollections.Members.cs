using System.Collections.Concurrent;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFi.Core.Models
{
    public partial class WiFiCollections
    {
        // The names IWiFiCollections gives the same collections for its other callers.
        public ConcurrentDictionary<Channel, IChannelDetails> Channels => ItsChannelCollection;

        public ConcurrentDictionary<ulong, IBssidDetails> AllBssids => ItsBssidCollection;

        public ConcurrentDictionary<ulong, IClientDetails> AllClients => ItsClientCollection;
    }
}
