using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFiAnalytics.Events;
using Xunit;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// The access point metadata file (AccessPointMetaData.csv) as MEF joins its service: a renamed
	/// access point is written to the file, and a later run restores the names onto the same BSSID
	/// when it is heard again.
	/// </summary>
	public class APMetaDataFileTests : IDisposable
	{
		private const ulong Mac = 0x001122334455UL;
		private readonly string file = FileSystemService.GetFullDataFilePath("AccessPointMetaData.csv");

		public APMetaDataFileTests()
		{
			File.Delete(file);
		}

		public void Dispose()
		{
			File.Delete(file);
		}

		private static CompositionContainer Compose(IEventAggregator events)
		{
			var container = new CompositionContainer(new TypeCatalog(typeof(APMetaDataFileService)));
			container.ComposeExportedValue<IEventAggregator>(events);
			container.ComposeExportedValue<IUnilyticsLogger>(null);
			container.GetExportedValue<IAPMetaDataFileService>();
			return container;
		}

		[Fact]
		public void ARenamedAccessPointIsSavedAndRestoredOnTheNextRun()
		{
			var events = new EventAggregator();
			using (Compose(events))
			{
				var ap = new BssidDetails(new MacAddress(Mac), "Acme");
				events.GetEvent<BssidAddedEvent>().Publish(ap);
				ap.AliasName = "Lobby";
				ap.ApMakeModel = "X-100";
				events.GetEvent<AccessPointMetaDataChangedEvent>().Publish(ap);
			}

			Assert.Equal("73588229205,Lobby,Acme,X-100", File.ReadAllText(file).Trim());

			var nextRun = new EventAggregator();
			using (Compose(nextRun))
			{
				var heardAgain = new BssidDetails(new MacAddress(Mac), null) { ItsSsid = "Guest" };
				nextRun.GetEvent<BssidAddedEvent>().Publish(heardAgain);
				Assert.Equal("Lobby", heardAgain.AliasName);
				Assert.Equal("X-100", heardAgain.ApMakeModel);
				Assert.Equal("Acme", heardAgain.VendorName);
			}
		}

		[Fact]
		public void AnUpdateWithEmptyFieldsKeepsTheSavedNames()
		{
			var events = new EventAggregator();
			using (var container = Compose(events))
			{
				var service = container.GetExportedValue<IAPMetaDataFileService>();
				var ap = new BssidDetails(new MacAddress(Mac), "Acme") { AliasName = "Lobby", BroadcastName = "lobby-ap" };
				events.GetEvent<BssidAddedEvent>().Publish(ap);
				events.GetEvent<AccessPointMetaDataChangedEvent>().Publish(ap);
				events.GetEvent<AccessPointMetaDataChangedEvent>().Publish(new BssidDetails(new MacAddress(Mac), "") { ApMakeModel = "X-100" });

				var saved = service.GetMetaData(new MacAddress(Mac));
				Assert.Equal("Lobby", saved.AliasOrSsid);
				Assert.Equal("Acme", saved.VendorName);
				Assert.Equal("X-100", saved.ApMakeModel);
				Assert.Equal("lobby-ap", saved.BroadcastName);
			}
			Assert.Equal("73588229205,Lobby,Acme,X-100,lobby-ap", File.ReadAllText(file).Trim());
		}

		[Fact]
		public void RowsWithoutAUsableMacAreSkippedAndShortRowsStillLoad()
		{
			File.WriteAllLines(file, new[]
			{
				"not-a-mac,Bad,Acme,M1",
				"281474976710656,TooBig,Acme,M1",
				"73588229205,Lobby,Acme",
			});
			var events = new EventAggregator();
			using (var container = Compose(events))
			{
				var saved = container.GetExportedValue<IAPMetaDataFileService>().GetMetaData(new MacAddress(Mac));
				Assert.Equal("Lobby", saved.AliasOrSsid);
				Assert.Equal("Acme", saved.VendorName);
				Assert.True(string.IsNullOrEmpty(saved.ApMakeModel));
				Assert.Null(saved.BroadcastName);
				Assert.Null(container.GetExportedValue<IAPMetaDataFileService>().GetMetaData(new MacAddress(0x0000DEADBEEFUL)));
			}
		}
	}
}
