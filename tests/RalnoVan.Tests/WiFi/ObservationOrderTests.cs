using System.Collections.Generic;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFiAnalytics.Enums;
using RalnoVan.WiFiAnalytics.Models;
using Xunit;

namespace RalnoVan.Tests.WiFi
{
	/// <summary>
	/// The order the network analysis lists its observations in: band first, then type, and of two
	/// alike the one carrying metadata first; a missing observation sorts last.
	/// </summary>
	public class ObservationOrderTests
	{
		[Fact]
		public void ObservationsSortByBandBeforeTypeAndMetadataFirst()
		{
			var fiveGhz = new Observation(ObservationType.SecurityMismatch, ChannelBand.FiveGHz);
			var plain24 = new Observation(ObservationType.TooMuchBandCoverage, ChannelBand.TwoPointFourGHz);
			var withData24 = new Observation(ObservationType.TooMuchBandCoverage, ChannelBand.TwoPointFourGHz, "ap-1", null);

			var list = new List<Observation> { fiveGhz, plain24, withData24 };
			list.Sort();

			Assert.Equal(new[] { withData24, plain24, fiveGhz }, list);
			Assert.Equal(-1, fiveGhz.CompareTo(null));
			Assert.Equal(ObservationPriority.VeryHigh, fiveGhz.ItsPriority);
			Assert.Equal(ObservationPriority.High, plain24.ItsPriority);
		}
	}
}
