using System.Windows.Media;
using RalnoVan.NetworksPresenter.Windows.Enums;

namespace RalnoVan.NetworksPresenter.Windows.Models
{
    /// <summary>
    /// Model used to display client statistics tile piechart data
    /// </summary>
    public class ClientStatisticsPieChartDataModel
    {

        /// <summary>
        /// Count of clients of the segment
        /// </summary>
        public double ItsValue { get; set; }

        /// <summary>
        /// Segment category of the pie chart
        /// </summary>
        public ClientStatsPieChartSegmentCategories ItsCategory { get; set; }

        /// <summary>
        /// Count of Clients
        /// </summary>
        public int ItsClientCount { get; set; }

        /// <summary>
        /// Color of the Pie Slice
        /// </summary>
        public SolidColorBrush ItsInterior { get; set; }
    }
}
