namespace RalnoVan.WiFi.Core.Enums
{
    /// <summary>
    /// Extensions for ChannelWidth enum to provide user-friendly string representations.
    /// </summary>
    public static class ChannelWidthExtensions
    {
        /// <summary>
        /// Converts ChannelWidth enum to user-friendly string (MHz values).
        /// </summary>
        /// <param name="width">The channel width enum value</param>
        /// <returns>Friendly string: "20", "40", "80", "80+80", "160", "320", or "unknown"</returns>
        public static string ToFriendlyString(this ChannelWidth width)
        {
            // Values without a case below, including any added to the enum later, fall through to
            // "unknown", so this never throws.
            switch (width)
            {
                case ChannelWidth.Twenty: return "20";
                case ChannelWidth.Forty: return "40";
                case ChannelWidth.Eighty: return "80";
                // Two separate 80 MHz segments are shown with a plus sign, unlike the contiguous
                // 160 MHz width, so the two stay distinguishable in the UI.
                case ChannelWidth.EightyPlusEighty: return "80+80";
                case ChannelWidth.OneSixty: return "160";
                case ChannelWidth.ThreeTwenty: return "320";
                default: return "unknown";
            }
        }
    }

    /// <summary>
    /// Extensions for ChannelBand enum to provide user-friendly string representations
    /// </summary>
    public static class ChannelBandExtensions
    {
        /// <summary>
        /// Converts ChannelBand enum to user-friendly string (GHz values).
        /// </summary>
        /// <param name="band">The channel band enum value</param>
        /// <returns>Friendly string: "2.4 GHz", "5 GHz", "2.4 & 5 GHz", or "unknown"</returns>
        public static string ToFriendlyString(this ChannelBand band)
        {
            // Any unlisted band value maps to "unknown" rather than an empty string.
            switch (band)
            {
                case ChannelBand.TwoPoint4Ghz: return "2.4 GHz";
                case ChannelBand.FiveGhz: return "5 GHz";
                // A combined band gets its own label instead of picking one of the two.
                case ChannelBand.TwoPoint4GhzAndFiveGhz: return "2.4 & 5 GHz";
                default: return "unknown";
            }
        }
    }
}
