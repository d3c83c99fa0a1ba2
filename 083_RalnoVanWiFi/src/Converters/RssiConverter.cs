/*
 * Clamps link quality to at most 100, then maps it linearly from -100 to -50.
 */
namespace RalnoVan.WiFi.Converters;

public class RssiConverter
{
    public static int ComputeRssi(uint linkQuality)
    {
        linkQuality = linkQuality > 100 ? 100 : linkQuality;
        return (int)((0.5 * (double)(linkQuality)) - 100);
    }
}
