using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public partial class AccessPointStore
  {
    /// <summary>
    /// How long an access point that is no longer seen stays, when a batch names no time span.
    /// </summary>
    public static readonly TimeSpan DEFAULT_CUTOFF_TIMESPAN = TimeSpan.FromMinutes(5);

    /// <summary>
    /// The program builds the store itself and then satisfies its imports, which subscribes it.
    /// </summary>
    public AccessPointStore(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor)
    {
      _eventAggregator = eventAggregator;
      _appSettingsAccessor = appSettingsAccessor;
      _defaultCutoffTimeSpan = DEFAULT_CUTOFF_TIMESPAN;
      ItsCutoffTimeSpan = _defaultCutoffTimeSpan;
      _networkDataCollection = new List<IAccessPoint>();
    }

    /// <summary>
    /// The store as a program's bootstrapper composes it: made over the container's event aggregator and settings
    /// accessor, its imports satisfied, and composed as IAccessPointStore.
    /// </summary>
    public static AccessPointStore Compose(CompositionContainer container)
    {
      var store = new AccessPointStore(container.GetExportedValue<IEventAggregator>(), container.GetExportedValue<IAppSettingsAccessor>());
      container.SatisfyImportsOnce(store);
      container.ComposeExportedValue<IAccessPointStore>(store);
      return store;
    }

    public void OnImportsSatisfied()
    {
      _aggregationToken = _eventAggregator.GetEvent<RawNetworkDataForApStoreEvent>().Subscribe(OnRawNetworkDataForApStore, true);
    }

    /// <summary>
    /// Takes a batch: readings of a known access point go to its history, new BSSIDs become
    /// access points, and access points last read before the cutoff are dropped. The stores
    /// that group access points hear of the changes before ApStoreSentDataEvent goes out.
    /// </summary>
    private void OnRawNetworkDataForApStore(ApStoreEventArgs args)
    {
      List<IAccessPoint> added = new List<IAccessPoint>();
      List<IAccessPoint> removed = new List<IAccessPoint>();
      lock (_networkDataCollectionLock)
      {
        if (args.ItsClearFlag)
        {
          removed.AddRange(_networkDataCollection);
          _networkDataCollection.Clear();
        }
        ItsCutoffTimeSpan = args.ItsTimeSpan > TimeSpan.Zero ? args.ItsTimeSpan : _defaultCutoffTimeSpan;
        ItsCutoffTime = args.ItsHeadTime - ItsCutoffTimeSpan;
        foreach (IRawNetworkData data in args.ItsRawNetworkDataList ?? new List<IRawNetworkData>())
        {
          IAccessPoint known = _networkDataCollection.FirstOrDefault(ap => ap.IsSameAs(data));
          if (known != null)
          {
            known.UpdateHistoricalData(data);
            continue;
          }
          AccessPoint accessPoint = new AccessPoint(data);
          _networkDataCollection.Add(accessPoint);
          added.Add(accessPoint);
        }
        List<IAccessPoint> stale = _networkDataCollection.Where(ap => ap.ItsLastReadTime < ItsCutoffTime).ToList();
        _networkDataCollection.RemoveAll(stale.Contains);
        removed.AddRange(stale);
        foreach (IAccessPoint ap in _networkDataCollection)
        {
          ap.TrimHistoricalDataOlderThan(ItsCutoffTime);
        }
      }
      if (removed.Count > 0)
      {
        _eventAggregator.GetEvent<OldAccessPointsRemovedEvent>().Publish(removed);
      }
      if (added.Count > 0)
      {
        _eventAggregator.GetEvent<NewAccessPointsAvailableEvent>().Publish(added);
      }
      _eventAggregator.GetEvent<ApStoreSentDataEvent>().Publish(args);
    }

    public List<IAccessPoint> GetNetworkDataCollection()
    {
      lock (_networkDataCollectionLock)
      {
        return _networkDataCollection.ToList();
      }
    }

    public List<IAccessPoint> GetOverlappingNetworkDataListForAccessPoint(IAccessPoint ap)
    {
      return GetOverlappingNetworkDataListForChannel(ap.ItsChannelNumber).Where(other => !ReferenceEquals(other, ap)).ToList();
    }

    public List<IAccessPoint> GetCoChannelNetworkDataListForAccessPoint(IAccessPoint ap)
    {
      return GetCoChannelNetworkDataListForChannel(ap.ItsChannelNumber).Where(other => !ReferenceEquals(other, ap)).ToList();
    }

    /// <summary>
    /// Access points on another 2.4 GHz channel at most 4 channels away (their 20 MHz overlap).
    /// </summary>
    public List<IAccessPoint> GetOverlappingNetworkDataListForChannel(uint channel)
    {
      lock (_networkDataCollectionLock)
      {
        return _networkDataCollection.Where(ap => channel <= 14 && ap.ItsChannelNumber <= 14 && ap.ItsChannelNumber != channel
          && Math.Abs((int)ap.ItsChannelNumber - (int)channel) <= 4).ToList();
      }
    }

    public List<IAccessPoint> GetCoChannelNetworkDataListForChannel(uint channel)
    {
      lock (_networkDataCollectionLock)
      {
        return _networkDataCollection.Where(ap => ap.ItsChannelNumber == channel).ToList();
      }
    }

    public IAccessPoint GetAccessPointFromSpecializedCollection(IAccessPoint lookUpAccessPoint)
    {
      lock (_networkDataCollectionLock)
      {
        return _networkDataCollection.FirstOrDefault(ap => ap.ItsBssid.CompareTo(lookUpAccessPoint.ItsBssid) == 0 && ap.ItsSsid == lookUpAccessPoint.ItsSsid);
      }
    }

    public void Reset()
    {
      List<IAccessPoint> removed;
      lock (_networkDataCollectionLock)
      {
        removed = _networkDataCollection.ToList();
        _networkDataCollection.Clear();
      }
      if (removed.Count > 0)
      {
        _eventAggregator.GetEvent<OldAccessPointsRemovedEvent>().Publish(removed);
      }
      // Announced as an empty batch that clears the store, so the groups are rebuilt empty at once.
      _eventAggregator.GetEvent<ApStoreSentDataEvent>().Publish(new ApStoreEventArgs(new List<IRawNetworkData>(), ItsCutoffTimeSpan, true, ItsCutoffTime + ItsCutoffTimeSpan));
    }

    public void Dispose()
    {
      if (_disposed)
      {
        return;
      }
      _disposed = true;
      _eventAggregator.GetEvent<RawNetworkDataForApStoreEvent>().Unsubscribe(_aggregationToken);
    }
  }
}
