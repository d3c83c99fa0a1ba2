using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;

namespace RalnoVan.Inssider.Models
{
    /// <summary>
    /// The figures the summary shows for a selected radio: its own values, and the strongest
    /// co-channel and overlapping groups (null when the radio has none).
    /// </summary>
    public class RadioSummaryInfo
    {
        /// <summary>
        /// The recommended channel is the recommender's for this radio (null, shown as N/A, when it has none).
        /// </summary>
        public RadioSummaryInfo(RadioGroup radio, ChannelRecommender channelRecommender)
        {
            ItsSignal = radio.ItsSignal;
            ItsPhyTypes = radio.ItsPhyTypesString;
            ItsChannelString = radio.ItsChannelString;
            ItsChannel = radio.ItsChannelList.Count > 0 ? radio.ItsChannelList.Min : (uint?)null;
            ItsRecommendedChannel = channelRecommender.RecommendedChannelForRadio(radio);
            ItsMaxDataRate = radio.ItsMaxDataRate;
            ItsMinDataRate = radio.ItsMinDataRate;
            ItsVendor = radio.ItsVendorString;
            ItsCoChannelRadio = WithStrongestGroup(radio.ItsCoChannelHarmonyDataGroup);
            ItsOverlappingRadio = WithStrongestGroup(radio.ItsOverlappingHarmonyDataGroup);
        }

        public float ItsSignal { get; private set; }

        public string ItsPhyTypes { get; private set; }

        public string ItsChannelString { get; private set; }

        public uint? ItsChannel { get; private set; }

        public uint? ItsRecommendedChannel { get; private set; }

        public double ItsMaxDataRate { get; private set; }

        public double ItsMinDataRate { get; private set; }

        public string ItsVendor { get; private set; }

        /// <summary>
        /// Null (shown empty) while no utilization is known for the radio's channel.
        /// </summary>
        public double? ItsChannelUtilization { get; set; }

        public HarmonyDataGroup ItsCoChannelRadio { get; private set; }

        public HarmonyDataGroup ItsOverlappingRadio { get; private set; }

        public bool ItsChannelLinkValidFlag { get; set; }

        public bool ItsRecommendedChannelLinkValidFlag { get; set; }

        private static HarmonyDataGroup WithStrongestGroup(HarmonyDataGroup harmonyDataGroup)
        {
            return harmonyDataGroup != null && harmonyDataGroup.ItsStrongestDataGroup != null ? harmonyDataGroup : null;
        }
    }
}
