namespace RalnoVan.Model
{
    public static partial class ApplicationUtilities
    {
        /// <summary>The settings' temporary folder, where FileManager keeps its default database.</summary>
        public static string DefaultTempDirectory
        {
            get { return RalnoVan.Settings.Settings.DefaultTempDirectory; }
        }
    }
}
