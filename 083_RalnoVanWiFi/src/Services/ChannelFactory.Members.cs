using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiFi.Converters;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Services
{
    public partial class ChannelFactory
    {
        /// <summary>
        /// The channels of the band that lie at least partly inside minFreqMhz..maxFreqMhz, lowest
        /// first. ChannelBand.All means every Wi-Fi channel (2.4, 5 and 6 GHz), ChannelBand.Both the
        /// 2.4 and 5 GHz ones. A band without a channel table gives an empty list.
        /// </summary>
        public static List<Channel> GetPartialChannelsWithRange(ChannelBand band, float minFreqMhz, float maxFreqMhz)
        {
            return GetChannels(band)
                .Where(channel => channel.ItsMaxFreqMhz > minFreqMhz && channel.ItsMinFreqMhz < maxFreqMhz)
                .ToList();
        }

        /// <summary>
        /// The channels of the band, lowest first. This factory has no regional filtering, so
        /// the unfiltered flag changes nothing.
        /// </summary>
        public static List<Channel> GetChannelsByBand(ChannelBand band, bool unfiltered)
        {
            return GetChannels(band).ToList();
        }

        private static IEnumerable<Channel> GetChannels(ChannelBand band)
        {
            switch (band)
            {
                case ChannelBand.TwoGhz:
                case ChannelBand.FiveGhz:
                case ChannelBand.SixGhz:
                    return GetChannels(ChannelBand.All).Where(channel => ChannelConverter.ConvertToChannelBand((uint)(channel.ItsCenterFreqMhz * 1000)) == band);
                case ChannelBand.Both:
                    return GetChannels(ChannelBand.TwoGhz).Concat(GetChannels(ChannelBand.FiveGhz));
                case ChannelBand.All:
                    // 2.4 GHz channels 1 to 14 are 22 MHz wide; 5 GHz channels 36 to 165 and 6 GHz
                    // channels 1 to 233 are 20 MHz wide, four channel numbers apart.
                    return Range(1, 14, 1).Select(n => new Channel(n, ChannelConverter.ChannelToCenterFrequencyMhz(n, ChannelBand.TwoGhz), 22f))
                        .Concat(Range(36, 64, 4).Concat(Range(100, 144, 4)).Concat(Range(149, 165, 4))
                            .Select(n => new Channel(n, ChannelConverter.ChannelToCenterFrequencyMhz(n, ChannelBand.FiveGhz), 20f)))
                        .Concat(Range(1, 233, 4).Select(n => new Channel(n, ChannelConverter.ChannelToCenterFrequencyMhz(n, ChannelBand.SixGhz), 20f)));
                case ChannelBand.Zigbee:
                    // IEEE 802.15.4: channel 0 at 868.3 MHz, channels 1 to 10 from 906 MHz 2 MHz
                    // apart, channels 11 to 26 from 2405 MHz 5 MHz apart.
                    return new[] { new Channel(0, 868.3f, 2f) }
                        .Concat(Range(1, 10, 1).Select(n => new Channel(n, 906f + 2 * (n - 1), 2f)))
                        .Concat(Range(11, 26, 1).Select(n => new Channel(n, 2405f + 5 * (n - 11), 5f)));
                case ChannelBand.BluetoothClassic:
                    // 79 channels of 1 MHz, channel k centred at 2402 + k MHz.
                    return Range(0, 78, 1).Select(n => new Channel(n, 2402f + n, 1f));
                case ChannelBand.BluetoothLe:
                    // 40 channels of 2 MHz, channel k (RF channel) centred at 2402 + 2k MHz.
                    return Range(0, 39, 1).Select(n => new Channel(n, 2402f + 2 * n, 2f));
                default:
                    return Enumerable.Empty<Channel>();
            }
        }

        private static IEnumerable<uint> Range(uint first, uint last, uint step)
        {
            for (uint n = first; n <= last; n += step)
            {
                yield return n;
            }
        }
    }
}
