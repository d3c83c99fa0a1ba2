using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ManagedWifi.Wlan;
using RalnoVan.Infrastructure.Events;
using RalnoVan.NetworksPresenter.Windows.Views;
using RalnoVan.Tests.WiFi;
using RalnoVan.WiFi.App;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using Xunit;

namespace RalnoVan.Tests.Presenter
{
	/// <summary>
	/// The networks presenter's group tables (066 GroupTableViewModel / GroupMembersTableViewModel)
	/// show what 083's NetworkDataProvider hands out: the ESSID or radio groups, filtered by the
	/// filter panel, coloured in table order, with the selected group announced. The table view
	/// models themselves hold WPF CollectionViewSources and do not load under Mono, so these tests
	/// run the provider logic they sit on, joined from the library's Wi-Fi catalog.
	/// </summary>
	[Collection(WiFiScanFixture.AdapterCollection)]
	public class NetworkGroupTableTests
	{
		private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

		[Fact]
		public void ChangingTheFiltersRebuildsTheTablesGroupsFromTheScannedNetworks()
		{
			var filter = new SwitchableFilter();
			using (var fixture = new WiFiScanFixture(filter))
			{
				fixture.Adapter.SetBssList(new[]
				{
					WiFiScanFixture.Bss("00:11:22:33:44:50", "Office", -48, 90, 2437000, Dot11PhyType.Ht, 0x8002, 108),
					WiFiScanFixture.Bss("00:11:22:33:44:60", "Guest", -60, 60, 2412000, Dot11PhyType.Ht, 0x8002, 108),
					WiFiScanFixture.Bss("a0:b1:c2:d3:e4:f0", "Lab", -71, 40, 5180000, Dot11PhyType.Vht, 0x808C, 108)
				}, new[]
				{
					WiFiScanFixture.Network("Office", Dot11AuthAlgorithm.RSNA_PSK, Dot11CipherAlgorithm.CCMP),
					WiFiScanFixture.Network("Guest", Dot11AuthAlgorithm.IEEE80211_Open, Dot11CipherAlgorithm.None),
					WiFiScanFixture.Network("Lab", Dot11AuthAlgorithm.RSNA_PSK, Dot11CipherAlgorithm.CCMP)
				});
				var emitter = fixture.Container.GetExportedValue<IWiFiDataEmitter>();
				fixture.Container.GetExportedValue<PassThroughWiFiDataDirector>();
				var provider = fixture.Container.GetExportedValue<INetworkDataProvider>();

				NetworkAdapterInfo adapter = fixture.Next<NetworkAdapterAddedEvent, NetworkAdapterInfo>(emitter.StartAdapterScan, Timeout);
				Assert.True(emitter.SelectAdapter(adapter));
				fixture.Next<DataUpdatedEvent, DataUpdatedEventHandlerArgs>(emitter.Start, Timeout);
				emitter.Stop();
				Assert.Equal(new[] { "Guest", "Lab", "Office" }, provider.GetAllEssidGroups().Select(g => g.ItsIdentifier).OrderBy(s => s));

				// The filter panel hides Guest: the tables get a fresh publication without it.
				DataUpdatedEventHandlerArgs update = fixture.Next<DataUpdatedEvent, DataUpdatedEventHandlerArgs>(() => filter.Hide("Guest"), Timeout);

				Assert.Equal(new[] { "Lab", "Office" }, update.ItsEssidGroups.Select(g => g.ItsIdentifier).OrderBy(s => s));
				Assert.Same(provider.GetAllEssidGroups(), update.ItsEssidGroups);
				Assert.Equal(3, provider.GetAllRadioGroups().Count);
				Assert.DoesNotContain(provider.GetAllEssidGroups().SelectMany(g => g.ItsMembers), m => m.ItsSsid == "Guest");
			}
		}

		[Fact]
		public void GroupColoursFollowTheShownOrderSoHidingAGroupRecoloursTheRest()
		{
			var filter = new SwitchableFilter();
			using (var fixture = new WiFiScanFixture(filter))
			{
				var provider = fixture.Container.GetExportedValue<INetworkDataProvider>();
				WiFiScanRulesTests.Publish(fixture.EventAggregator, DateTime.Now,
					WiFiScanRulesTests.Raw("00:11:22:33:44:50", "Office", 6), WiFiScanRulesTests.Raw("00:11:22:33:44:60", "Guest", 1));
				List<INetworkDataGroup> shown = provider.GetAllEssidGroups();
				Assert.Equal(2, shown.Count);
				Assert.NotEqual(shown[0].ItsColor, shown[1].ItsColor);
				var first = shown[0].ItsColor;
				string hidden = shown[0].ItsIdentifier;

				filter.Hide(hidden);

				INetworkDataGroup rest = provider.GetAllEssidGroups().Single();
				Assert.NotEqual(hidden, rest.ItsIdentifier);
				Assert.Equal(first, rest.ItsColor);
			}
		}

		[Fact]
		public void AFilterChangeBeforeAnyScanPublishesNothing()
		{
			var filter = new SwitchableFilter();
			using (var fixture = new WiFiScanFixture(filter))
			{
				var provider = fixture.Container.GetExportedValue<INetworkDataProvider>();
				int updates = 0;
				fixture.EventAggregator.GetEvent<DataUpdatedEvent>().Subscribe(a => updates++, ThreadOption.PublisherThread, true);

				filter.Hide("Office");

				Assert.Equal(0, updates);
				Assert.Empty(provider.GetAllEssidGroups());
				Assert.Empty(provider.GetAllRadioGroups());
			}
		}

		[Theory]
		[InlineData(GroupType.Radio, GroupType.Radio)]
		[InlineData(GroupType.Essid, GroupType.Essid)]
		[InlineData(GroupType.Channels, GroupType.Essid)]
		public void TheSelectedGroupTypeKeepsRadioOrEssidButNotChannels(GroupType chosen, GroupType kept)
		{
			using (var fixture = new WiFiScanFixture(new SwitchableFilter()))
			{
				var provider = fixture.Container.GetExportedValue<INetworkDataProvider>();
				provider.ItsSelectedGroupType = GroupType.Essid;

				provider.ItsSelectedGroupType = chosen;

				Assert.Equal(kept, provider.ItsSelectedGroupType);
			}
		}

		[Fact]
		public void SelectingARowAnnouncesItsGroupAndSelectingNothingAnnouncesTheClear()
		{
			using (var fixture = new WiFiScanFixture(new SwitchableFilter()))
			{
				var provider = fixture.Container.GetExportedValue<INetworkDataProvider>();
				WiFiScanRulesTests.Publish(fixture.EventAggregator, DateTime.Now, WiFiScanRulesTests.Raw("00:11:22:33:44:50", "Office", 6));
				INetworkDataGroup office = provider.GetAllEssidGroups().Single();
				var announced = new List<INetworkDataGroup>();
				fixture.EventAggregator.GetEvent<SelectedDataGroupChangedEvent>().Subscribe(a => announced.Add(a.ItsSelectedGroup), ThreadOption.PublisherThread, true);

				provider.SetSelectedGroup(office);
				provider.SetSelectedGroup(null);

				Assert.Equal(new[] { office, null }, announced);
			}
		}

		[Theory]
		[InlineData(ListSortDirection.Ascending, new[] { "Lab", "Office", "Guest" })]
		[InlineData(ListSortDirection.Descending, new[] { "Guest", "Office", "Lab" })]
		public void TheGroupSorterOrdersTheTableByTheNamedColumn(ListSortDirection direction, string[] expected)
		{
			using (var fixture = new WiFiScanFixture(new SwitchableFilter()))
			{
				var provider = fixture.Container.GetExportedValue<INetworkDataProvider>();
				WiFiScanRulesTests.Publish(fixture.EventAggregator, DateTime.Now,
					WiFiScanRulesTests.Raw("00:11:22:33:44:50", "Office", 6), WiFiScanRulesTests.Raw("00:11:22:33:55:50", "Office", 11),
					WiFiScanRulesTests.Raw("00:11:22:33:44:60", "Guest", 1), WiFiScanRulesTests.Raw("00:11:22:33:66:60", "Guest", 6),
					WiFiScanRulesTests.Raw("00:11:22:33:77:60", "Guest", 11), WiFiScanRulesTests.Raw("a0:b1:c2:d3:e4:f0", "Lab", 1));
				var rows = new ArrayList(provider.GetAllEssidGroups());

				rows.Sort(new NetworkGroupSorter("ItsNumberOfMembers", direction));

				Assert.Equal(expected, rows.Cast<INetworkDataGroup>().Select(g => g.ItsIdentifier));
			}
		}

		[Fact]
		public void TheGroupSorterPutsEmptyRowsFirstAndTreatsAnUnknownColumnAsEqual()
		{
			var byName = new NetworkGroupSorter("ItsIdentifier", ListSortDirection.Ascending);
			var rows = new ArrayList { new Row("b"), null, new Row("a") };

			rows.Sort(byName);

			Assert.Null(rows[0]);
			Assert.Equal("a", ((Row)rows[1]).ItsIdentifier);
			Assert.Equal(0, new NetworkGroupSorter("NoSuchColumn", ListSortDirection.Descending).Compare(new Row("a"), new Row("b")));
		}

		private sealed class Row
		{
			public Row(string identifier)
			{
				ItsIdentifier = identifier;
			}

			public string ItsIdentifier { get; private set; }
		}

		/// <summary>Stands for the filter panel: hides the groups it is told to and says so.</summary>
		private sealed class SwitchableFilter : INetworkDataGroupFilterService
		{
			private readonly HashSet<string> _hidden = new HashSet<string>();

			public event EventHandler FiltersUpdatedEvent;

			public void Hide(string identifier)
			{
				_hidden.Add(identifier);
				FiltersUpdatedEvent?.Invoke(this, EventArgs.Empty);
			}

			public IEnumerable<INetworkDataGroup> Filter(IEnumerable<INetworkDataGroup> groups)
			{
				return groups.Where(g => !_hidden.Contains(g.ItsIdentifier));
			}
		}
	}
}
