namespace RalnoVan.ReportBuilder.ViewModel
{
    public partial class ImageReportBlockViewModel
    {
        /// <summary>
        /// Setting the picture also scales it to the report and makes its thumbnail.
        /// </summary>
        public System.Drawing.Image Image { get => ItsOriginalImage; set => SetImage(value); }
    }
}
