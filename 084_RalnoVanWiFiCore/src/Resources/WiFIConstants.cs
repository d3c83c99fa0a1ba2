/*
 * Shared constants: an RSSI floor of -100, and a minimum data count of 1 for retry calculations.
 */
namespace RalnoVan.WiFi.Core.Resources
{
    public static class WiFIConstants
    {
        public const int RSSI_FLOOR = -100;
        public const int MIN_DATA_COUNT_FOR_RETRY_CALC = 1;
    }
}
