using System.Collections.Generic;

namespace RalnoVan.WiFi.Core.Services {
    public partial class WiFiChannelSetBuilder {
        /// <summary>
        /// Removes the 5 GHz UNII-2 extended channels, 100 to 144 (5500-5720 MHz), which some
        /// regions do not allow. 6 GHz entries with the same numbers are kept.
        /// </summary>
        static void RemoveRestrictedChannels(HashSet<Models.Channel> AvailableChannels) {
            AvailableChannels.RemoveWhere(x => x.ChannelFreqMhz < 5950 && x.ChannelNumber >= 100 && x.ChannelNumber <= 144);
        }

        /// <summary>
        /// Removes the 5 GHz channels from 149 up (UNII-3 and UNII-4, 5745 MHz and above), which
        /// some regions do not allow. 6 GHz entries with the same numbers are kept.
        /// </summary>
        static void RemoveUpperBandChannels(HashSet<Models.Channel> AvailableChannels) {
            AvailableChannels.RemoveWhere(x => x.ChannelFreqMhz < 5950 && x.ChannelNumber >= 149);
        }
    }
}
