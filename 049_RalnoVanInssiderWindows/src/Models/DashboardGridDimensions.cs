/*
 * Plain holder for four dashboard grid sizes, two column widths and two row heights, stored as
 * doubles. Nothing validates or notifies, and every value is zero until set.
 */
namespace RalnoVan.Inssider.Windows.Models
{
    public class DashboardGridDimensions
    {
        /// <summary>
        /// These fields are plain backing stores; a setter only assigns the value and triggers
        /// nothing else.
        /// </summary>
        private double _viewContentColumnWidth;
        private double _timeGraphsColumnWidth;
        private double _primaryContentRowHeight;
        private double _networkGraphsRowHeight;

        public double ItsViewContentColumnWidth
        {
            get { return _viewContentColumnWidth; }
            set { _viewContentColumnWidth = value; }
        }
        public double ItsTimeGraphsColumnWidth
        {
            get { return _timeGraphsColumnWidth; }
            set { _timeGraphsColumnWidth = value; }
        }
        public double ItsPrimaryContentRowHeight
        {
            get { return _primaryContentRowHeight; }
            set { _primaryContentRowHeight = value; }
        }
        public double ItsNetworkGraphsRowHeight
        {
            get { return _networkGraphsRowHeight; }
            set { _networkGraphsRowHeight = value; }
        }
    }
}
