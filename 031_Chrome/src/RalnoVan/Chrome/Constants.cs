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

        /// <summary>
        /// Name the active sweep device's data store is bound by in the program's kernel: the sweep
        /// store's binding name (the program setting SweepDeviceDataStoreType's default).
        /// </summary>
        public const string ActiveSweepDevice = "Sweep";

        /// <summary>Settings names of the main form's last window state and of the files to open (hidden; opaque keys).</summary>
        public static string LAST_FORM_STATE => nameof(LAST_FORM_STATE);

        public static string FILES_TO_OPEN => nameof(FILES_TO_OPEN);
    }
}
