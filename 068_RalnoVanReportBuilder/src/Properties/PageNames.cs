namespace RalnoVan.ReportBuilder.Properties
{
    /// <summary>
    /// Names of the report's fixed pages.
    /// </summary>
    internal static class PageNames
    {
        internal static string TitlePage
        {
            get { return "Title Page"; }
        }
    }
}
