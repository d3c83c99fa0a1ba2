namespace RalnoVan.Inssider.Enums
{
    /// <summary>
    /// Which utilization graph the networks band shows: access point density or channel
    /// utilization (from Wi-Fi), or spectrum density or analysis (from a spectrum analyzer).
    /// </summary>
    public enum NetworkUtilizationGraphType
    {
        ApDensity,
        ChannelUtilization,
        SpectrumDensity,
        SpectrumAnalysis
    }
}
