namespace RalnoVan.ReportBuilder
{
    /// <summary>
    /// Writes a report out as its callers (the side bar's preview and export) ask for it.
    /// </summary>
    public static class ReportGenerator
    {
        /// <summary>
        /// Writes the report as an HTML page, with its images, under the arguments' folder; returns
        /// the page's file name, or null when it could not be written.
        /// </summary>
        public static string GenerateHtml(ReportOutputArgs args)
        {
            return HtmlGenerator.Generate(args);
        }
    }
}
