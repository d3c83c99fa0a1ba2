using System;
using System.Linq;
using RalnoVan.Local.WiSpy.Events;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiSpy.Services;

namespace RalnoVan.Local.WiSpy.Services;

public partial class ChannelSpectrumDataProvider
{
  /// <summary>
  /// Each shown channel's spectrum utilization becomes the mean of the sweep's utilization over the points
  /// inside the channel (none inside: no value); listeners are told once per sweep, as the inSSIDer
  /// provider tells them.
  /// </summary>
  private void UpdateChannelSpectrumData(ChannelSweepData channelSweepData)
  {
    float[] utilization = channelSweepData.ItsUtilizationLine;
    double startHz = channelSweepData.ItsStartFrequencyHz;
    double stepHz = channelSweepData.ItsStepSizeHz;

    lock (_itsSyncLock)
    {
      foreach (ChannelDetails channel in _itsFilteredChannelDetailsCollection.Values)
      {
        int first = Math.Max(0, (int)Math.Ceiling((channel.ItsMinFreqMhz * 1e6 - startHz) / stepHz));
        int last = Math.Min(utilization.Length - 1, (int)Math.Floor((channel.ItsMaxFreqMhz * 1e6 - startHz) / stepHz));
        channel.ItsSpectrumUtilization = last < first ? (double?)null : utilization.Skip(first).Take(last - first + 1).Average();
      }
    }

    _itsEventAggregator.GetEvent<ChannelSpectrumUtilizationAvailableEvent>().Publish(EventArgs.Empty);
  }
}
