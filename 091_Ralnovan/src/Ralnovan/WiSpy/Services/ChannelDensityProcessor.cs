using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiSpy.Events;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using ChannelBand = RalnoVan.WiFi.Enums.ChannelBand;

namespace RalnoVan.WiSpy.Services
{
    /// <summary>
    /// Follows the density processor's sweeps for the Wi-Fi channels of one band: per channel the
    /// utilization of its points in the latest sweep and a time-stamped history of its average power.
    /// </summary>
    public class ChannelDensityProcessor : IChannelDensityProcessor, IDisposable
    {
        /// <summary>
        /// History entries older than this, counted from the newest sweep, are dropped.
        /// </summary>
        internal static readonly TimeSpan HistorySpan = TimeSpan.FromMinutes(10);

        private readonly IEventAggregator _eventAggregator;
        private readonly List<WiFiChannel> _channels;
        private readonly Dictionary<uint, List<KeyValuePair<DateTime, double>>> _powerHistory = new Dictionary<uint, List<KeyValuePair<DateTime, double>>>();
        private readonly Dictionary<uint, float[]> _utilization = new Dictionary<uint, float[]>();
        private readonly object _lock = new object();
        private readonly SubscriptionToken _token;

        /// <param name="accessor">Taken in the programs' constructor form; no setting is read here.</param>
        public ChannelDensityProcessor(IEventAggregator eventAggregator, IAppSettingsAccessor accessor, ChannelBand channelBand)
        {
            _eventAggregator = eventAggregator;
            // The factory's constructor fills its shared channel lists.
            new ChannelFactory();
            uint band = channelBand == ChannelBand.FiveGhz ? Enums.ChannelBand.FIVE_GHZ : Enums.ChannelBand.TWO_GHZ;
            _channels = ChannelFactory.GetChannelsByBand(band);
            _token = eventAggregator.GetEvent<DensityDataProcessor_NewChannelDataAvailableEvent>().Subscribe(OnChannelSweep, true);
        }

        public List<KeyValuePair<DateTime, double>> GetChannelsAveragePowerHistoryInDbm(uint channel)
        {
            lock (_lock)
            {
                return _powerHistory.TryGetValue(channel, out var history) ? history.ToList() : new List<KeyValuePair<DateTime, double>>();
            }
        }

        public float[] GetUtilizationDataForChannel(uint channel)
        {
            lock (_lock)
            {
                return _utilization.TryGetValue(channel, out var line) ? (float[])line.Clone() : new float[0];
            }
        }

        public void Dispose()
        {
            _eventAggregator.GetEvent<DensityDataProcessor_NewChannelDataAvailableEvent>().Unsubscribe(_token);
        }

        private void OnChannelSweep(ChannelSweepData data)
        {
            SweepData sweep = data.ItsSweepData;
            lock (_lock)
            {
                foreach (WiFiChannel channel in _channels)
                {
                    // Only the channels that lie wholly inside the sweep are followed.
                    int first = (int)Math.Ceiling((channel.ItsChannelStartHz - data.ItsStartFrequencyHz) / data.ItsStepSizeHz);
                    int last = (int)Math.Floor((channel.ItsChannelStopHz - data.ItsStartFrequencyHz) / data.ItsStepSizeHz);
                    if (first < 0 || last >= sweep.ItsPayloadCount || last >= data.ItsUtilizationLine.Length || last < first)
                    {
                        continue;
                    }

                    _utilization[channel.ItsChannelNumber] = data.ItsUtilizationLine.Skip(first).Take(last - first + 1).ToArray();

                    // Power is averaged in milliwatts; a raw amplitude a stands for 2a - 128 dBm, the
                    // scale the density processor counts in.
                    double milliwatts = 0;
                    for (int point = first; point <= last; point++)
                    {
                        milliwatts += Math.Pow(10, (sweep[point] * 2 - 128) / 10.0);
                    }
                    double averageDbm = 10 * Math.Log10(milliwatts / (last - first + 1));

                    if (!_powerHistory.TryGetValue(channel.ItsChannelNumber, out var history))
                    {
                        history = new List<KeyValuePair<DateTime, double>>();
                        _powerHistory[channel.ItsChannelNumber] = history;
                    }
                    history.Add(new KeyValuePair<DateTime, double>(sweep.ItsTimestamp, averageDbm));
                    history.RemoveAll(entry => entry.Key < sweep.ItsTimestamp - HistorySpan);
                }
            }
        }
    }
}
