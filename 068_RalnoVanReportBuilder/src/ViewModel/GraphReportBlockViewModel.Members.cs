using System.Drawing;

namespace RalnoVan.ReportBuilder.ViewModel
{
    public sealed partial class GraphReportBlockViewModel
    {
        /// <summary>
        /// The graph's size in the report.
        /// </summary>
        public Size Size { get => ItsReportImageSize; set => ItsReportImageSize = value; }
    }
}
