/*
 * Holds a Wi-Fi channel number and its band edges in hertz, computed from a center frequency and
 * width given in megahertz.
 */
namespace RalnoVan.WiSpy.Models
{
    public class WiFiChannel
    {
        // Public Fields
        public uint ItsChannelNumber { get; private set; }

        public float ItsChannelStartHz { get; private set; }
        public float ItsChannelStopHz { get; private set; }

        public WiFiChannel(uint channel, float centerMhz, float widthMhz)
        {
            ItsChannelNumber = channel;
            // For center 2412 and width 22, start is (2412 − 11) × 1,000,000 = 2,401,000,000 Hz
            // and stop is 2,423,000,000 Hz.
            ItsChannelStartHz = (centerMhz - widthMhz / 2f) * 1000000f;
            ItsChannelStopHz = (centerMhz + widthMhz / 2f) * 1000000f;
        }
    }
}
