/*
 * Turns a series of timestamped spectrum sweeps into one utilization figure per sweep for a single
 * channel. For each sweep, the bins between the channel's lower and upper frequency are averaged
 * and then scaled to an integer.
 */
using System;
using System.Collections.Generic;
using RalnoVan.Inssider.Models;

namespace RalnoVan.Inssider.Services
{
    public class UtilizationCalculator
    {
        private readonly float _stepSizeHz;
        private readonly float _startHz;
        private readonly NetworkChannel _channel;
        private readonly IList<KeyValuePair<DateTime, float[]>> _utilizationData;

        public UtilizationCalculator(NetworkChannel channel, IList<KeyValuePair<DateTime, float[]>> utilizationData, float sweepStepSizeHz, float sweepStartHz)
        {
            _channel = channel;
            _utilizationData = utilizationData;
            _stepSizeHz = sweepStepSizeHz;
            _startHz = sweepStartHz;
        }

        public List<KeyValuePair<DateTime, int>> NormalizeUtilizationData()
        {
            // An empty input list yields an empty result, and the output keeps the input order and
            // timestamps.
            var retList = new List<KeyValuePair<DateTime, int>>();
            foreach (var pair in _utilizationData)
            {
                // Frequencies map to bin indices as (frequency − sweep start) / step, truncated
                // toward zero. So a channel edge 5 MHz above the sweep start with 2 MHz steps
                // lands in bin 2. Every sweep array must hold indices up to endFreqIndex.
                var startHz = _channel.ItsMinFreqMhz * 1000000;
                var endHz = _channel.ItsMaxFreqMhz * 1000000;
                var startFreqIndex = (int)((startHz - _startHz) / _stepSizeHz);
                var endFreqIndex = (int)((endHz - _startHz) / _stepSizeHz);

                float sum = 0;
                for (var i = startFreqIndex; i <= endFreqIndex; i++)
                {
                    sum += pair.Value[i];
                }

                // A mean bin value of 0.37 becomes 37, and because the cast truncates, 0.379 also
                // gives 37.
                const int scaleFactor = 100;
                // The divisor counts every bin in the sum, both edge bins included.
                var value = (int)((sum / (endFreqIndex - startFreqIndex + 1)) * scaleFactor);
                retList.Add(new KeyValuePair<DateTime, int>(pair.Key, value));
            }

            return retList;
        }
    }
}
