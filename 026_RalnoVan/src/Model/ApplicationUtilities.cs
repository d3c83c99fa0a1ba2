namespace RalnoVan.Model
{
    /// <summary>
    /// The application facts the older spectrum views read: its name, from the resources' settings (as
    /// ChanalyzerAppInfo.GetTitle reads it).
    /// </summary>
    public static class ApplicationUtilities
    {
        public static string ApplicationName
        {
            get { return RalnoVan.Resources.Properties.Settings.Default.ApplicationName; }
        }

        /// <summary>The settings' temporary folder, where FileManager keeps its default database.</summary>
        public static string DefaultTempDirectory
        {
            get { return RalnoVan.Settings.Settings.DefaultTempDirectory; }
        }
    }
}
