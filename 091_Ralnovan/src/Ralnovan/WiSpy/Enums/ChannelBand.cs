/*
 * Numeric band identifiers that DetermineChannelBand returns and GetChannelsByBand accepts.
 */
namespace RalnoVan.WiSpy.Enums
{
    public class ChannelBand
    {
        public const uint NINE_HUNDRED_MHZ = 0;
        public const uint TWO_GHZ = 2;
        public const uint FIVE_GHZ = 5;
        public const uint SIX_GHZ = 6;
    }
}
