using System;
using System.Drawing;

namespace RalnoVan.ReportBuilder.ViewModel
{
    /// <summary>
    /// The names the report views and the HTML generator read the title page by.
    /// </summary>
    public partial class TitlePageReportBlockViewModel
    {
        /// <summary>
        /// The title page's heading is the report's title.
        /// </summary>
        public new string Title { get => ItsReportTitle; set => ItsReportTitle = value; }

        public string ReportTitle { get => ItsReportTitle; set => ItsReportTitle = value; }

        public Image TitleImage => ItsOriginalImage;

        /// <summary>
        /// The analyst is the one the report is prepared by.
        /// </summary>
        public string Analyst { get => ItsPreparedByText; set => ItsPreparedByText = value; }

        /// <summary>
        /// The location is the site the report covers.
        /// </summary>
        public string Location { get => ItsSiteInfoText; set => ItsSiteInfoText = value; }

        public string NetworkId { get; set; }

        public DateTime CreatedAt { get => ItsDate; set => ItsDate = value; }

        // The names the title page dialog reads and writes.

        /// <summary>
        /// The company the report is prepared for.
        /// </summary>
        public string ItsCompanyName { get => ItsPreparedForText; set => ItsPreparedForText = value; }

        public DateTime ItsCreationDate { get => ItsDate; set => ItsDate = value; }

        /// <summary>
        /// The date line as the user typed it.
        /// </summary>
        public string ItsDateText { get; set; }

        /// <summary>
        /// Setting the logo also makes its thumbnail.
        /// </summary>
        public Image ItsLogo { get => ItsOriginalImage; set => SetImage(value); }
    }
}
