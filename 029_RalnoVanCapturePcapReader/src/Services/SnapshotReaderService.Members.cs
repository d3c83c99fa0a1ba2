using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.Capture.PcapReader.Services
{
    public partial class SnapshotReaderService
    {
        /// <summary>
        /// The name the pcap scanner calls OpenSnapshotFile by.
        /// </summary>
        public void ReadFile(string filename)
        {
            OpenSnapshotFile(filename);
        }

        /// <summary>
        /// Numbers of the channels the collections hold after a read.
        /// </summary>
        public IEnumerable<uint> Channels
        {
            get { return WiFiCollections.Channels.Keys.Select(channel => channel.ChannelNumber).Distinct().ToList(); }
        }
    }
}
