namespace RalnoVan.Model
{
    public static partial class ApplicationUtilities
    {
        /// <summary>The settings' temporary folder, where FileManager keeps its default database.</summary>
        public static string DefaultTempDirectory
        {
            get { return RalnoVan.Settings.Settings.DefaultTempDirectory; }
        }

        /// <summary>The settings' application data folder, where the older classifier database was kept.</summary>
        public static string DefaultAppDataDirectory
        {
            get { return RalnoVan.Settings.Settings.DefaultAppDataDirectory; }
        }
    }
}
