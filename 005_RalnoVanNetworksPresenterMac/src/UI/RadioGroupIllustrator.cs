/*
 * Draws the channel chart for one band. First it draws a shape for each group whose first member's
 * harmony state is Bluetooth, Noise, Neighbor, Interferer or Microwave, then it draws the name
 * labels. Shapes are drawn in that state order, so later states paint over earlier ones. With
 * nothing selected, every group in the collection gets a label. With a group selected, each
 * non-microwave state labels only its strongest group per channel. One GroupIllustrator built for
 * the same band does the geometry and text layout.
 */
using CoreGraphics;
using RalnoVan.Infrastructure.Mac.Helpers;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.WiFi.Converters;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
    public class RadioGroupIllustrator : Illustrator
    {
        private readonly IEnumerable<INetworkDataGroup> _groups;
        private readonly IGroupColorProvider _colorProvider;
        protected INetworkDataProvider _networkDataProvider;
        protected GroupIllustrator _groupIllustrator;

        private ChannelBand _channelBand;

        public RadioGroupIllustrator(ChannelBand channelBand, int drawPriority, IEnumerable<INetworkDataGroup> groups, IGroupColorProvider colorProvider, INetworkDataProvider networkDataProvider, IFontDictionaryProvider fontDictionaryProvider) : base(drawPriority, fontDictionaryProvider)
        {
            _channelBand = channelBand;
            _networkDataProvider = networkDataProvider;
            _groups = groups;
            _colorProvider = colorProvider;
            // Built once with the same band, so label clamping follows that band's y-axis
            // alignment. It refreshes its own scale fields on every call.
            _groupIllustrator = new GroupIllustrator(channelBand, drawPriority, fontDictionaryProvider);
        }

        public override void Draw(RalnoVan.NetworksPresenter.Mac.Services.ICGContext context, RalnoVan.NetworksPresenter.Mac.Services.DrawingSizeInitializer drawingSizeInitializer)
        {
            base.Draw(context, drawingSizeInitializer);

            var bluetooth = GroupsByHarmonyStateFrom(HarmonyState.Bluetooth);
            var interferer = GroupsByHarmonyStateFrom(HarmonyState.Interferer);
            var neighbor = GroupsByHarmonyStateFrom(HarmonyState.Neighbor);
            var noise = GroupsByHarmonyStateFrom(HarmonyState.Noise);
            var microwave = GroupsByHarmonyStateFrom(HarmonyState.Microwave);

            foreach (var group in bluetooth)
            {
                DrawShape(group, context, drawingSizeInitializer);
            }

            foreach (var group in noise)
            {
                DrawShape(group, context, drawingSizeInitializer);
            }

            foreach (var group in neighbor)
            {
                DrawShape(group, context, drawingSizeInitializer);
            }

            foreach (var group in interferer)
            {
                DrawShape(group, context, drawingSizeInitializer);
            }

            foreach (var group in microwave)
            {
                DrawShape(group, context, drawingSizeInitializer);
            }

            if (_networkDataProvider.ItsSelectedGroupViewModel == null)//if no access point is selected we want to show everything
            {
                // This loop labels _groups directly, so groups whose state matched none of the
                // five lists also get a label, though they got no shape.
                foreach (var group in _groups)
                {
                    DrawText(group, context, drawingSizeInitializer);
                }
            }
            else
            {
                // Labels go in the order noise, bluetooth, neighbor, interferer, microwave, which
                // differs from the shape order. Microwave groups are all labeled, without the
                // per-channel filter.
                foreach (var group in CreatePolicyForOverlappingText(noise).Values) //only show the strongest overlapping signal
                {
                    DrawText(group, context, drawingSizeInitializer);
                }

                foreach (var group in CreatePolicyForOverlappingText(bluetooth).Values)
                {
                    DrawText(group, context, drawingSizeInitializer);
                }

                foreach (var group in CreatePolicyForOverlappingText(neighbor).Values)
                {
                    DrawText(group, context, drawingSizeInitializer);
                }

                foreach (var group in CreatePolicyForOverlappingText(interferer).Values)
                {
                    DrawText(group, context, drawingSizeInitializer);
                }

                foreach (var group in microwave)
                {
                    DrawText(group, context, drawingSizeInitializer);
                }
            }
            
        }

        /// <summary>
        /// Classifies a group by its first member only. A group with no members matches no state.
        /// </summary>
        private IList<INetworkDataGroup> GroupsByHarmonyStateFrom(HarmonyState type)
        {
            return _groups.Where(gp => gp.ItsMembers.FirstOrDefault() != null && gp.ItsMembers.FirstOrDefault().ItsHarmonyState == type).ToList();
        }

        private void DrawShape(INetworkDataGroup group, ICGContext context, DrawingSizeInitializer drawingSizeInitializer)
        {
            var colorCg = _colorProvider.GetColorBrush(group).ToCGColor();
            var member = group.ItsMembers.FirstOrDefault();

            if (member == null)
                return;

            var phyType = member.ItsPhyTypeSettings;
            var fill = _colorProvider.GetAccessPointFillBool(member);

            // Band filter: channels above 14 are skipped on the 2.4 GHz chart and channels below
            // 15 on the 5 GHz chart; any other band shows all channels. DrawText repeats the same
            // test.
            if ((member.ItsChannelNumber > 14 && _channelBand == ChannelBand.TwoPointFourGhz)
                || (member.ItsChannelNumber < 15 && _channelBand == ChannelBand.FiveGhz))
            {
                return;
            }

            var frequency = ChannelConverter.ChannelToCenterFrequencyMhz(phyType);
            var channelWidth = ChannelConverter.ChannelToChannelWidthMhz(phyType);
            // Passed as the isPacket argument, so while any group is selected a microwave shape
            // gets the 4-point outline.
            var microwaveFlag = member.ItsHarmonyState == HarmonyState.Microwave;
            var selectOn = _networkDataProvider.ItsSelectedGroupViewModel != null;

            // DSSS and OFDM PHY types get the curved outline; every other type gets the straight
            // trapezoid.
            if (phyType.ItsPhyType == WlanPhyType.DSSS || phyType.ItsPhyType == WlanPhyType.OFDM)
            {
                _groupIllustrator.DrawCurveFromMHOrWiSpy((int)group.ItsSignal, frequency, colorCg, selectOn, microwaveFlag, fill, channelWidth, context, drawingSizeInitializer);
            }
            else
            {
                _groupIllustrator.DrawTrapezoidFromNewOffice((int)group.ItsSignal, frequency, colorCg, selectOn, microwaveFlag, fill, channelWidth, context, drawingSizeInitializer);
            }
        }

        private void DrawText(INetworkDataGroup group, ICGContext context, DrawingSizeInitializer drawingSizeInitializer)
        {
            var member = group.ItsMembers.FirstOrDefault();

            if (member == null)
                return;

            if ((member.ItsChannelNumber > 14 && _channelBand == ChannelBand.TwoPointFourGhz)
             || (member.ItsChannelNumber < 15 && _channelBand == ChannelBand.FiveGhz))
            {
                return;
            }

            var colorCG = _colorProvider.GetColorBrush(group).ToCGColor();
            var frequency = ChannelConverter.ChannelToCenterFrequencyMhz(member.ItsPhyTypeSettings);
            var displayedText = group.ItsMaskedIdentifier;

            _groupIllustrator.DrawStringForGraph(displayedText, (int)group.ItsSignal, frequency, colorCG, context, drawingSizeInitializer);
        }

        /// <summary>
        /// Keys each group by its first member's channel number and keeps the group with the
        /// highest ItsSignal per channel; on a tie the group seen first stays. Example: groups on
        /// channel 6 at -70 and -50 leave only the -50 group. Groups without members are left out.
        /// </summary>
        private IDictionary<uint, INetworkDataGroup> CreatePolicyForOverlappingText(IEnumerable<INetworkDataGroup> groups)
        {
            var seenGroups = new Dictionary<uint, INetworkDataGroup>();
            foreach (var group in groups)//we will calculate for every index, since lists are not always sorted(group.ItsMembers[0].ItsChannelNumber)
            {
                var member = group.ItsMembers.FirstOrDefault();
                if (member != null)
                {
                    var channel = member.ItsChannelNumber;
                    INetworkDataGroup testGroup;
                    // For a channel not seen yet, TryGetValue leaves testGroup null, and the next
                    // check stores the current group.
                    seenGroups.TryGetValue(channel, out testGroup);
                    if (testGroup == null)
                    {
                        seenGroups[channel] = group;
                    }
                    else if (group.ItsSignal > testGroup.ItsSignal)
                    {
                        seenGroups[channel] = group;
                    }
                }
            }

            return seenGroups;
        }
    }
}
