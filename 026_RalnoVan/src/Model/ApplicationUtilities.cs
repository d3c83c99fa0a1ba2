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

        /// <summary>
        /// A time span as the playback controls label it: whole seconds under a minute, whole
        /// minutes from there on ("11 minutes").
        /// </summary>
        public static string FormattedTimeSpanString(System.TimeSpan span)
        {
            if (span < System.TimeSpan.FromMinutes(1))
                return (int)span.TotalSeconds + " seconds";
            return (int)span.TotalMinutes + " minutes";
        }
    }
}
