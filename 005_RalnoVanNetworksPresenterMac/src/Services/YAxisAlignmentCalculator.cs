/*
 * Chooses the network graph's Y-axis placement from the channel band: left for ALL and
 * TWO_DOT_FOUR, and centered for every other band.
 */
using RalnoVan.Inssider.Enums;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.NetworksPresenter.Mac.Services
{
    public static class YAxisAlignmentCalculator
    {
        public static NetworkGraphYAxisAlignmentEnum CalculateYAxisAlignment(ChannelBand channelBand)
        {
            switch (channelBand)
            {
                case ChannelBand.ALL:
                case ChannelBand.TWO_DOT_FOUR:
                    return NetworkGraphYAxisAlignmentEnum.AxisLeft;
                default:
                    return NetworkGraphYAxisAlignmentEnum.AxisCenter;
            }
        }
    }
}
