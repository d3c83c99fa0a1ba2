namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// What the channel views read of a channel's time segments.
    /// </summary>
    public static class ChannelDetailsCommon
    {
        /// <summary>The share of the segment the air was used, null when it was not measured.</summary>
        public static double? NullableAirtimeUsedPercentage(ChannelTimeSegment segment) => segment?.ItsAirtimePercentage;
    }
}
