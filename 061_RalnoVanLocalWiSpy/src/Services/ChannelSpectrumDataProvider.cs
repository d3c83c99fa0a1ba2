using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Extensions;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Local.WiSpy.Events;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiSpy.Events;
using RalnoVan.WiSpy.Extensions;
using RalnoVan.WiSpy.Services;
using WifiBand = RalnoVan.WiFi.Core.Enums.ChannelBand;

namespace RalnoVan.Local.WiSpy.Services;

/// <summary>
/// Provides the most-up-to-date dictionary of channel spectrum utilization data from a <see cref="WiFiCollectionsService"/>.
/// </summary>
[Export(typeof(ChannelSpectrumDataProvider))]
public partial class ChannelSpectrumDataProvider : IDisposable
{
  #region Private Fields

  private SubscriptionToken _itsNewChannelDataAvailableToken;
  private readonly IEventAggregator _itsEventAggregator;
  private readonly IWiFiCollectionsService _itsWiFiCollections;
  private Dictionary<Channel, ChannelDetails> _itsFilteredChannelDetailsCollection;
  private readonly object _itsSyncLock;
  private ChannelBand _itsCurrentBand;

  #endregion

  #region Constructors

  [ImportingConstructor]
  public ChannelSpectrumDataProvider(IEventAggregator eventAggregator, IWiFiCollectionsService wiFiCollections)
  {
    _itsEventAggregator = eventAggregator;
    _itsWiFiCollections = wiFiCollections;
    // The filter starts with only the 2.4 GHz entries, built into a new dictionary from the
    // entries the collections service holds.
    _itsFilteredChannelDetailsCollection = wiFiCollections.ItsChannelDetailsCollection
      .Where(a => a.Value.ItsWifiBand == WifiBand.TwoPointFourGigahertz)
      .ToDictionary(kv => kv.Key, kv => kv.Value);

    // The provider starts in Mixed, so the first band change clears the utilization values on the
    // current entries.
    _itsCurrentBand = ChannelBand.Mixed;
    _itsSyncLock = new object();
    Subscribe();
  }

  #endregion

  private void Subscribe()
  {
    _itsNewChannelDataAvailableToken = _itsEventAggregator
      .GetEvent<DensityDataProcessor_NewChannelDataAvailableEvent>()
      .Subscribe(OnChannelSweep_ComputationFinished);

    _itsEventAggregator.GetEvent<ChannelBandChangedEvent>()
      .Subscribe(OnChannelBandChanged);
  }

  private void OnChannelBandChanged(ChannelBand channelBand)
  {
    // This lock guards both the current band and the filtered dictionary, because both are
    // replaced together here.
    lock (_itsSyncLock)
    {
      if (_itsCurrentBand == ChannelBand.Mixed)
      {
        // When leaving Mixed mode, every utilization value is reset to an empty nullable so
        // readings gathered for mixed data do not carry over.
        _itsFilteredChannelDetailsCollection.Values.Do(a => a.ItsSpectrumUtilization = new double?());
      }

      switch (channelBand)
      {
        case ChannelBand.All:
              _itsFilteredChannelDetailsCollection =
                  _itsWiFiCollections.ItsChannelDetailsCollection.Where(a => a.Value.ItsWifiBand == WifiBand.TwoPointFourGigahertz)
                      .ToDictionary(kv => kv.Key, kv => kv.Value);
              break;

        default:
              _itsFilteredChannelDetailsCollection =
                  _itsWiFiCollections.ItsChannelDetailsCollection.Where(a => a.Value.ItsWifiBand == WifiBand.TwoPointFourGigahertz)
                      .ToDictionary(kv => kv.Key, kv => kv.Value);
              break;
      }
      // The band is recorded only after the dictionary is rebuilt, so the Mixed check above always
      // sees the previous band.
      _itsCurrentBand = channelBand;
    }
  }

  private void OnChannelSweep_ComputationFinished(ChannelSweepData channelSweepData)
  {
    // Sweeps for a band that is not currently shown are dropped before any update is made.
    if (!IsRelevantDataToCurrentStateOfChannelSpectrum(channelSweepData))
    {
      return;
    }

    UpdateChannelSpectrumData(channelSweepData);
  }

  /// <summary>
  /// Only notify listeners of channel spectrum data for 2.4 GHz.
  /// </summary>
  /// <returns> True if the channel data from passed in channel sweep data is the same as what we were showing before or we aren't in mixed mode.</returns>
  private bool IsRelevantDataToCurrentStateOfChannelSpectrum(ChannelSweepData data)
  {
    //If the data is the same return true otherwise we have to check if we ever care about this channel data.
    if (MatchChannelSweepBandWithWiFiBand(data) == _itsCurrentBand)
    {
      // This is an exact match, which also covers Mixed sweep data arriving while in Mixed mode.
      return true;
    }

    // The cast relies on the numeric values of the sweep band lining up with WifiBand.
    switch ((WifiBand) data.ItsChannelBand)
    {
      case WifiBand.TwoPointFourGigahertz:
        return (_itsCurrentBand == ChannelBand._24GHz);

      case WifiBand.FiveGigahertz:
        return (_itsCurrentBand == ChannelBand._5GHz);

      default:
        return false;
    }
  }

  /// <summary>
  /// The <see cref="ChannelBand"/> only has two options _24GHz or _5GHz. We also need to know what we are calculating for when in
  /// mixed mode.
  /// </summary>
  /// <param name="data">Channel sweep data.</param>
  /// <returns>Returns the <see cref="ChannelBand"/> that is currently being processed.</returns>
  private ChannelBand MatchChannelSweepBandWithWiFiBand(ChannelSweepData data)
  {
    // Any value other than 2.4 or 5 GHz maps to Mixed, so unknown bands are treated as mixed data.
    switch ((WifiBand) data.ItsChannelBand)
    {
      case WifiBand.TwoPointFourGigahertz: return ChannelBand._24GHz;
      case WifiBand.FiveGigahertz: return ChannelBand._5GHz;
      case WifiBand.Mixed: return ChannelBand.Mixed;
      default:
        return ChannelBand.Mixed;
    }
  }

  #region IDisposable

  public void Dispose()
  {
    Unsubscribe();
  }

  private void Unsubscribe()
  {
    // This uses the token stored by Subscribe, so only the channel-data subscription is removed
    // here.
    _itsEventAggregator.GetEvent<DensityDataProcessor_NewChannelDataAvailableEvent>().Unsubscribe(_itsNewChannelDataAvailableToken);
  }
  #endregion IDisposable
}
