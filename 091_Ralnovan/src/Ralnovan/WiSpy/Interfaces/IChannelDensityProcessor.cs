/*
 * Contract for per-channel queries: a timestamped history of average power in dBm, and a
 * utilization array.
 */
using System;
using System.Collections.Generic;

namespace RalnoVan.WiSpy.Interfaces
{
    public interface IChannelDensityProcessor
    {
        List<KeyValuePair<DateTime, double>> GetChannelsAveragePowerHistoryInDbm(uint channel);

        float[] GetUtilizationDataForChannel(uint channel);
    }
}
