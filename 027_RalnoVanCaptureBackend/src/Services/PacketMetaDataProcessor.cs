using System.ComponentModel.Composition;
using System.Text;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using Channel = RalnoVan.WiFi.Core.Models.Channel;

namespace RalnoVan.Capture.Backend.Services
{
    /// <summary>
    /// Turns captured 802.11 frames into the Wi-Fi collections: a beacon or probe response adds
    /// its BSSID (with the SSID it carries, on the channel it was captured on) or counts one more
    /// frame for a known one.
    /// </summary>
    [Export]
    public class PacketMetaDataProcessor
    {
        private const byte ProbeResponseFrameControl = 0x50;
        private const byte BeaconFrameControl = 0x80;
        // 24-byte MAC header, then timestamp (8), interval (2) and capabilities (2).
        private const int InformationElementsOffset = 36;

        private readonly IEventAggregator _eventAggregator;
        private readonly IWiFiCollections _wiFiCollections;

        [ImportingConstructor]
        public PacketMetaDataProcessor(IEventAggregator eventAggregator, IWiFiCollections wiFiCollections)
        {
            _eventAggregator = eventAggregator;
            _wiFiCollections = wiFiCollections;
        }

        public void ProcessPacket(PacketMetaData packet)
        {
            byte[] frame = packet?.Payload;
            if (frame == null || frame.Length < InformationElementsOffset)
            {
                return;
            }
            if (frame[0] != BeaconFrameControl && frame[0] != ProbeResponseFrameControl)
            {
                return;
            }

            byte[] address = new byte[6];
            System.Array.Copy(frame, 16, address, 0, 6);
            IMacAddress macAddress = new MacAddress(address);

            IBssidDetails bssid = _wiFiCollections.GetBssid(macAddress);
            bool isNew = bssid == null;
            if (isNew)
            {
                bssid = new BssidDetails(macAddress, null) { ItsSsid = ReadSsid(frame) };
                Channel channel = Channel.GetChannel(packet.ChannelNumber, packet.Band);
                if (channel != null)
                {
                    bssid.ItsChannelInfo = new ChannelInfo(channel);
                }
                _wiFiCollections.AddBssid(bssid);
            }
            bssid.AddPacket(packet.Timestamp, packet.Rssi);
            if (isNew)
            {
                _eventAggregator.GetEvent<BssidAddedEvent>().Publish(bssid);
            }
        }

        /// <summary>
        /// The SSID element (id 0) of the frame's information elements; null when there is none.
        /// </summary>
        private static string ReadSsid(byte[] frame)
        {
            int offset = InformationElementsOffset;
            while (offset + 2 <= frame.Length)
            {
                int id = frame[offset];
                int length = frame[offset + 1];
                if (offset + 2 + length > frame.Length)
                {
                    return null;
                }
                if (id == 0)
                {
                    return Encoding.UTF8.GetString(frame, offset + 2, length);
                }
                offset += 2 + length;
            }
            return null;
        }
    }
}
