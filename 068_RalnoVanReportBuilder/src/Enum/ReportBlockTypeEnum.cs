namespace RalnoVan.ReportBuilder.Enum
{
    /// <summary>
    /// Explicit values keep each block type's integer fixed even if members are reordered.
    /// </summary>
    public enum ReportBlockTypeEnum : int
    {
        TitlePageBlock = 0,
        Graph = 1,
        Table = 2,
        Text = 3,
        Image = 4,
        PageBreak = 5,
        Density = 6,

        // The kinds of view a reportable is, as the side bar sorts its add-to-report menu: a table view gives a
        // table block, an image view (any other) a picture of the view.
        TableView = 7,
        ImageView = 8,

        // The block type a report-capable table controller (026 TableController) gives its report data.
        SummaryDescription = 9
    }
}
