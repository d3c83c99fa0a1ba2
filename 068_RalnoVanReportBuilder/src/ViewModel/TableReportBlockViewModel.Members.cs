namespace RalnoVan.ReportBuilder.ViewModel
{
    public partial class TableReportBlockViewModel
    {
        /// <summary>
        /// The table's rows in display order; row 0 holds the column captions.
        /// </summary>
        public string[][] GenerateOrderedCaptions()
        {
            return ItsTableContents;
        }
    }
}
