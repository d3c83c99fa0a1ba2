namespace RalnoVanResources
{
    /// <summary>
    /// Texts of the report pages.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The label of a report page; {0} is the page's number.
        /// </summary>
        internal static string ReportFormatPageN
        {
            get { return "Page {0}"; }
        }
    }
}
