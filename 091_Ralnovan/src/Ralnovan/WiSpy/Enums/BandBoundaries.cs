/*
 * Frequency limits in megahertz for three bands; DetermineChannelBand in ChannelFactory checks a
 * start and end frequency against the two- and five-gigahertz pairs.
 */
namespace RalnoVan.WiSpy.Enums
{
    public class BandBoundaries
    {
        public const float TWO_GHZ_MIN_FREQ_MHZ = 2400.0f;
        public const float TWO_GHZ_MAX_FREQ_MHZ = 2495.0f;

        public const float FIVE_GHZ_MIN_FREQ_MHZ = 5160.0f;
        public const float FIVE_GHZ_MAX_FREQ_MHZ = 5839.0f;


        public const float SIX_GHZ_MIN_FREQ_MHZ = 5945.0f;
        public const float SIX_GHZ_MAX_FREQ_MHZ = 7125.0f;

    }
}
