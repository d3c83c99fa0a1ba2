/*
 * Turns the currently selected network group into label-to-text pairs for the technician report.
 * Collect first checks CanCollect, which needs a selected group with at least one member. It then
 * copies descriptive fields straight off the group and derives the rest: the signal from the first
 * member's recent RSSI history, counts from the overlapping and co-channel groups, an RF score for
 * the first member's channel, and a channel from the recommender. Readings that can be absent fall
 * back to a fixed value instead of leaving the key out.
 */
using RalnoVan.Technician;
using RalnoVan.Technician.Interfaces;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;

[Export(typeof(ITechInfoCollector))]
class NetworkSummaryCollector : ITechInfoCollector
{
  /// <summary>
  /// Returned for both the overlap count and the co-channel count when the related group is null.
  /// </summary>
  private const string NO_OVERLAP_COUNT = "0";

  private readonly INetworkDataProvider mItsNetworkDataProvider;
  private readonly IRfScoreCalculator mItsRfScoreCalculator;
  private readonly ChannelRecommender mItsChannelRecommender;

  [ImportingConstructor]
  internal NetworkSummaryCollector(INetworkDataProvider networkDataProvider,
                                   IRfScoreCalculator rfScoreCalculator,
                                   ChannelRecommender channelRecommender)
  {
    mItsNetworkDataProvider = networkDataProvider;
    mItsRfScoreCalculator = rfScoreCalculator;
    mItsChannelRecommender = channelRecommender;
  }

  public Dictionary<string, string> Collect()
  {
    var toReturn = new Dictionary<string, string>();

    if (CanCollect())
    {
      var currentTimeForRssi = DateTime.Now;
      // Only RSSI samples newer than ten seconds before this call are averaged, so the signal
      // reflects the last ten seconds rather than a single reading.
      var timeForAverageRssi = currentTimeForRssi.Subtract(TimeSpan.FromSeconds(10));

      //Add vendor
      var selectedGroup = mItsNetworkDataProvider.ItsSelectedGroup;
      toReturn.Add(TechMagicStrings.VENDOR_KEY, selectedGroup.ItsVendorString);

      //Add BSSID
      toReturn.Add(TechMagicStrings.MAC_KEY, selectedGroup.ItsMaskedIdentifier);

      //Add SSID
      toReturn.Add(TechMagicStrings.SSID_KEY, selectedGroup.ItsMembersSsids);
      
      //Add Channel
      toReturn.Add(TechMagicStrings.CHANNEL_KEY, selectedGroup.ItsChannelString);

      //Add Security
      toReturn.Add(TechMagicStrings.SECURITY_KEY, string.Join("/", selectedGroup.ItsSecurityList));

      //Add Wi-Fi Signal Strength (RSSI)
      var signalStrength = string.Format("{0}%", GetAverageRssiFromGroupSinceTimeThreshold(selectedGroup, timeForAverageRssi));
      // The average is formatted with the current culture and a percent sign is appended, so
      // samples of 60 and 70 give "65%".
      toReturn.Add(TechMagicStrings.SIGNAL_STRENGTH_KEY, signalStrength);

      //Add Recommended Channel
      toReturn.Add(TechMagicStrings.RECOMMENDED_CHANNEL_KEY, GetRecommendedChannel(selectedGroup));

      //Add Overlap Count
      toReturn.Add(TechMagicStrings.OVERLAPPING_COUNT_KEY, GetOverlapCount(selectedGroup));
      
      //Add Co-Channel Count
      toReturn.Add(TechMagicStrings.COCHANNEL_COUNT_KEY, GetCoChannelCount(selectedGroup));

      //Add RF Utilization for Current Channel
      toReturn.Add(TechMagicStrings.RF_UTILIZATION_KEY, GetRfUtilizationForCurrentChannel(selectedGroup));
    }

    return toReturn;
  }

  private static double GetAverageRssiFromGroupSinceTimeThreshold(INetworkDataGroup group, DateTime threshold)
  {
    // Only the first member's history is used; if it has no samples in the window, or the group
    // has no members, the group's own signal value is reported instead.
    var strongestApInGroup = group.ItsMembers.FirstOrDefault();
    if (strongestApInGroup != null)
    {
      var rssiHistorySinceTimeThreshold = strongestApInGroup.ItsRssiData.GetRssiHistorySinceTimeThreshold(threshold);
      if (rssiHistorySinceTimeThreshold.Any())
      {
        return rssiHistorySinceTimeThreshold.Average(kvp => kvp.Value);
      }
    }

    //If we didn't get anything useful above, just return the RSSI from the signal strength property
    return group.ItsSignal;
  }

  public bool CanCollect()
  {
    var selectedGroup = mItsNetworkDataProvider.ItsSelectedGroup;
    if (selectedGroup != null)
    {
      // A group with no members counts as nothing to collect, so Collect adds no keys for it.
      return selectedGroup.ItsMembers.Any();
    }

    return false;
  }

  private string GetOverlapCount(INetworkDataGroup selectedGroup)
  {
    var overlapCount = selectedGroup.ItsOverlappingHarmonyDataGroup;
    if (overlapCount != null)
    {
      return overlapCount.ItsCount.ToString(CultureInfo.CurrentCulture);
    }

    return NO_OVERLAP_COUNT;
  }
  
  private string GetCoChannelCount(INetworkDataGroup selectedGroup)
  {
    var coChannelCount = selectedGroup.ItsCoChannelHarmonyDataGroup;
    if (coChannelCount != null)
    {
      return coChannelCount.ItsCount.ToString(CultureInfo.CurrentCulture);
    }

    return NO_OVERLAP_COUNT;
  }
  
  private string GetRfUtilizationForCurrentChannel(INetworkDataGroup selectedGroup)
  {
    var member = selectedGroup.ItsMembers.FirstOrDefault();
    if (member != null)
    {
      var settings = member.ItsPhyTypeSettings;
      // A valid underlying primary channel takes precedence over the primary channel for the score
      // lookup.
      uint channel = (settings.ItsUnderlyingPrimaryChannelValid ? settings.ItsUnderlyingPrimaryChannel : settings.ItsPrimaryChannel);

      double? rfScoreForChannel = mItsRfScoreCalculator.GetRfScoreForChannel(channel);
      // When no score comes back, control falls through to the No Wi-Spy text at the end.
      if (rfScoreForChannel.HasValue)
      {
        return rfScoreForChannel.ToString();
      }
    }
    else
    {
      // With no member, the first entry of the group's channel list is used, and First throws if
      // that list is empty.
      uint channel = selectedGroup.ItsChannelList.First();

      double? rfScoreForChannel = mItsRfScoreCalculator.GetRfScoreForChannel(channel);
      if (rfScoreForChannel.HasValue)
      {
        return rfScoreForChannel.ToString();
      }
    }

    return TechMagicStrings.NO_WISPY_MESSAGE;
  }
  
  private string GetRecommendedChannel(INetworkDataGroup selectedGroup)
  {
    // The recommendation comes from the view model's current group cast to RadioGroup, and the
    // cast throws if that group is of another type; a null result yields the move-closer message.
    var recommendedChannel = mItsChannelRecommender.RecommendedChannelForRadio((RadioGroup)mItsNetworkDataProvider.ItsSelectedGroupViewModel.ItsCurrentGroup);
    if (recommendedChannel.HasValue)
    {
      return recommendedChannel.ToString();
    }

    return TechMagicStrings.INVALID_CHANNEL_RECOMMENDATION;
  }

}
