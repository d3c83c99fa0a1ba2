namespace RalnoVan.NetworksPresenter.Windows.Models
{

    /// <summary>
    /// Data model for the Channel Tooltip tile Airtime range grouped data
    /// </summary>
    public class ChannelAirtimeGroupRangeModel
    {
        /// <summary>
        /// Min value of the Range
        /// </summary>
        public double ItsRangeMinValue { get; set; }

        /// <summary>
        /// Max value of the Range
        /// </summary>
        public double ItsRangeMaxValue { get; set; }

        /// <summary>
        /// Range of the data (Max - Min)
        /// </summary>
        public double ItsRange { get; set; }

        /// <summary>
        /// Frequency of datapoints in the current range
        /// </summary>
        public int ItsFrequency { get; set; }
    }
}
