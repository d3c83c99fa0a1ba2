using RalnoVan.NetworksPresenter.Windows.Enums;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Models
{
    /// <summary>
    /// Represents one column in the coverage threshold column graph. Besides the column value, it
    /// holds label strings that the chart shows next to it.
    /// </summary>
    public class ColumnGraphDataModel
    {
        /// <summary>
        /// Category of the column
        /// </summary>
        public CoverageThresholdColumnGraphCategory ItsCategory { get; set; }

        /// <summary>
        /// Label of the column
        /// </summary>
        public string ItsLabel { get; set; }

        /// <summary>
        /// Value of the column
        /// </summary>
        public double ItsYValue { get; set; }

        /// <summary>
        /// Color of the column
        /// </summary>
        public SolidColorBrush ItsInterior { get; set; }

        /// <summary>
        /// Peak secondary Rssi of the column
        /// </summary>
        public int? ItsSecondaryRssi { get; set; }

        /// <summary>
        /// Column Graph Title of Signal Strength 
        /// </summary>
        public string ItsGraphTitle { get; set; }

        /// <summary>
        /// Column Graph label of best peak primary &amp; secondary airtime 
        /// </summary>
        public string ItsBestPeakAirtimeLabel { get; set; }

        /// <summary>
        /// Column Graph label of worst peak primary &amp; secondary airtime 
        /// </summary>
        public string ItsWorstPeakAirtimeLabel { get; set; }
    }
}
