namespace RalnoVan.Model
{
    /// <summary>
    /// The application facts the older spectrum views read: its name, from the resources' settings (as
    /// ChanalyzerAppInfo.GetTitle reads it).
    /// </summary>
    public static partial class ApplicationUtilities
    {
        public static string ApplicationName
        {
            get { return RalnoVan.Resources.Properties.Settings.Default.ApplicationName; }
        }
    }
}
