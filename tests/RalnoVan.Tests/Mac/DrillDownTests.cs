using System;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Services;
using RalnoVan.Tests.WiFi;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Services;
using Xunit;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// A link in the Mac tables (042 DrillDownHelper, composed over 083's NetworkDataProvider)
	/// switches the grouping and selects the group that holds the clicked access point.
	/// </summary>
	[Collection(WiFiScanFixture.AdapterCollection)]
	public class DrillDownTests
	{
		[Fact]
		public void FollowingAnAccessPointsLinkSelectsItsGroupOfTheLinkedGrouping()
		{
			using (var fixture = new WiFiScanFixture(new HidingFilter("nothing")))
			using (var container = new CompositionContainer(new TypeCatalog(typeof(DrillDownHelper), typeof(SelectedGroupTypeSynchronizer)), fixture.Container))
			{
				var provider = (NetworkDataProvider)fixture.Container.GetExportedValue<INetworkDataProvider>();
				WiFiScanRulesTests.Publish(fixture.EventAggregator, DateTime.Now,
					WiFiScanRulesTests.Raw("00:11:22:33:44:50", "Office", 6), WiFiScanRulesTests.Raw("00:11:22:33:44:60", "Guest", 1));
				IAccessPoint guest = provider.GetAllEssidGroups().SelectMany(g => g.ItsMembers).Single(m => m.ItsSsid == "Guest");
				INetworkDataGroup selected = null;
				fixture.EventAggregator.GetEvent<SelectedDataGroupChangedEvent>().Subscribe(a => selected = a.ItsSelectedGroup, ThreadOption.PublisherThread, true);

				var helper = container.GetExportedValue<DrillDownHelper>();
				helper.DrillDownToNetworkDataGroup(guest, GroupType.Essid);

				Assert.Equal("Guest", selected.ItsIdentifier);
				Assert.Equal(GroupType.Essid, provider.ItsSelectedGroupType);
				Assert.Equal(GroupType.Essid, container.GetExportedValue<SelectedGroupTypeSynchronizer>().ItsSelectedGroupType);
				// A channel link is shown only when it names a channel.
				Assert.True(helper.CanDrillDownToChannelGroup(guest.ItsChannelNumber));
				Assert.False(helper.CanDrillDownToChannelGroup(null));
				Assert.False(helper.CanDrillDownToChannelGroup(0));
				// A channel link asks the UI for the channels table at that channel.
				uint shownChannel = 0;
				fixture.EventAggregator.GetEvent<LinkToChannlesTableEvent>().Subscribe(c => shownChannel = c, ThreadOption.PublisherThread, true);
				helper.DrillDownToChannelGroup(guest);
				Assert.Equal(1u, shownChannel);
				Assert.Equal(GroupType.Channels, container.GetExportedValue<SelectedGroupTypeSynchronizer>().ItsSelectedGroupType);
			}
		}
	}
}
