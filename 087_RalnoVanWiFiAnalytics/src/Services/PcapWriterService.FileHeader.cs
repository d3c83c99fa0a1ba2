using System.IO;

namespace RalnoVan.WiFiAnalytics.Services
{
    public partial class PcapWriterService
    {
        /// <summary>
        /// Writes the pcap global header: little-endian magic, version 2.4, UTC, 65535-byte
        /// snapshot length and link type 127, since every record starts with a radiotap header.
        /// </summary>
        private void WriteFileHeader(BinaryWriter writer)
        {
            writer.Write(0xA1B2C3D4u);
            writer.Write((ushort) 2);
            writer.Write((ushort) 4);
            writer.Write(0);
            writer.Write(0u);
            writer.Write(65535u);
            writer.Write(127u);
        }
    }
}
