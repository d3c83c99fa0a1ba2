/*
 * Draws ESSID groups onto a channel graph. Each access point becomes a skewed rectangle placed by
 * its last-read RSSI and center frequency and colored by its group, with an SSID label beside it.
 * Groups are bucketed by the harmony state of their first member and drawn in layers: safe,
 * confirmed interference, potential interference, unharmonized, then compliance hole, so later
 * layers cover earlier ones. The selected access point is drawn and labelled last, on top of
 * everything. Actual shapes and labels are delegated to a GroupIllustrator built with the same
 * band and priority.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using RalnoVan.Infrastructure.Mac.Helpers;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.WiFi.Converters;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.NetworksPresenter.Mac.UI {
   public class EssidGroupIllustrator : Illustrator {
      //--Members--
      private readonly IEnumerable<INetworkDataGroup> _groups;
      /// <summary>
      /// Supplies both each access point's color within a group and whether it is drawn filled.
      /// </summary>
      private readonly IGroupColorProvider _groupColorProvider;
      private ChannelBand _channelBand;
      protected INetworkDataProvider _networkDataProvider;
      protected GroupIllustrator _groupIllustrator;

      //--Constructors--
      public EssidGroupIllustrator(ChannelBand channelBand, int drawPriority, IEnumerable<INetworkDataGroup> groups, IGroupColorProvider colorProvider, INetworkDataProvider networkDataProvider, IFontDictionaryProvider fontDictionaryProvider) : base(drawPriority, fontDictionaryProvider) {
         _channelBand = channelBand;
         _networkDataProvider = networkDataProvider;
         _groups = groups;
         _groupColorProvider = colorProvider;

         // Does the low-level drawing; this class only decides which access points, in what order
         // and with what color.
         _groupIllustrator = new GroupIllustrator(channelBand, drawPriority, fontDictionaryProvider);
      }

      //--Methods--
      public override void Draw(ICGContext context, DrawingSizeInitializer drawingSizeInitializer) {
         base.Draw(context, drawingSizeInitializer);

         //groups are sorted by the harmony state of their first access point
         var safeGroups = GetGroupsForHarmonyState(HarmonyState.SAFE);
         var complianceHoleGroups = GetGroupsForHarmonyState(HarmonyState.COMPLIANCE_HOLE);
         var potentialInterferenceGroups = GetGroupsForHarmonyState(HarmonyState.POTENTIAL_INTERFERENCE);
         var confirmedInterferenceGroups = GetGroupsForHarmonyState(HarmonyState.CONFIRMED_INTERFERENCE);
         var unharmonizedGroups = GetGroupsForHarmonyState(HarmonyState.UNHARMONIZED);

         foreach (var safeGroup in safeGroups) {
            DrawGroup(safeGroup, safeGroup.ItsMembers, context, drawingSizeInitializer);
         }

         foreach (var confirmedInterferenceGroup in confirmedInterferenceGroups) {
            DrawGroup(confirmedInterferenceGroup, confirmedInterferenceGroup.ItsMembers, context, drawingSizeInitializer);
         }

         foreach (var potentialInterferenceGroup in potentialInterferenceGroups) {
            DrawGroup(potentialInterferenceGroup, potentialInterferenceGroup.ItsMembers, context, drawingSizeInitializer);
         }

         foreach (var unharmonizedGroup in unharmonizedGroups) {
            DrawGroup(unharmonizedGroup, unharmonizedGroup.ItsMembers, context, drawingSizeInitializer);
         }

         var selectedAP = _networkDataProvider.ItsSelectedGroupMember;

         foreach (var complianceHoleGroup in complianceHoleGroups) {
            var members = complianceHoleGroup.ItsMembers;

            // With a selection, compliance-hole groups are copied without the selected access
            // point, since it is drawn once more at the end.
            if (selectedAP != null) {
               members = new BlockingCollection<IAccessPoint>();
               foreach (var member in complianceHoleGroup.ItsMembers.Where(IsNotSelectedAP)) {
                  members.Add(member);
               }
            }

            DrawGroup(complianceHoleGroup, members, context, drawingSizeInitializer);
         }

         //if no selected group, label every access point
         if (_networkDataProvider.ItsSelectedGroupViewModel == null) {
            foreach (var group in _groups) {
               foreach (var accessPoint in group.ItsMembers) {
                  DrawWifiLabelInTopLeftCorner(accessPoint, context, drawingSizeInitializer);
               }
            }
         } else {
            // With a selected group, each non-compliance state labels only one access point per
            // channel, the strongest; see GetAccessPointsWithHarmonyState.
            foreach (var accessPoint in GetAccessPointsWithHarmonyState(HarmonyState.CONFIRMED_INTERFERENCE)) {
               DrawWifiLabelInTopLeftCorner(accessPoint, context, drawingSizeInitializer);
            }

            foreach (var accessPoint in GetAccessPointsWithHarmonyState(HarmonyState.POTENTIAL_INTERFERENCE)) {
               DrawWifiLabelInTopLeftCorner(accessPoint, context, drawingSizeInitializer);
            }

            foreach (var accessPoint in GetAccessPointsWithHarmonyState(HarmonyState.UNHARMONIZED)) {
               DrawWifiLabelInTopLeftCorner(accessPoint, context, drawingSizeInitializer);
            }

            foreach (var accessPoint in GetAccessPointsWithHarmonyState(HarmonyState.COMPLIANCE_HOLE)) {
               if (!accessPoint.Equals(selectedAP)) {
                  DrawWifiLabelInTopLeftCorner(accessPoint, context, drawingSizeInitializer);
               }
            }
         }

         //selected AP is always drawn last
         if (selectedAP != null) {
            var selectedAPGroup = _networkDataProvider.ItsSelectedGroupViewModel.ItsUnderlyingNetworkDataGroup;
            var selectedAPColor = _groupColorProvider.GetAccessPointColor(selectedAP, selectedAPGroup).ToCGColor();
            DrawAccessPoint(selectedAPColor, selectedAP, context, drawingSizeInitializer);

            DrawWifiLabelInTopLeftCorner(selectedAP, context, drawingSizeInitializer);
         }
      }

      private IEnumerable<INetworkDataGroup> GetGroupsForHarmonyState(HarmonyState targetHarmonyState) {
         // The first member stands for the whole group; an empty group returns false.
         bool Harmonizer(INetworkDataGroup dataGroup) {
            var representativeAccessPoint = dataGroup.ItsMembers.FirstOrDefault();
            return representativeAccessPoint != null && representativeAccessPoint.ItsHarmonyState == targetHarmonyState;
         }

         // ToList evaluates the filter once, so the result does not follow later changes to
         // _groups.
         return _groups.Where(Harmonizer).ToList();
      }

      private IEnumerable<IAccessPoint> GetAccessPointsWithHarmonyState(HarmonyState targetHarmonyState) {
         bool HarmonizationCheck(IAccessPoint accessPoint) {
            return accessPoint.ItsHarmonyState == targetHarmonyState;
         }

         var groupMembers = new List<IAccessPoint>();

         foreach (var group in _groups) {
            groupMembers.AddRange(group.ItsMembers.Where(HarmonizationCheck));
         }

         // Compliance-hole access points are all returned, without the per-channel reduction
         // below.
         if (targetHarmonyState == HarmonyState.COMPLIANCE_HOLE) {
            return groupMembers;
         }

         // Keeps one access point per channel number: the one with the highest last-read RSSI. For
         // example, on channel 36 with -70 and -60, the -60 one is kept. On a tie, the one seen
         // first stays.
         var accessPointsPerChannel = new Dictionary<uint, IAccessPoint>();

         foreach (var accessPoint in groupMembers) {
            var accessPointChannel = accessPoint.ItsChannelNumber;
            accessPointsPerChannel.TryGetValue(accessPointChannel, out IAccessPoint currentBestAccessPoint);

            if (currentBestAccessPoint == null) {
               accessPointsPerChannel[accessPointChannel] = accessPoint;
            }
            else if (accessPoint.ItsRssiData.ItsLastReadRssi > currentBestAccessPoint.ItsRssiData.ItsLastReadRssi) {
               accessPointsPerChannel[accessPointChannel] = accessPoint;
            }
         }

         return accessPointsPerChannel.Values;
      }

      private void DrawGroup(INetworkDataGroup group, BlockingCollection<IAccessPoint> accessPoints, ICGContext context, DrawingSizeInitializer drawingSizeInitializer) {
         // An empty collection, such as a compliance-hole group whose only member is the selected
         // one, draws nothing.
         if (accessPoints.Count == 0) {
            return;
         }

         foreach (var accessPoint in accessPoints) {
            var color = _groupColorProvider.GetAccessPointColor(accessPoint, group).ToCGColor();
            DrawAccessPoint(color, accessPoint, context, drawingSizeInitializer);
         }
      }

      private void DrawAccessPoint(CoreGraphics.CGColor color, IAccessPoint accessPoint, ICGContext context, DrawingSizeInitializer drawingSizeInitializer) {
         bool drawFilled = _groupColorProvider.GetAccessPointFillBool(accessPoint);

         // && binds tighter than ||. Channels above 14 are skipped on a 2.4 GHz graph and channels
         // up to 14 on a 5 GHz graph; for example, channel 36 on TwoPointFourGhz returns here. Any
         // other band shows every channel.
         if (accessPoint.ItsChannelNumber > 14 && (_channelBand == ChannelBand.TwoPointFourGhz) ||
            accessPoint.ItsChannelNumber < 15 && (_channelBand == ChannelBand.FiveGhz)) {
            return; //Filter out incompatible channel band
         }

         PhyTypeSettings settings = accessPoint.ItsPhyTypeSettings;
         // Ac and VHT access points use the AC rectangle variant; the other phy types use the
         // plain one. Both get the same center frequency and width from ChannelConverter.
         bool isAC = (settings.ItsPhyType == WlanPhyType.Ac || settings.ItsPhyType == WlanPhyType.VHT);
         bool isComplianceHole = (accessPoint.ItsHarmonyState == HarmonyState.COMPLIANCE_HOLE);
         // Passed through so the group illustrator can style shapes differently while a group is
         // selected.
         bool hasSelectedGroupViewModel = (_networkDataProvider.ItsSelectedGroupViewModel != null);

         if (isAC) {
            _groupIllustrator.DrawAccessPointAcSkewedRectangle(
               accessPoint.ItsRssiData.ItsLastReadRssi,
               ChannelConverter.ChannelToCenterFrequencyMhz(settings),
               color,
               hasSelectedGroupViewModel,
               isComplianceHole,
               drawFilled,
               ChannelConverter.ChannelToChannelWidthMhz(settings),
               context,
               drawingSizeInitializer
            );
         } else {
            _groupIllustrator.DrawAccessPointSkewedRectangle(
               accessPoint.ItsRssiData.ItsLastReadRssi,
               ChannelConverter.ChannelToCenterFrequencyMhz(settings),
               color,
               hasSelectedGroupViewModel,
               isComplianceHole,
               drawFilled,
               ChannelConverter.ChannelToChannelWidthMhz(settings),
               context,
               drawingSizeInitializer
            );
         }
      }

      private void DrawWifiLabelInTopLeftCorner(IAccessPoint accessPoint, ICGContext context, DrawingSizeInitializer drawingSizeInitializer) {
         // Same band filter as DrawAccessPoint, so labels never appear for shapes that were
         // skipped.
         if (accessPoint.ItsChannelNumber > 14 && (_channelBand == ChannelBand.TwoPointFourGhz) ||
            accessPoint.ItsChannelNumber < 15 && (_channelBand == ChannelBand.FiveGhz)) {
            return; //Filter out incompatible channel band
         }

         bool Query(INetworkDataGroup group) => group.ItsMembers.Contains(accessPoint);
         // The label takes the color of the first group that contains the access point; an access
         // point in no group gets no label.
         var dataGroupContainingAccessPoint = _groups.FirstOrDefault(Query);

         if (dataGroupContainingAccessPoint == null) {
            return;
         }
         var accessPointColor = _groupColorProvider.GetAccessPointColor(accessPoint, dataGroupContainingAccessPoint).ToCGColor();

         float channelFrequency = ChannelConverter.ChannelToCenterFrequencyMhz(accessPoint.ItsPhyTypeSettings);
         _groupIllustrator.DrawWiFiLabelInTopLeftCorner(accessPoint.ItsSsid, accessPoint.ItsRssiData.ItsLastReadRssi, channelFrequency, accessPointColor, context, drawingSizeInitializer);
      }

      private bool IsNotSelectedAP(IAccessPoint ap) {
         // Compared against the provider's current selected member at call time.
         return !ap.Equals(_networkDataProvider.ItsSelectedGroupMember);
      }
   }
}
