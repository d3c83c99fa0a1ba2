using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Services
{
	public partial class ChannelRecommender
	{
		/// <summary>
		/// The RF score comes from a spectrum device's calculator, which not every program has.
		/// </summary>
		[ImportingConstructor]
		public ChannelRecommender(INetworkDataProvider networkDataProvider, ILinkScoreCalculator linkScoreCalculator,
			[Import(AllowDefault = true)] IRfScoreCalculator rfScoreCalculator)
		{
			ItsNetworkDataProvider = networkDataProvider;
			ItsLinkScoreCalculator = linkScoreCalculator;
			ItsRfScoreCalculator = rfScoreCalculator;
			// 5 GHz bonded radios: the lower channel of each 40 MHz pair.
			RecommendedChannelsByWidth = new uint[] { 36, 44, 52, 60, 100, 108, 116, 124, 132, 140, 149, 157 };
			RecommendedChannelsLoToHi2Point4 = new uint[] { 1, 6, 11 };
			RecommendedChannelsLoToHi5 = new uint[] { 36, 40, 44, 48, 52, 56, 60, 64, 100, 104, 108, 112, 116, 120, 124, 128, 132, 136, 140, 144, 149, 153, 157, 161, 165 };
		}

		/// <summary>
		/// The candidate channel of the radio's band (and width, in 5 GHz) with the best combined
		/// score; the lowest such channel on a tie. Null for a radio with no access point or in a
		/// band with no candidates (6 GHz, unknown).
		/// </summary>
		public uint? RecommendedChannelForRadio(RadioGroup radio)
		{
			IAccessPoint accessPoint = radio == null ? null : radio.ItsMembers.FirstOrDefault();
			if (accessPoint == null)
			{
				return null;
			}
			uint[] candidates;
			switch (accessPoint.ItsPhyTypeSettings.ChannelBand)
			{
				case ChannelBand.TwoGhz:
					candidates = RecommendedChannelsLoToHi2Point4;
					break;
				case ChannelBand.FiveGhz:
					candidates = accessPoint.ItsPhyTypeSettings.ItsChannelWidth == ChannelWidthSupport.Twenty
						? RecommendedChannelsLoToHi5
						: RecommendedChannelsByWidth;
					break;
				default:
					return null;
			}
			uint? best = null;
			double bestScore = double.MinValue;
			foreach (uint channel in candidates)
			{
				ChannelScoreInfo score = ItsLinkScoreCalculator.CalculateLinkScoreForAccessPoint(accessPoint, channel);
				score.ItsRfScore = ItsRfScoreCalculator == null ? null : ItsRfScoreCalculator.GetRfScoreForChannel(channel);
				if (score.ItsRfScore.HasValue)
				{
					score.ItsCombinedScore = (score.ItsWifiScore + score.ItsRfScore.Value) / 2;
				}
				if (score.ItsCombinedScore > bestScore)
				{
					bestScore = score.ItsCombinedScore;
					best = channel;
				}
			}
			return best;
		}
	}
}
