namespace RalnoVan.Inssider.Models
{
    /// <summary>
    /// Keys of the saved settings the Inssider services read and write through IAppSettingsAccessor;
    /// each is the name of the program's Settings property.
    /// </summary>
    public static class AppSettings
    {
        public const string LayerOnePrimarySignalThreshold = "primarySignalThreshold";
        public const string LayerOneSecondarySignalThreshold = "secondarySignalThreshold";
        public const string LayerTwoChannelAirtimeThreshold = "channelAirtimeThreshold";
        public const string LayerTwoNonEssidAirtimeThreshold = "nonEssidAirtimeThreshold";
        public const string ThresholdRetry = "retryThreshold";

        /// <summary>
        /// The selected timeframe in seconds, under the name the timeframe menu follows (049
        /// TimeframeMenu, 083 PassThroughWiFiDataDirector.APPLICATION_TIMESPAN_SECONDS).
        /// </summary>
        public const string TimeframeSelectedTimeframe = "applicationTimeSpanSeconds";
    }
}
