using System.Drawing;

namespace RalnoVan.ReportBuilder.ViewModel
{
    public partial class ImageReportBlockViewModel
    {
        /// <summary>
        /// The picture as the user added it.
        /// </summary>
        public Image Image => ItsOriginalImage;

        /// <summary>
        /// The size the picture is shown at in the report.
        /// </summary>
        public Size Size => ItsReportImageSize;
    }
}
