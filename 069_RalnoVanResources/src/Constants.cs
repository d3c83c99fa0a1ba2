/*
 * Defines shared string keys: one preset key each for dual-band, 2 GHz and 5 GHz devices, and a
 * session-name key.
 */
namespace RalnoVan.Resources
{
    public static partial class Constants
    {
        public static string DUAL_BAND_DEVICE_KEY = "_preset_DualBand";
        public static string TWO_GHZ_BAND_DEVICE_KEY = "_preset_2Ghz";
        public static string FIVE_GHZ_BAND_DEVICE_KEY = "_preset_5Ghz";
        public static string LAST_SAVED_SESSION_NAME = "lastSavedSessionName";
    }
}
