namespace RalnoVan.View
{
    /// <summary>
    /// Type of ReportElements
    /// </summary>
    public enum ReportType
    {
        /// <summary>
        /// Only Table is built from GetReportHtmlTable; the other kinds rely on GetReportImage or
        /// text.
        /// </summary>
        Table, // Html tables with row/column spans
        Chart, // 2-axis charts
        News, // Headline, text scroll
        Showcase, // Text / Picture Combination
        Text, // Only text
        TREND = Chart, // the signature manager's older name: a chart over time
        DENSITY = Chart, AMPLITUDE = Chart, // the older density and Wi-Fi graph controllers' names: their views' charts
        PDF = Chart, // the oldest spectrum views' name: the graph's image, as their GetReportImage draws it
        FREQUENCYAMPLITUDE = Chart, // the oldest networks table's name
        Channel = Table, // the oldest channel grid's name: its table
        InformationLook = News, PreviewLook = Showcase // the oldest view collection's news and showcase pages
    }
}
