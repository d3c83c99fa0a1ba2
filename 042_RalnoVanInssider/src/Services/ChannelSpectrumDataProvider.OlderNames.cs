using System;
using System.Collections.Concurrent;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiSpy.Services;
using SweepBand = RalnoVan.WiFi.Enums.ChannelBand;

namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// The power of one 5 MHz step of a sweep, as the older channel sweep model held it.
    /// </summary>
    internal struct ChannelSweepPower
    {
        public float PowerValueDbm;
    }

    /// <summary>
    /// The older names <see cref="ChannelSpectrumDataProvider"/> uses for the Wi-Fi collections, the channel
    /// details and the density processor's sweep: the channels are the collections' channel collection, a
    /// channel's edges are given in GHz (the provider scales them by 1000), its spectrum data is its spectrum
    /// utilization, and the sweep is read as one power per 5 MHz from its start.
    /// </summary>
    internal static class ChannelSpectrumOlderNames
    {
        private const float MhzPerStep = 5.0f;

        extension(IWiFiCollections collections)
        {
            public ConcurrentDictionary<Channel, IChannelDetails> ChannelDetails => collections.ItsChannelCollection;
        }

        extension(IChannelDetails channel)
        {
            public ChannelBand ChannelBand => channel.ItsWifiBand;
            public float MinFreqMHz => channel.ItsMinFreqMhz / 1000f;
            public float MaxFreqMHz => channel.ItsMaxFreqMhz / 1000f;

            public double? AirspaceViewChannelDataAvailable
            {
                get => (channel as ChannelDetails)?.ItsSpectrumUtilization;
                set
                {
                    if (channel is ChannelDetails details)
                        details.ItsSpectrumUtilization = value;
                }
            }
        }

        extension(ChannelSweepData sweep)
        {
            public (float StartMhz, float StepMhz) WifiMhz => (sweep.ItsStartFrequencyHz / 1e6f, sweep.ItsStepSizeHz / 1e6f);

            public ChannelBand WifiBand
            {
                get
                {
                    switch (sweep.ItsChannelBand)
                    {
                        case SweepBand.TwoGhz: return ChannelBand.TwoPointFourGHz;
                        case SweepBand.FiveGhz: return ChannelBand.FiveGHz;
                        case SweepBand.Both: return ChannelBand.TwoPointFourAndFiveGHz;
                        default: return ChannelBand.Unknown;
                    }
                }
            }

            /// <summary>
            /// One power per 5 MHz from the sweep's start: the points of each step averaged in milliwatts (a raw
            /// amplitude a stands for 2a - 128 dBm, the density processor's scale); a step with no point of its
            /// own takes the next point.
            /// </summary>
            public ChannelSweepPower[] ChannelData
            {
                get
                {
                    int pointCount = sweep.ItsSweepData.ItsPayloadCount;
                    float stepMhz = sweep.ItsStepSizeHz / 1e6f;
                    var powers = new ChannelSweepPower[Math.Max(0, (int)(pointCount * stepMhz / MhzPerStep))];
                    for (int index = 0; index < powers.Length; index++)
                    {
                        int first = Math.Min(pointCount - 1, (int)Math.Ceiling(index * MhzPerStep / stepMhz));
                        int last = Math.Max(first, Math.Min(pointCount - 1, (int)Math.Ceiling((index + 1) * MhzPerStep / stepMhz) - 1));
                        double milliwatts = 0;
                        for (int point = first; point <= last; point++)
                        {
                            milliwatts += Math.Pow(10, (sweep.ItsSweepData[point] * 2 - 128) / 10.0);
                        }
                        powers[index].PowerValueDbm = (float)(10 * Math.Log10(milliwatts / (last - first + 1)));
                    }
                    return powers;
                }
            }
        }
    }
}
