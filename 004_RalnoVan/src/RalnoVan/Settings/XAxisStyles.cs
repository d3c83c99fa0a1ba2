/*
 * Four x-axis choices, the type of Settings.XAxisStyle, with None as zero.
 */
namespace RalnoVan.Settings
{
    public enum XAxisStyles
    {
        None = 0,
        Frequency = 1,
        Wifi = 2,
        Zigbee = 3,
    }
}
