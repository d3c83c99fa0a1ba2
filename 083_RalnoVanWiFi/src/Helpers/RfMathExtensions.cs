/*
 * Converts between dBm and an RSSI scale of half-dB steps offset by 134 dB; -70 dBm gives (-70 +
 * 134) * 2 = 128, and 128 gives back -70.
 */
namespace RalnoVan.WiFi.Helpers
{
    public static class RfMathExtensions
    {
        public const float AMPLITUDE_OFFSET_DBM = 134.0f;

        public static float DbmToRssi(this float dBm)
        {
            float rawRSSI = dBm + AMPLITUDE_OFFSET_DBM;
            float roundedRSSI = rawRSSI * 2.0f;

            return roundedRSSI;
        }

        public static float RssiToDbm(this int rssi)
        {
            return rssi / 2.0f - AMPLITUDE_OFFSET_DBM;
        }
    }
}
