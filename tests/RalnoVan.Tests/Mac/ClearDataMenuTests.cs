using System;
using AppKit;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.Inssider.ViewModels;
using RalnoVan.Tests.WiFi;
using RalnoVan.WiFi.Core.Events;
using Xunit;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The Plus program's Clear Data menu item (023 ClearDataMenuLoader binds 042's
	/// ClearDataMenuViewModel to it through 021's MenuItemBinder) over a store fed with scanned networks.
	/// </summary>
	[Collection(WiFiScanFixture.AdapterCollection)]
	public class ClearDataMenuTests
	{
		[Fact]
		public void PickingClearDataEmptiesTheAccessPointStoreAndAsksTheRestToClear()
		{
			using (var fixture = new WiFiScanFixture(new HidingFilter()))
			{
				WiFiScanRulesTests.Publish(fixture.EventAggregator, DateTime.Now,
					WiFiScanRulesTests.Raw("00:11:22:33:44:50", "Office", 6), WiFiScanRulesTests.Raw("00:11:22:33:44:60", "Guest", 1));
				Assert.Equal(2, fixture.AccessPointStore.GetNetworkDataCollection().Count);
				int requests = 0;
				fixture.EventAggregator.GetEvent<ClearAllDataRequestEvent>().Subscribe(e => requests++, ThreadOption.PublisherThread, true);
				var model = new ClearDataMenuViewModel(fixture.EventAggregator, fixture.AccessPointStore);
				var item = new NSMenuItem("Clear Data");
				var binder = new MenuItemBinder(item, model);
				binder.BindCommand(model.GetPropertyName(() => model.ItsClearDataCommand));

				Assert.True(item.Enabled);
				item.PerformActivate();

				Assert.Empty(fixture.AccessPointStore.GetNetworkDataCollection());
				Assert.Equal(1, requests);
				binder.Dispose();
			}
		}
	}
}
