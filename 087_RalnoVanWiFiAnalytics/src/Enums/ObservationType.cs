namespace RalnoVan.WiFiAnalytics.Enums
{
    /// <summary>
    /// The kind of a finding about a network; observations of one band sort by this order.
    /// </summary>
    public enum ObservationType
    {
        ConfigurationMismatch,
        InconsistentBssidConfiguration,
        SecurityMismatch,
        No24GhzClients,
        NotEnoughBandCoverage,
        TooMuchBandCoverage,
        Wide24GhzChannel,
        NonStandard24GhzChannel,
        NonStandardChannel,
        Overlapping24GhzChannel,
        OverlappingChannel,
        OnQuietest24GhzChannel,
        RecommendQuiet24GhzChannel,
        OnLeastCrowdedChannel,
        RecommendLeastCrowdedChannel,
        BestChannelByNetworkCount,
        BestChannelByUtilization,
        ChannelChangeByNetworkCount,
        ChannelChangeByUtilization,
        HpPrinterNetwork,
        PrinterNetwork,
        OpenNetwork,
        Wep,
        Wpa,
        WepSecurity,
        WpaSecurity,
        StrongSecurity,
        ApSteeringRecommended,
        TopTalker,
        CrowdedBssid,
        BusyBssid,
        BusyNeighborsOnChannel,
        HighBssidAirtime,
        HighClientAirtime,
        HighNonNetworkAirtime,
        HighRetryRate,
        HighClientRetryRate
    }
}
