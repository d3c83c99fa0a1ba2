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
    }
}
