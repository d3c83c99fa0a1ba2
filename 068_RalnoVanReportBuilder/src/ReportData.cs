/*
 * Plain settable container for one report block's content: names, title, block type, table cells
 * as a jagged string array, a timestamp string and descriptions.
 */
using RalnoVan.ReportBuilder.Enum;

namespace RalnoVan.ReportBuilder
{
    public class ReportData
    {
        public string ItsDefaultDescription { get; set; }
        public string ItsBaseName { get; set; }
        public string ItsTitle { get; set; }
        public ReportBlockTypeEnum ItsReportBlockType { get; set; }
        public string[][] ItsTableContents { get; set; }
        public string ItsTimestamp { get; set; }
        public string ItsUserDescription { get; set; }
    }
}
