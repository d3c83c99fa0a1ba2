using System.Threading.Tasks;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFiAnalytics.Interfaces
{
    /// <summary>
    /// Saves captured frames, or a summary of the networks heard, as a pcap file.
    /// </summary>
    public interface IPcapWriterService
    {
        string ItsPacketCaptureFolder { get; set; }

        Task WriteSummaryPcapFileAsync(string fileName);
        bool WritePacketCaptureFile(PacketMetaData[] packets, string fileName);
        bool StartPacketCaptureFile(string fileName);
        bool AppendPacketCaptureFile(PacketMetaData[] packets);
        bool ClosePacketCaptureFile();
        string CreateCaptureFilename(string description);
    }
}
