namespace RalnoVan.NetworksPresenter.Windows.Models
{
    /// <summary>
    /// Model used to display Boxplot graphs
    /// </summary>
    public class BoxPlotDataModel
    {
        /// <summary>
        /// Min value of the data
        /// </summary>
        public double ItsMinValue { get; set; }

        /// <summary>
        /// Max value of the data
        /// </summary>
        public double ItsMaxValue { get; set; }

        /// <summary>
        /// Median value of the data
        /// </summary>
        public double ItsMedianValue { get; set; }

        /// <summary>
        /// Lower Quartile value of the data
        /// </summary>
        public double ItsLowerQuartile { get; set; }

        /// <summary>
        /// Upper Quartile value of the data
        /// </summary>
        public double ItsUpperQuartile { get; set; }
    }
}
