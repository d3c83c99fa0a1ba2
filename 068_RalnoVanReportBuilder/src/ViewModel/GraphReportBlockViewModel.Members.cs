using System.Drawing;

namespace RalnoVan.ReportBuilder.ViewModel
{
    public sealed partial class GraphReportBlockViewModel
    {
        /// <summary>
        /// The graph's picture as rendered for the report.
        /// </summary>
        public Image Graph => ItsOriginalImage;

        /// <summary>
        /// The size the picture is shown at in the report.
        /// </summary>
        public Size Size => ItsReportImageSize;
    }
}
