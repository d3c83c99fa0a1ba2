using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public partial class EssidStore
  {
    private SubscriptionToken _oldApToken;

    [ImportingConstructor]
    public EssidStore(IEventAggregator eventAggregator)
    {
      _eventAggregator = eventAggregator;
      _newApToken = _eventAggregator.GetEvent<NewAccessPointsAvailableEvent>().Subscribe(AddAccessPoints, true);
      _oldApToken = _eventAggregator.GetEvent<OldAccessPointsRemovedEvent>().Subscribe(RemoveAccessPoints, true);
    }

    /// <summary>
    /// The groups last built for the views (set by the network data provider).
    /// </summary>
    public List<INetworkDataGroup> NetworkDataGroups { get; set; }

    /// <summary>
    /// The channels the ESSID groups occupy, lowest first.
    /// </summary>
    public List<uint> ItsEssidGroupLschChannels
    {
      get
      {
        List<INetworkDataGroup> groups = NetworkDataGroups ?? new List<INetworkDataGroup>();
        return groups.SelectMany(g => g.ItsChannelList).Distinct().OrderBy(c => c).ToList();
      }
    }

    /// <summary>
    /// One group per network name (and vendor), in name order.
    /// </summary>
    public List<INetworkDataGroup> CreateNetworkDataGroups()
    {
      lock (_essidLock)
      {
        return _EssidAccessPointDictionary.OrderBy(p => p.Key)
          .Select(p => (INetworkDataGroup)new EssidGroup(p.Key.ItsEssidName, p.Value))
          .ToList();
      }
    }

    private void AddAccessPoints(List<IAccessPoint> accessPoints)
    {
      lock (_essidLock)
      {
        foreach (IAccessPoint ap in accessPoints)
        {
          EssidDictionaryKey key = new EssidDictionaryKey(ap);
          List<IAccessPoint> members;
          if (!_EssidAccessPointDictionary.TryGetValue(key, out members))
          {
            members = new List<IAccessPoint>();
            _EssidAccessPointDictionary.Add(key, members);
          }
          members.Add(ap);
        }
      }
    }

    private void RemoveAccessPoints(List<IAccessPoint> accessPoints)
    {
      lock (_essidLock)
      {
        foreach (EssidDictionaryKey key in _EssidAccessPointDictionary.Keys.ToList())
        {
          List<IAccessPoint> members = _EssidAccessPointDictionary[key];
          members.RemoveAll(accessPoints.Contains);
          if (members.Count == 0)
          {
            _EssidAccessPointDictionary.Remove(key);
          }
        }
      }
    }

    public void Dispose()
    {
      _eventAggregator.GetEvent<NewAccessPointsAvailableEvent>().Unsubscribe(_newApToken);
      _eventAggregator.GetEvent<OldAccessPointsRemovedEvent>().Unsubscribe(_oldApToken);
    }

    public partial class EssidDictionaryKey
    {
      public EssidDictionaryKey(string essidName, string vendorName)
      {
        _essidName = essidName ?? string.Empty;
        _vendorName = vendorName ?? string.Empty;
      }

      /// <summary>
      /// The key the store files the access point under.
      /// </summary>
      public EssidDictionaryKey(IAccessPoint ap)
        : this(ap.ItsSsid, ap.ItsVendorName)
      {
      }

      public string ItsEssidName { get { return _essidName; } }

      public int CompareTo(EssidDictionaryKey other)
      {
        int byName = string.CompareOrdinal(_essidName, other._essidName);
        return byName != 0 ? byName : string.CompareOrdinal(_vendorName, other._vendorName);
      }

      public bool Equals(EssidDictionaryKey other)
      {
        return other != null && _essidName == other._essidName && _vendorName == other._vendorName;
      }

      public override bool Equals(object obj)
      {
        return Equals(obj as EssidDictionaryKey);
      }

      public override int GetHashCode()
      {
        return _essidName.GetHashCode() ^ _vendorName.GetHashCode();
      }
    }
  }
}
