using System;
using System.Collections.Generic;
using System.Linq;
using Inssider.Filters.Windows.ViewModels;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Services;
using RalnoVan.Tests.Programs;
using RalnoVan.Tests.WiFi;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using RalnoVan.Winssider;
using Xunit;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// Winssider's filter bar, in the container its start composes (WinssiderLicenceGateTests.EditionStart): the filter
	/// selector views' source is 024's FilterSelectorsViewModel, whose SSID command opens a tab; the tab's query reaches the
	/// group filter service 083's NetworkDataProvider asks, so the provider's groups keep the matching network until the
	/// tab is closed. The networks come as the access point store announces a batch (the store is the scan start's).
	/// </summary>
	[Collection("Program start")]
	public class WinssiderFilterBarTests
	{
		[Fact]
		public void TheSsidFilterCommandOpensATabWhoseQueryKeepsTheMatchingNetworkGroups()
		{
			var start = new WinssiderLicenceGateTests.EditionStart(typeof(WinssiderAppInfo).Assembly, WinssiderLicenceGateTests.WinssiderGuids);
			start.Run();
			var provider = start.Exported<NetworkDataProvider>();
			var batch = new[] { WiFiScanRulesTests.Raw("00:11:22:33:44:50", "Office", 6), WiFiScanRulesTests.Raw("00:11:22:33:44:60", "Kitchen", 1) };
			start.ItsEventAggregator.GetEvent<NewAccessPointsAvailableEvent>().Publish(batch.Select(raw => (IAccessPoint)new AccessPoint(raw)).ToList());
			start.ItsEventAggregator.GetEvent<ApStoreSentDataEvent>().Publish(
				new ApStoreEventArgs(batch.Cast<IRawNetworkData>().ToList(), TimeSpan.FromMinutes(5), false, DateTime.Now));
			Assert.Equal(2, provider.GetAllEssidGroups().Count);

			start.Exported<FilterSelectorsViewModel>().ItsSsidFilterCommand.Execute(new FilterQuery("kitch", true));

			var tab = start.Exported<FilterTabsHandler>().ItsFilterTabs.Single();
			Assert.Equal("kitch", tab.ItsTitle);
			Assert.Equal("Kitchen", provider.GetAllEssidGroups().Single().ItsIdentifier);
			tab.Remove();
			Assert.Equal(2, provider.GetAllEssidGroups().Count);
		}
	}
}
