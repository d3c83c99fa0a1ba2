namespace RalnoVan.ReportBuilder.Properties
{
    /// <summary>
    /// Folder names inside a saved report.
    /// </summary>
    internal static class ResourceSessionData
    {
        internal static string ImagesFolder
        {
            get { return "Images"; }
        }
    }
}
