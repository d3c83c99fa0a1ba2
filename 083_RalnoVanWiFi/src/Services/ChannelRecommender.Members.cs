using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Services
{
	public partial class ChannelRecommender
	{
		private const uint LastTwoGhzChannel = 14;
		private const uint TwoGhzOverlapDistance = 4;
		private const uint FiveGhzChannelStep = 4;

		/// <summary>
		/// The RF score (utilization) only breaks ties, so it is optional: without a Wi-Spy there is none.
		/// </summary>
		[ImportingConstructor]
		public ChannelRecommender(INetworkDataProvider networkDataProvider, [Import(AllowDefault = true)] IRfScoreCalculator rfScoreCalculator)
		{
			ItsNetworkDataProvider = networkDataProvider;
			ItsRfScoreCalculator = rfScoreCalculator;
			// The 20 MHz channels a radio of each ChannelWidthSupport spans (80+80 as one 80 MHz block).
			RecommendedChannelsByWidth = new uint[] { 1, 2, 4, 8, 4, 16 };
			RecommendedChannelsLoToHi2Point4 = new uint[] { 1, 6, 11 };
			RecommendedChannelsLoToHi5 = new uint[] { 36, 40, 44, 48, 149, 153, 157, 161 };
		}

		/// <summary>
		/// The candidate channel of the radio's band on which the fewest other radios' access points
		/// are heard (co-channel, or overlapping in 2.4 GHz); a lower RF score, then the lower channel,
		/// breaks a tie. A wide 5 GHz radio is offered only the first channel of each block of its
		/// width. Null for a radio with no channel or no member.
		/// </summary>
		public uint? RecommendedChannelForRadio(RadioGroup radio)
		{
			IAccessPoint member = radio == null ? null : radio.ItsMembers.FirstOrDefault();
			if (member == null || radio.ItsChannelList.Count == 0)
			{
				return null;
			}

			bool twoGhz = radio.ItsChannelList.Min <= LastTwoGhzChannel;
			uint span = twoGhz ? 1 : RecommendedChannelsByWidth[(int)member.ItsChannelWidth];
			IEnumerable<uint> candidates = twoGhz
				? RecommendedChannelsLoToHi2Point4
				: RecommendedChannelsLoToHi5.Where((channel, index) => index % span == 0);

			List<uint> othersChannels = ItsNetworkDataProvider.GetAllRadioGroups()
				.Where(group => !ReferenceEquals(group, radio) && group.ItsIdentifier != radio.ItsIdentifier)
				.SelectMany(group => group.ItsMembers.Select(accessPoint => accessPoint.ItsChannelNumber))
				.ToList();

			return candidates
				.OrderBy(candidate => othersChannels.Count(channel => Conflicts(candidate, span, channel)))
				.ThenBy(candidate => ItsRfScoreCalculator == null ? null : ItsRfScoreCalculator.GetRfScoreForChannel(candidate))
				.ThenBy(candidate => candidate)
				.Cast<uint?>()
				.FirstOrDefault();
		}

		/// <summary>
		/// Whether an access point on the given channel shares or overlaps the block of span channels
		/// starting at candidate.
		/// </summary>
		private static bool Conflicts(uint candidate, uint span, uint channel)
		{
			if (candidate <= LastTwoGhzChannel)
			{
				uint distance = candidate > channel ? candidate - channel : channel - candidate;
				return channel <= LastTwoGhzChannel && distance <= TwoGhzOverlapDistance;
			}
			return channel >= candidate && channel < candidate + span * FiveGhzChannelStep;
		}
	}
}
