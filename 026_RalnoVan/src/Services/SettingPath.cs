namespace RalnoVan.Services
{
    /// <summary>
    /// Names of the updater's settings. Hidden-string holder: each member answers an opaque key of
    /// its own (its name).
    /// </summary>
    public static class SettingPath
    {
        public static string UPDATE_CHECK_FREQUENCY => nameof(UPDATE_CHECK_FREQUENCY);
        public static string CHANALYZER_APP_ICON_URL => nameof(CHANALYZER_APP_ICON_URL);
        public static string CHANALYZER_APP_PRODUCT_NAME => nameof(CHANALYZER_APP_PRODUCT_NAME);
    }
}
