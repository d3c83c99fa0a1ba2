using System;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Services;
using RalnoVan.Tests.WiFi;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using Xunit;

namespace RalnoVan.Tests.Presenter
{
	/// <summary>
	/// The group tables filtered by band: 042's NetworkDataGroupFilterService (what the band menus
	/// switch) as the filter of 083's NetworkDataProvider, joined through MEF as the program joins them.
	/// </summary>
	[Collection(WiFiScanFixture.AdapterCollection)]
	public class BandFilterTests
	{
		private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

		[Fact]
		public void HidingABandDropsTheGroupsWithNoMemberLeftOnAnotherBandAndShowingItBringsThemBack()
		{
			var filter = new NetworkDataGroupFilterService();
			using (var fixture = new WiFiScanFixture(filter))
			{
				var provider = fixture.Container.GetExportedValue<INetworkDataProvider>();
				WiFiScanRulesTests.Publish(fixture.EventAggregator, DateTime.Now,
					On(ChannelBand.TwoGhz, WiFiScanRulesTests.Raw("00:11:22:33:44:50", "Office", 6)),
					On(ChannelBand.FiveGhz, WiFiScanRulesTests.Raw("a0:b1:c2:d3:e4:f0", "Lab", 36)),
					On(ChannelBand.TwoGhz, WiFiScanRulesTests.Raw("00:11:22:33:66:60", "Guest", 1)),
					On(ChannelBand.FiveGhz, WiFiScanRulesTests.Raw("00:11:22:33:66:61", "Guest", 44)));
				string error = "unset";

				DataUpdatedEventHandlerArgs hidden = fixture.Next<DataUpdatedEvent, DataUpdatedEventHandlerArgs>(
					() => Assert.True(filter.TryAddingBandFilter("FiveGhz", out error)), Timeout);

				Assert.Null(error);
				Assert.Equal(new[] { "Guest", "Office" }, hidden.ItsEssidGroups.Select(g => g.ItsIdentifier).OrderBy(s => s));
				Assert.Equal(2, provider.GetAllRadioGroups().Count);

				DataUpdatedEventHandlerArgs shown = fixture.Next<DataUpdatedEvent, DataUpdatedEventHandlerArgs>(
					() => filter.RemoveBandFilter("FiveGhz"), Timeout);

				Assert.Equal(new[] { "Guest", "Lab", "Office" }, shown.ItsEssidGroups.Select(g => g.ItsIdentifier).OrderBy(s => s));
			}
		}

		[Fact]
		public void AnUnknownOrAlreadyHiddenBandIsRefusedAndRepublishesNothing()
		{
			var filter = new NetworkDataGroupFilterService();
			using (var fixture = new WiFiScanFixture(filter))
			{
				fixture.Container.GetExportedValue<INetworkDataProvider>();
				WiFiScanRulesTests.Publish(fixture.EventAggregator, DateTime.Now, On(ChannelBand.TwoGhz, WiFiScanRulesTests.Raw("00:11:22:33:44:50", "Office", 6)));
				string error;
				Assert.True(filter.TryAddingBandFilter("SixGhz", out error));
				int updates = 0;
				fixture.EventAggregator.GetEvent<DataUpdatedEvent>().Subscribe(a => updates++, ThreadOption.PublisherThread, true);

				Assert.False(filter.TryAddingBandFilter("SixGhz", out error));
				Assert.NotNull(error);
				Assert.False(filter.TryAddingBandFilter("NoSuchBand", out error));
				Assert.NotNull(error);
				filter.RemoveBandFilter("FiveGhz");

				Assert.Equal(0, updates);
			}
		}

		private static RawNetworkData On(ChannelBand band, RawNetworkData raw)
		{
			raw.ItsPhyTypeSettings.ChannelBand = band;
			return raw;
		}
	}
}
