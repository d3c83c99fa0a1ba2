using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public partial class RadioStore
  {
    private SubscriptionToken _oldApToken;

    [ImportingConstructor]
    public RadioStore(IEventAggregator eventAggregator)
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
    /// One group per radio, band and frequency.
    /// </summary>
    public List<INetworkDataGroup> CreateNetworkDataGroups()
    {
      lock (_radioLock)
      {
        return _RadioAccessPointDictionary.OrderBy(p => p.Key)
          .Select(p => (INetworkDataGroup)new RadioGroup(p.Value[0].ItsBssid, p.Value))
          .ToList();
      }
    }

    private void AddAccessPoints(List<IAccessPoint> accessPoints)
    {
      lock (_radioLock)
      {
        foreach (IAccessPoint ap in accessPoints)
        {
          RadioDictionaryKey key = new RadioDictionaryKey(ap);
          List<IAccessPoint> members;
          if (!_RadioAccessPointDictionary.TryGetValue(key, out members))
          {
            members = new List<IAccessPoint>();
            _RadioAccessPointDictionary.Add(key, members);
          }
          members.Add(ap);
        }
      }
    }

    private void RemoveAccessPoints(List<IAccessPoint> accessPoints)
    {
      lock (_radioLock)
      {
        foreach (RadioDictionaryKey key in _RadioAccessPointDictionary.Keys.ToList())
        {
          List<IAccessPoint> members = _RadioAccessPointDictionary[key];
          members.RemoveAll(accessPoints.Contains);
          if (members.Count == 0)
          {
            _RadioAccessPointDictionary.Remove(key);
          }
        }
      }
    }

    /// <summary>
    /// One access point (the first) of each other radio whose access point is co-channel to the
    /// selection, as the harmony state calculator marked it.
    /// </summary>
    public List<IAccessPoint> GetRepresentativeCoApsList(RadioGroup radioGroup)
    {
      return GetRepresentatives(radioGroup, HarmonyState.CoChannel);
    }

    /// <summary>
    /// One access point (the first) of each other radio whose access point overlaps the
    /// selection, as the harmony state calculator marked it.
    /// </summary>
    public List<IAccessPoint> GetRepresentativeOverlappingApsList(RadioGroup radioGroup)
    {
      return GetRepresentatives(radioGroup, HarmonyState.Overlapping);
    }

    private List<IAccessPoint> GetRepresentatives(RadioGroup radioGroup, HarmonyState state)
    {
      lock (_radioLock)
      {
        return _RadioAccessPointDictionary.Values
          .Select(members => members.FirstOrDefault(ap => ap.ItsHarmonyState == state))
          .Where(ap => ap != null && !radioGroup.ItsMembers.Contains(ap))
          .ToList();
      }
    }

    public void Dispose()
    {
      _eventAggregator.GetEvent<NewAccessPointsAvailableEvent>().Unsubscribe(_newApToken);
      _eventAggregator.GetEvent<OldAccessPointsRemovedEvent>().Unsubscribe(_oldApToken);
    }

    public partial class RadioDictionaryKey
    {
      public RadioDictionaryKey(ulong radioSqueeze, ChannelBand channelBand, int frequency)
      {
        _radioSqueeze = radioSqueeze;
        _channelBand = channelBand;
        _frequency = frequency;
      }

      /// <summary>
      /// The key the store files the access point under.
      /// </summary>
      public RadioDictionaryKey(IAccessPoint ap)
        : this(ap.ItsBssid.ItsUlongRadioValue, ap.ItsPhyTypeSettings.ChannelBand, ap.ItsFrequency)
      {
      }

      public int CompareTo(RadioDictionaryKey other)
      {
        int byRadio = _radioSqueeze.CompareTo(other._radioSqueeze);
        if (byRadio != 0)
        {
          return byRadio;
        }
        int byBand = _channelBand.CompareTo(other._channelBand);
        return byBand != 0 ? byBand : _frequency.CompareTo(other._frequency);
      }

      public bool Equals(RadioDictionaryKey other)
      {
        return other != null && CompareTo(other) == 0;
      }

      public override bool Equals(object obj)
      {
        return Equals(obj as RadioDictionaryKey);
      }

      public override int GetHashCode()
      {
        return _radioSqueeze.GetHashCode() ^ ((int)_channelBand << 16) ^ _frequency;
      }
    }
  }
}
