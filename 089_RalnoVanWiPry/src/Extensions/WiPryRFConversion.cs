using RalnoVan.WiPry.Models;

namespace RalnoVan.WiPry.Extensions
{
    /// <summary>
    /// This class extends the WiPry Spectral sweep to support certain hardware based X-Y conversions.
    /// </summary>
    public static class WiPryRFConversion
    {
        /// <summary>
        /// Converts a slope and offset from hardware to Dbm to RSSI.
        /// </summary>
        /// <param name="dBm">Starting dBm.</param>
        /// <param name="amplitudeOffset">Devide dependant yIntercept from a sweep.</param>
        /// <param name="amplitudeResolution">Device dependant Slope from a sweep.</param>
        /// <returns>The RSSI value from a known DBM break point.</returns>
        public static byte DbmToRssi(this float dBm, float amplitudeOffset, float amplitudeResolution)
        {
            // Inverse of RssiToDbm; the cast truncates toward zero, and out-of-range results do
            // not clamp to 0 or 255.
            return (byte)((dBm - amplitudeOffset) / amplitudeResolution);
        }

        /// <summary>
        /// Converts a slope and offset from hardware to RSSI to Dbm.
        /// </summary>
        /// <param name="rssi">Starting RSSI.</param>
        /// <param name="amplitudeOffset">Devide dependant yIntercept from a sweep.</param>
        /// <param name="amplitudeResolution">Device dependant Slope from a sweep.</param>
        /// <returns>The DBM value from a known RSSI break point.</returns>
        public static float RssiToDbm(this int rssi, float amplitudeOffset, float amplitudeResolution)
        {
            // A straight line, e.g. rssi 100 with resolution 0.5 and offset -120 gives -70 dBm.
            return (rssi * amplitudeResolution) + amplitudeOffset;
        }
    }
}
