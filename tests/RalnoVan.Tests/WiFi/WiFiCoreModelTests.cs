using System;
using System.Linq;
using RalnoVan.WiFi.Core;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Core.Services;
using MacAddress = RalnoVan.WiFi.Models.MacAddress;
using Xunit;

namespace RalnoVan.Tests.WiFi
{
	/// <summary>
	/// Rules of the Wi-Fi detail model (RalnoVan.WiFi.Core) that the capture and analytics jobs
	/// rest on: channel tables per region, channel identity, ESSID aggregation of its BSSIDs,
	/// channel air time, and the BSSID address relations used to group access points.
	/// </summary>
	public class WiFiCoreModelTests
	{
		[Fact]
		public void RegionChannelSetsDropOnlyTheChannelsTheRegionForbids()
		{
			var canada = WiFiChannelSetBuilder.Build("ca");
			Assert.DoesNotContain(canada, c => c.ChannelNumber == 14);
			Assert.DoesNotContain(canada, c => c.ChannelNumber == 177 && c.ChannelFreqMhz < 5950);
			Assert.Contains(canada, c => c.ChannelNumber == 177 && c.ChannelFreqMhz == 5950 + 5 * 177);

			var israel = WiFiChannelSetBuilder.Build("IL");
			Assert.Contains(israel, c => c.ChannelNumber == 64);
			Assert.DoesNotContain(israel, c => c.ChannelNumber >= 100 && c.ChannelFreqMhz < 5950);
			Assert.DoesNotContain(israel, c => c.ChannelFreqMhz >= 5950);

			var japan = WiFiChannelSetBuilder.Build("JP");
			Assert.Contains(japan, c => c.ChannelNumber == 14);
			Assert.Contains(japan, c => c.ChannelNumber == 140);
			Assert.DoesNotContain(japan, c => c.ChannelNumber == 149 && c.ChannelFreqMhz < 5950);
		}

		[Fact]
		public void ChannelsAreEqualByNumberAndFrequencySoNewOnesFindTheTableEntries()
		{
			var table = WiFiChannelSetBuilder.Build("US");
			Assert.Contains(new Channel(6, ChannelBand.TwoGhz), table);
			Assert.Equal(2437f, new Channel(6, ChannelBand.TwoGhz).ChannelFreqMhz);
			Assert.Equal(2484f, Channel.CenterFrequency(14, ChannelBand.TwoPointFourGHz));
			Assert.Equal(ChannelBand.SixGHz, Channel.BandOfFrequency(Channel.CenterFrequency(37, ChannelBand.SixGHz)));
			Assert.NotEqual(new Channel(1, ChannelBand.SixGHz), new Channel(1, ChannelBand.TwoGhz));
			Assert.Same(Channel.GetChannel(36, ChannelBand.FiveGhz), WiFiChannelSetBuilder.All5GHzChannels.First(c => c.ChannelNumber == 36));
			Assert.Null(Channel.GetChannel(15, ChannelBand.TwoGhz));
		}

		[Fact]
		public void EveryTableChannelIsFoundAgainByItsNumberAndBand()
		{
			// as the capture files a heard frame: by the number and band of the table channel of its frequency
			Assert.All(WiFiChannelSetBuilder.AllWiFiChannels, c => Assert.Same(c, Channel.GetChannel(c.ChannelNumber, c.Band)));
		}

		[Fact]
		public void EssidUpdateTakesStrongestSignalsPerBandAndCountsItsBssidsAndClients()
		{
			var now = new DateTime(2026, 1, 1, 12, 0, 0);
			var essid = new EssidDetails("Office");
			var a = Bssid("00:11:22:33:44:50", 6, ChannelBand.TwoGhz, -60, now.AddSeconds(-5));
			var b = Bssid("00:11:22:33:44:51", 36, ChannelBand.FiveGhz, -45, now.AddSeconds(-1));
			var c = Bssid("00:11:22:33:44:52", 11, ChannelBand.TwoGhz, -70, now.AddSeconds(-3));
			var client = new ClientDetails(new MacAddress("aa:bb:cc:00:00:01"), "x");
			client.ItsLastSeenDateTime = now.AddSeconds(-2);
			a.ItsClientCollection[client.ItsMacAddress.Value] = client;
			essid.AddBssid(a);
			essid.AddBssid(b);
			essid.AddBssid(c);
			essid.AddBssid(a);

			essid.Update(now);

			Assert.Equal(3, essid.ItsBssCount);
			Assert.Equal(-45, essid.ItsMaxRssi);
			Assert.Equal(-60, essid.ItsSecondMaxRssi);
			Assert.Equal(-60, essid.ItsMaxTwoFourGhzRssi);
			Assert.Equal(-45, essid.ItsMaxFiveGhzRssi);
			Assert.Null(essid.ItsMaxSixGhzRssi);
			Assert.Equal(1, essid.ItsTotalClientCount);
			Assert.Equal("6, 11, 36", essid.ItsChannelsString);
			Assert.Equal(TimeSpan.FromSeconds(1), essid.ItsLastSeenTimeSpan);

			essid.TrimOldData(now.AddSeconds(-2));
			Assert.Equal(new[] { b.ItsMacAddress.Value }, essid.ItsBssidCollection.Keys.ToArray());
		}

		[Fact]
		public void ChannelAirTimeIsPacketBitsOverRateAndBeaconsAreNotCountedAsTraffic()
		{
			var segment = new ChannelTimeSegment { ItsStartTime = new DateTime(2026, 1, 1), ItsSegmentTimeSpan = TimeSpan.FromMilliseconds(100) };
			segment.AddPacket(new PacketMetaData { Payload = new byte[] { 0x80, 0 }, PacketLength = 1500, DataRate = 6 });
			segment.AddPacket(new PacketMetaData { FrameData = new byte[] { 0x08, 0 }, CapturedLength = 1500, Rate = 12 });
			segment.AddPacket(new PacketMetaData { Payload = new byte[] { 0x08, 0 }, PacketLength = 100 });

			Assert.Equal(TimeSpan.FromMilliseconds(3), segment.ItsAirTimeSpan);
			Assert.Equal(3, segment.ItsPacketCount);
			Assert.Equal(2, segment.ItsNonBeaconPacketCount);
			Assert.Equal(new DateTime(2026, 1, 1).AddMilliseconds(100), segment.ItsEndTime);
		}

		/// <summary>
		/// A channel's air time box plot (066 ChannelAirtimeBoxPlotDataInfo) over 0 %, 1 % and 30 %: a lower
		/// quartile of exactly 0 stays, so the box runs from 0 over the median 1 to 30.
		/// </summary>
		[Fact]
		public void ChannelAirTimeBoxPlotKeepsAQuartileOfZero()
		{
			var info = new RalnoVan.NetworksPresenter.Windows.Models.ChannelAirtimeBoxPlotDataInfo();
			foreach (double airtime in new[] { 0, 0.01, 0.3 })
				info.AddChannelTimeSegment(new ChannelTimeSegment { ItsAirtimePercentage = airtime });

			var box = info.GetBoxPlotData();

			Assert.Equal(new[] { 0d, 0d, 1d, 30d, 30d }, new[] { box.ItsMinValue, box.ItsLowerQuartile, box.ItsMedianValue, box.ItsUpperQuartile, box.ItsMaxValue });
		}

		[Fact]
		public void BssidAddressesOfOneAccessPointAreAdjacentOrVirtualVariants()
		{
			ulong baseMac = new MacAddress("00:11:22:33:44:50").Value;
			Assert.True(MacAddressHelper.AreAdjacent(baseMac, baseMac + 1));
			Assert.False(MacAddressHelper.AreAdjacent(baseMac, baseMac + 2));
			Assert.True(MacAddressHelper.AreVirtualVariants(baseMac, new MacAddress("02:11:22:33:44:53").Value));
			Assert.False(MacAddressHelper.AreVirtualVariants(baseMac, new MacAddress("00:11:22:33:45:50").Value));
			Assert.False(MacAddressHelper.AreVirtualVariants(baseMac, baseMac));
			Assert.True(new MacAddress("02:11:22:33:44:53").IsMacRandomized);
			Assert.False(new MacAddress("00:11:22:33:44:53").IsMacRandomized);
		}

		private static BssidDetails Bssid(string mac, uint channel, ChannelBand band, int rssi, DateTime lastSeen)
		{
			var bssid = new BssidDetails(new MacAddress(mac), "vendor") { ItsSsid = "Office" };
			bssid.ItsChannelInfo = new ChannelInfo(Channel.GetChannel(channel, band));
			bssid.AddPacket(lastSeen, rssi);
			return bssid;
		}
	}
}
