namespace RalnoVan.InssiderPro
{
    /// <summary>
    /// The names under which the program's settings are stored.
    /// </summary>
    public static class SettingsKeys
    {
        /// <summary>
        /// The dark skin flag, under the name the View menu's Dark item writes it (049 ViewMenuLoaderService).
        /// </summary>
        public const string DarkMode = "darkModeFlag";
    }
}
