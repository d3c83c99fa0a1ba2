namespace RalnoVan.ReportBuilder.ViewModel
{
    /// <summary>
    /// A horizontal rule between the report's blocks: a block without title, text or picture.
    /// </summary>
    public sealed class HorizontalRuleReportBlockViewModel : AbstractReportBlockViewModel
    {
    }
}
