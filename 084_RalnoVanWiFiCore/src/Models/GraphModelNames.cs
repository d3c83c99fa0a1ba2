using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// The names the 066 network graphs (spectrum, airtime, waterfall view models and their
    /// drawables) read the Wi-Fi model by, over the members it holds. Frequencies are in MHz.
    /// </summary>
    public static class GraphModelNames
    {
        extension(Channel channel)
        {
            public float GetFrequency() => channel.ChannelFreqMhz;
            public float Width => channel.ChannelWidthMhz;
            public uint uintValue => channel.ChannelNumber;

            public static List<Channel> GetAvailableChannels(ChannelBand band, bool allChannels) => Channel.GetChannels(band, allChannels);
        }

        extension(ChannelBand band)
        {
            public List<Channel> CreateDefaultChannelsForBand(bool allChannels) => Channel.GetChannels(band, allChannels);
        }

        extension(ChannelInfo info)
        {
            /// <summary>Centre frequency of the primary channel.</summary>
            public uint Frequency => (uint)(info.ItsChannel?.ChannelFreqMhz ?? 0);

            /// <summary>The primary channel's centre frequency; setting it makes the 20 MHz channel there.</summary>
            public uint PrimaryFrequency
            {
                get => info.Frequency;
                set => info.ItsChannel = new Channel(value, Channel.DefaultWidthMhz);
            }

            public ChannelBand Band
            {
                get => info.ItsBand;
                set => info.ItsChannel = info.ItsChannel == null ? null : new Channel(info.ItsChannel.ChannelNumber, info.ItsChannel.ChannelFreqMhz, value);
            }

            public ChannelWidth Width
            {
                get => info.ItsChannelWidth;
                set => info.ItsChannelWidth = value;
            }

            /// <summary>Width of the whole (bonded) channel; 20 MHz unless a wider one is set.</summary>
            public float ChannelWidthMhz
            {
                get
                {
                    switch (info.ItsChannelWidth)
                    {
                        case ChannelWidth.Forty: return 40f;
                        case ChannelWidth.Eighty: return 80f;
                        case ChannelWidth.OneSixty:
                        case ChannelWidth.EightyPlusEighty: return 160f;
                        case ChannelWidth.ThreeTwenty: return 320f;
                        default: return Channel.DefaultWidthMhz;
                    }
                }
            }

            /// <summary>Lower edge of the whole channel, around its centre channel when one is known.</summary>
            public uint WideLeftEdgeFrequency => (uint)(info.WideCenterFrequency() - info.ChannelWidthMhz / 2f);
            public uint WideRightEdgeFrequency => (uint)(info.WideCenterFrequency() + info.ChannelWidthMhz / 2f);

            private float WideCenterFrequency() =>
                info.CenterChannel != 0 && info.ItsChannelWidth != ChannelWidth.Invalid && info.ItsChannelWidth != ChannelWidth.Twenty
                    ? Channel.CenterFrequency(info.CenterChannel, info.ItsBand)
                    : info.Frequency;
        }

        extension(ChannelDetails details)
        {
            public ChannelBand ToChannelBand() => details.ItsBand;
        }
    }
}
