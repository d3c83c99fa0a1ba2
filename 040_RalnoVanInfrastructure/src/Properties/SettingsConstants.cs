namespace RalnoVan.Infrastructure.Properties
{
    /// <summary>
    /// Keys of application settings that more than one part reads or publishes.
    /// </summary>
    public static class SettingsConstants
    {
        /// <summary>
        /// Seconds over which the density view averages sweeps.
        /// </summary>
        public const string AVERAGE_OVER_TIME_KEY = "AverageOverTime";
    }
}
