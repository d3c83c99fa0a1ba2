/*
 * MEF-exported recommender that holds a network data provider and the link and RF score
 * calculators. It also holds fixed channel arrays: recommended channels by width, and low-to-high
 * orders for 2.4 GHz and for 5 GHz.
 */
using System.ComponentModel.Composition;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Services
{
	[Export]
	public partial class ChannelRecommender
	{
		private readonly INetworkDataProvider ItsNetworkDataProvider;
		private readonly ILinkScoreCalculator ItsLinkScoreCalculator;
		private readonly IRfScoreCalculator ItsRfScoreCalculator;

		private readonly uint[] RecommendedChannelsByWidth;
		private readonly uint[] RecommendedChannelsLoToHi2Point4;
		private readonly uint[] RecommendedChannelsLoToHi5;
	}
}
