namespace RalnoVan.Inssider.Resources
{
    /// <summary>
    /// Containing all threshold data resources. Constant value 
    /// will be used to set preffered and core system values for thresholds. 
    /// </summary>
    public static class ThresholdDataConstants
    {
        /// <summary>
        /// Signal values are in dBm, so less negative is stronger: -67 is stronger than -70.
        /// </summary>
        public const int DEFAULT_PRIMARY_SIGNAL_THRESHOLD = -67;
        public const int DEFAULT_SECONDARY_SIGNAL_THRESHOLD = -70;
        public const int DEFAULT_CHANNEL_AIRTIME_THRESHOLD = 20;
        public const int DEFAULT_NON_ESSID_AIRTIME_THRESHOLD = 20;
        public const int DEFAULT_RETRY_THRESHOLD = 30;

        /// <summary>
        /// Signal thresholds stay between -80 and -45; both defaults fall inside this range.
        /// </summary>
        public const int SIGNAL_MAX_VALUE = -45;
        public const int SIGNAL_MIN_VALUE = -80;

        /// <summary>
        /// Airtime and retry thresholds are percentages from 0 to 100; defaults are 20 and 30.
        /// </summary>
        public const int PERCENTAGE_MAX_VALUE = 100;
        public const int PERCENTAGE_MIN_VALUE = 0;
    }
}
