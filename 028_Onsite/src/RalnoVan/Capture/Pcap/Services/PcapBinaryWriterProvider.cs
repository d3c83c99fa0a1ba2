/*
 * Exported through MEF, this creates the named file and returns a binary writer over it for
 * capture output.
 */
using System.IO;
using RalnoVan.Capture.Pcap.Interfaces;
using RalnoVan.WiFiAnalytics.Interfaces;
using System.ComponentModel.Composition;

namespace RalnoVan.Capture.Pcap.Services
{
    [Export(typeof(IPcapBinaryWriterProvider))]
    public class PcapBinaryWriterProvider : IPcapBinaryWriterProvider
    {
        public IBinaryWriter GetBinaryWriter(string fileName)
        {
            // FileMode.Create overwrites any existing file, and disposing the returned writer also
            // closes this stream.
            FileStream stream = new FileStream(fileName, FileMode.Create);
            return new FileBinaryWriter(stream);
        }
    }
}
