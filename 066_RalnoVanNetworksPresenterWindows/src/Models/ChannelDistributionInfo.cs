using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.NetworksPresenter.Windows.Models
{
    /// <summary>
    /// One row of channel distribution: the channel, its band, the client count, and airtime
    /// figures together with their display labels.
    /// </summary>
    public class ChannelDistributionInfo
    {
        /// <summary>
        /// Display text for the channel; it is stored as given and not computed from
        /// ItsChannelBand.
        /// </summary>
        public string ItsChannelString { get; set; }
        /// <summary>
        /// Channel Band of Channel
        /// </summary>
        public ChannelBand ItsChannelBand { get; set; }
        /// <summary>
        /// Count of all clients in current Channel
        /// </summary>
        public int ItsTotalClientCount { get; set; }
        /// <summary>
        /// Channel's Airtime boxplot values
        /// </summary>
        public BoxPlotDataModel ItsAirtimeBoxPlotData { get; set; }
        /// <summary>
        /// Max Airtime
        /// </summary>
        public double ItsPeakAirtime { get; set; }
        /// <summary>
        /// string for Airtime
        /// </summary>
        public string ItsAirtimeLabel { get; set; }
        /// <summary>
        /// string for total client counts
        /// </summary>
        public string ItsClientCountLabel { get; set; }
    }
}
