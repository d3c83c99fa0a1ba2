using System.Linq;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Services;
using Xunit;

namespace RalnoVan.Tests.WiFi
{
	public class WiFiNamesRulesTests
	{
		[Fact]
		public void ChannelsByBandSplitTheAllTableAtTheBandEdges()
		{
			var two = ChannelFactory.GetChannelsByBand(ChannelBand.TwoGhz, false);
			var five = ChannelFactory.GetChannelsByBand(ChannelBand.FiveGhz, false);
			var six = ChannelFactory.GetChannelsByBand(ChannelBand.SixGhz, false);

			Assert.Equal(14, two.Count);
			Assert.Equal(new[] { 5180f, 5825f }, new[] { five.First().ItsCenterFreqMhz, five.Last().ItsCenterFreqMhz });
			Assert.Equal(5955f, six.First().ItsCenterFreqMhz);
			Assert.Equal(ChannelFactory.GetPartialChannelsWithRange(ChannelBand.All, 0, 10000).Count, two.Count + five.Count + six.Count);
		}

		[Fact]
		public void RetryIsTheFourthBitOfTheFrameControlFlags()
		{
			Assert.True(new PacketMetaData { Payload = new byte[] { 0x08, 0x08 } }.IsRetry());
			Assert.False(new PacketMetaData { Payload = new byte[] { 0x08, 0x01 } }.IsRetry());
			Assert.False(new PacketMetaData { Payload = new byte[] { 0x08 } }.IsRetry());
		}
	}
}
