namespace RalnoVan.WiFiAnalytics.Interfaces
{
    /// <summary>
    /// A writer of pcap-like capture files, handed out by the pcap writer's provider.
    /// </summary>
    public interface IBinaryWriter
    {
    }
}
