namespace RalnoVan.ReportBuilder.Implementation
{
    /// <summary>
    /// The title a new report starts with: the one last entered on a title page (kept in the settings).
    /// </summary>
    public static class GlobalSttgReportNameHeader
    {
        public static string ReportName
        {
            get { return Properties.Settings.Default.ReportTitle; }
        }
    }
}
