using System.Globalization;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.NetworksPresenter.Windows.Helpers.Converters;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// One bar of the frame statistics charts (client and radio details): the packets and airtime
    /// (ms) of one frame type, and for the radio chart the client it belongs to. The frame type
    /// code carries the frame control byte in its low byte; the radio chart adds two codes of its
    /// own for the other BSSIDs on the radio and the rest of the channel.
    /// </summary>
    public class FrameTypeStatsViewModel : NotificationObject
    {
        private const uint OtherBssidsFrameType = 65292;
        private const uint ChannelFrameType = 65293;

        public FrameTypeStatsViewModel(uint frameType)
        {
            ItsFrameType = frameType;
            ItsFrameTypeString = ToFrameTypeString(frameType);
            ItsFrameSubtypeString = (string)new FrameSubtypeToStringConverter().Convert(new object[] { frameType, null }, typeof(string), null, CultureInfo.CurrentCulture);
        }

        public uint ItsFrameType { get; private set; }

        /// <summary>The frame's type: management, control or data.</summary>
        public string ItsFrameTypeString { get; set; }

        /// <summary>The frame's subtype, as the packet lists name it.</summary>
        public string ItsFrameSubtypeString { get; set; }

        public double ItsPacketCount { get; set; }

        public double ItsAirTime { get; set; }

        public string ItsClientName { get; set; }

        public IClientDetails ItsClientDetails { get; set; }

        public int ItsAPCount { get; set; }

        private static string ToFrameTypeString(uint frameType)
        {
            switch (frameType)
            {
                case OtherBssidsFrameType:
                    return "Other BSSIDs";
                case ChannelFrameType:
                    return "Other Traffic";
            }

            // Bits 2 and 3 of the frame control byte give the type.
            switch ((frameType >> 2) & 3)
            {
                case 0:
                    return "Management";
                case 1:
                    return "Control";
                case 2:
                    return "Data";
                default:
                    return "Extension";
            }
        }
    }
}
