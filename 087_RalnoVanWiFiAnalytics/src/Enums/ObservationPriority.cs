namespace RalnoVan.WiFiAnalytics.Enums
{
    /// <summary>
    /// How urgent an observation is; an ascending sort lists the most urgent first.
    /// </summary>
    public enum ObservationPriority
    {
        Critical,
        VeryHigh,
        High,
        Warning,
        Medium,
        Low,
        Info,
        Kudos
    }
}
