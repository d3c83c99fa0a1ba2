using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public abstract partial class AbstractNetworkDataGroup
  {
    /// <summary>
    /// 2.4 GHz channels are 5 MHz apart and 20 MHz wide, so channels up to this far apart
    /// overlap.
    /// </summary>
    private const uint TWO_GHZ_OVERLAP_DISTANCE = 4;
    private const uint LAST_TWO_GHZ_CHANNEL = 14;

    /// <summary>
    /// Sum of the members' client counts; null when no member reports one.
    /// </summary>
    public int? ItsClientCount { get; protected set; }

    /// <summary>
    /// Takes the members and works out the values shown for the whole group.
    /// </summary>
    protected AbstractNetworkDataGroup(string identifier, IEnumerable<IAccessPoint> members)
    {
      ItsIdentifier = identifier;
      ItsMembers = new BlockingCollection<IAccessPoint>();
      foreach (IAccessPoint member in members)
      {
        ItsMembers.Add(member);
      }
      List<IAccessPoint> list = ItsMembers.ToList();
      ItsNumberOfMembers = list.Count;
      ItsChannelList = new SortedSet<uint>(list.Select(m => m.ItsChannelNumber));
      ItsChannelString = string.Join(", ", ItsChannelList);
      ItsMaxDataRate = list.Count > 0 ? list.Max(m => m.ItsMaxDataRate) : 0;
      ItsMinDataRate = list.Count > 0 ? list.Min(m => m.ItsMinDataRate) : 0;
      ItsMemberConnectedFlag = list.Any(m => m.ItsConnectedFlag);
      List<int> clientCounts = list.Where(m => m.ItsPhyTypeSettings.ItsClientCount.HasValue).Select(m => m.ItsPhyTypeSettings.ItsClientCount.Value).ToList();
      ItsClientCount = clientCounts.Count > 0 ? clientCounts.Sum() : (int?)null;
      ItsSecurityList = new SortedSet<string>(list.Where(m => !string.IsNullOrEmpty(m.ItsSecurityString)).Select(m => m.ItsSecurityString));
      ItsSignal = list.Count > 0 ? list.Max(m => m.ItsRssiData.ItsLastReadRssi) : float.NegativeInfinity;
      ItsPhyTypes = list.SelectMany(m => m.ItsPhyTypes).Distinct().OrderBy(p => p, StringComparer.Ordinal).ToList();
      ItsProtectionEnabledFlag = list.Any(m => m.ItsPhyTypeSettings.ItsProtectionEnabledFlag);
      ItsBroadcastBufferedFramesFlag = list.Any(m => m.ItsPhyTypeSettings.ItsBroadcastBufferedFramesFlag);
      ItsDataBufferedFramesFlag = list.Any(m => m.ItsPhyTypeSettings.ItsDataBufferedFramesFlag);
      SetMembersString();
      ItsMaskedIdentifier = ConvertIdentifierToMaskedIdentifier();
    }

    /// <summary>
    /// Members of the other groups on one of this group's channels are co-channel; on a
    /// different 2.4 GHz channel within the overlap distance they are overlapping. The
    /// strongest group of each set is the one with the highest signal.
    /// </summary>
    protected void SetHarmonyInfoFromChannels(IList<INetworkDataGroup> data)
    {
      List<INetworkDataGroup> others = data.Where(g => !ReferenceEquals(g, this)).ToList();
      List<INetworkDataGroup> coChannelGroups = new List<INetworkDataGroup>();
      List<INetworkDataGroup> overlappingGroups = new List<INetworkDataGroup>();
      List<IAccessPoint> coChannelAps = new List<IAccessPoint>();
      List<IAccessPoint> overlappingAps = new List<IAccessPoint>();
      foreach (INetworkDataGroup group in others)
      {
        foreach (IAccessPoint ap in group.ItsMembers)
        {
          if (ItsChannelList.Contains(ap.ItsChannelNumber))
          {
            coChannelAps.Add(ap);
            coChannelGroups.Add(group);
          }
          else if (ItsChannelList.Any(c => Overlaps(c, ap.ItsChannelNumber)))
          {
            overlappingAps.Add(ap);
            overlappingGroups.Add(group);
          }
        }
      }
      ItsCoChannelHarmonyDataGroup = new HarmonyDataGroup(coChannelAps, coChannelGroups.OrderByDescending(g => g.ItsSignal).FirstOrDefault());
      ItsOverlappingHarmonyDataGroup = new HarmonyDataGroup(overlappingAps, overlappingGroups.OrderByDescending(g => g.ItsSignal).FirstOrDefault());
    }

    private static bool Overlaps(uint channel, uint otherChannel)
    {
      if (channel > LAST_TWO_GHZ_CHANNEL || otherChannel > LAST_TWO_GHZ_CHANNEL || channel == otherChannel)
      {
        return false;
      }
      uint distance = channel > otherChannel ? channel - otherChannel : otherChannel - channel;
      return distance <= TWO_GHZ_OVERLAP_DISTANCE;
    }
  }
}
