using ChannelBand = RalnoVan.WiFi.Enums.ChannelBand;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.WiSpy.Services
{
    /// <summary>
    /// One sweep as the density processor publishes it: the sweep, the frequency axis of the device
    /// configuration it came from, and the share of recent sweeps at or above the utilization
    /// threshold for each point.
    /// </summary>
    public class ChannelSweepData
    {
        public ChannelSweepData(IDeviceConfig deviceConfig, SweepData sweepData, float[] utilizationLine)
        {
            ItsSweepData = sweepData;
            ItsUtilizationLine = utilizationLine;
            ItsStartFrequencyHz = deviceConfig.ItsStartFreqHz;
            ItsStepSizeHz = deviceConfig.ItsStepSizeHz;
            ItsChannelBand = BandOf(deviceConfig.ItsStartFreqKhz / 1000f, deviceConfig.ItsStopFreqKhz / 1000f);
        }

        public SweepData ItsSweepData { get; private set; }

        /// <summary>
        /// The processor's own array, rewritten by the next sweep: callers that keep it clone it.
        /// </summary>
        public float[] ItsUtilizationLine { get; private set; }

        public ulong ItsStartFrequencyHz { get; private set; }

        public uint ItsStepSizeHz { get; private set; }

        /// <summary>
        /// The Wi-Fi band the sweep starts in; a sweep from the 2.4 GHz band on into the 5 GHz band is Both,
        /// one that starts outside the Wi-Fi bands Unknown.
        /// </summary>
        public ChannelBand ItsChannelBand { get; private set; }

        internal static ChannelBand BandOf(float startMhz, float stopMhz)
        {
            if (startMhz >= BandBoundaries.TWO_GHZ_MIN_FREQ_MHZ && startMhz <= BandBoundaries.TWO_GHZ_MAX_FREQ_MHZ)
            {
                return stopMhz >= BandBoundaries.FIVE_GHZ_MIN_FREQ_MHZ ? ChannelBand.Both : ChannelBand.TwoGhz;
            }
            return startMhz >= BandBoundaries.FIVE_GHZ_MIN_FREQ_MHZ && startMhz <= BandBoundaries.FIVE_GHZ_MAX_FREQ_MHZ
                ? ChannelBand.FiveGhz
                : ChannelBand.Unknown;
        }
    }
}
