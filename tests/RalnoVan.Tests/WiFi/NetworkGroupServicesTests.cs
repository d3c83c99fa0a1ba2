using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using Xunit;

namespace RalnoVan.Tests.WiFi
{
	/// <summary>
	/// The services the network data provider's groups go through, composed from the library's
	/// catalog as the programs compose them: the alias modifier and the harmony state calculator.
	/// </summary>
	[Collection(WiFiScanFixture.AdapterCollection)]
	public class NetworkGroupServicesTests
	{
		[Fact]
		public void AliasesPublishedForARadioReachItsAccessPointsInTheProvidersGroups()
		{
			using (var fixture = new WiFiScanFixture(new HidingFilter()))
			{
				var provider = fixture.Container.GetExportedValue<INetworkDataProvider>();
				ulong radio = new MacAddress("00:11:22:33:44:50").ItsUlongRadioValue;
				fixture.EventAggregator.GetEvent<NewAliasCollectionEvent>().Publish(new NewAliasCollectionEventArgs(new Dictionary<ulong, string> { { radio, "Lobby" } }));
				fixture.EventAggregator.GetEvent<AliasModifiedEvent>().Publish(new AliasModifiedEventArgs(new MacAddress("00:aa:00:00:00:10").ItsUlongRadioValue, "Kitchen"));

				WiFiScanRulesTests.Publish(fixture.EventAggregator, DateTime.Now,
					Raw("00:11:22:33:44:51", "Office", 6, ChannelBand.TwoGhz), Raw("00:aa:00:00:00:10", "Cafe", 1, ChannelBand.TwoGhz), Raw("00:bb:00:00:00:10", "Shop", 11, ChannelBand.TwoGhz));

				var aliases = provider.GetAllEssidGroups().SelectMany(g => g.ItsMembers).ToDictionary(ap => ap.ItsSsid, ap => ap.ItsAlias);
				Assert.Equal(new Dictionary<string, string> { { "Office", "Lobby" }, { "Cafe", "Kitchen" }, { "Shop", null } }, aliases);
			}
		}

		[Fact]
		public void SelectingANetworkMarksItsRadiosAndTheirCoChannelAndOverlappingNeighbours()
		{
			using (var fixture = new WiFiScanFixture(new HidingFilter()))
			{
				var provider = fixture.Container.GetExportedValue<INetworkDataProvider>();
				WiFiScanRulesTests.Publish(fixture.EventAggregator, DateTime.Now,
					Raw("00:11:22:33:44:50", "Office", 6, ChannelBand.TwoGhz), Raw("00:11:22:33:55:50", "Office", 6, ChannelBand.TwoGhz),
					Raw("00:11:22:33:66:50", "Office", 11, ChannelBand.TwoGhz), Raw("00:aa:00:00:00:10", "Cafe", 6, ChannelBand.TwoGhz),
					Raw("00:bb:00:00:00:10", "Shop", 8, ChannelBand.TwoGhz), Raw("00:cc:00:00:00:10", "Lab", 1, ChannelBand.TwoGhz));
				INetworkDataGroup office = provider.GetAllEssidGroups().Single(g => g.ItsIdentifier == "Office");
				Func<Dictionary<string, HarmonyState>> states = () => fixture.AccessPointStore.GetNetworkDataCollection()
					.ToDictionary(ap => ap.ItsBssid.ItsStringValue, ap => ap.ItsHarmonyState);

				provider.SetSelectedGroup(office);
				Assert.Equal(new Dictionary<string, HarmonyState>
				{
					{ "00:11:22:33:44:50", HarmonyState.SelfStomping }, { "00:11:22:33:55:50", HarmonyState.SelfStomping },
					{ "00:11:22:33:66:50", HarmonyState.Selected }, { "00:AA:00:00:00:10", HarmonyState.CoChannel },
					{ "00:BB:00:00:00:10", HarmonyState.Overlapping }, { "00:CC:00:00:00:10", HarmonyState.None }
				}, states());

				provider.SetSelectedGroup(null);
				Assert.All(states().Values, state => Assert.Equal(HarmonyState.None, state));
			}
		}

		[Fact]
		public void TheSelectedAccessPointLeadsBackToItsGroup()
		{
			using (var fixture = new WiFiScanFixture(new HidingFilter()))
			{
				var provider = fixture.Container.GetExportedValue<INetworkDataProvider>();
				WiFiScanRulesTests.Publish(fixture.EventAggregator, DateTime.Now,
					Raw("00:11:22:33:44:50", "Office", 6, ChannelBand.TwoGhz), Raw("00:aa:00:00:00:10", "Cafe", 1, ChannelBand.TwoGhz));
				provider.ItsSelectedGroupType = GroupType.Essid;

				provider.SetSelectedGroupMember(provider.GetAllEssidGroups().Single(g => g.ItsIdentifier == "Cafe").ItsMembers.Single());

				Assert.Equal("Cafe", provider.GetGroupForSelectedAccessPoint()?.ItsIdentifier);
			}
		}

		private static RawNetworkData Raw(string bssid, string ssid, uint channel, ChannelBand band)
		{
			RawNetworkData raw = WiFiScanRulesTests.Raw(bssid, ssid, channel);
			raw.ItsPhyTypeSettings.ChannelBand = band;
			return raw;
		}
	}
}
