namespace RalnoVan.Chrome
{
    /// <summary>
    /// Names the updater's windows and resources are known by.
    /// </summary>
    public static class Constants
    {
        /// <summary>Name of the updater's preferences window.</summary>
        public const string PreferencesWindowName = "PreferencesWindow";

        /// <summary>Resource key under which the logo dictionary is added to a window.</summary>
        public const string RalnoVanLogoDictionaryName = "RalnoVanLogoDictionary";

        /// <summary>Usage-log category of the licence events (hidden; an opaque key of its own).</summary>
        public static string UniLyticsUsageCategory => nameof(UniLyticsUsageCategory);
    }
}
