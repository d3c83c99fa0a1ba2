/*
 * Holds a configuration key name and a pair of RSSI bounds.
 */
namespace RalnoVan.WiSpy.Enums
{
    public class Initialization
    {
        public const string APPLICATION_TIMESPAN_SECONDS = "applicationTimeSpanSeconds";

        public const int MAX_RSSI = 208;
        public const int MIN_RSSI = 68;
    }
}
