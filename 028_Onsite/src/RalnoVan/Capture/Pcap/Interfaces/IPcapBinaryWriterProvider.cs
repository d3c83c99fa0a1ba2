using RalnoVan.WiFiAnalytics.Interfaces;

namespace RalnoVan.Capture.Pcap.Interfaces
{
    /// <summary>
    /// Opens the file a pcap writer writes to.
    /// </summary>
    public interface IPcapBinaryWriterProvider
    {
        IBinaryWriter GetBinaryWriter(string fileName);
    }
}
