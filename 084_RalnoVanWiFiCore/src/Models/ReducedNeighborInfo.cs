using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// A neighbour BSSID a BSSID reports in its reduced neighbour report, as the network details
    /// list reads it: by the neighbour's address.
    /// </summary>
    public class ReducedNeighborInfo
    {
        public ReducedNeighborInfo(ulong bssidValue)
        {
            ItsUint64BssidValue = bssidValue;
        }

        public ulong ItsUint64BssidValue { get; }

        /// <summary>
        /// The neighbour's operating class and channel number, from which the network channel discovery (027)
        /// reads its channel.
        /// </summary>
        public OperatingClass OperatingClass { get; set; }

        public uint ChannelNumber { get; set; }
    }
}
