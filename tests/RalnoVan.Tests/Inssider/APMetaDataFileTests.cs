using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Threading;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Cloud.Services;
using RalnoVan.Cloud.Windows.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Provisioning.Models;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFiAnalytics.Events;
using Xunit;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// The access point metadata file (AccessPointMetaData.csv) as MEF joins its service: a renamed
	/// access point is written to the file, and a later run restores the names onto the same BSSID
	/// when it is heard again. InssiderPro's alias cache (033 AccessPointAliasCacheService) keeps the
	/// same file with a header and the team, and takes the legacy alias files over.
	/// </summary>
	[Collection("Program start")] // the legacy ApAlias file is also the Winssider Office alias file (Programs/WinssiderJobsTests.cs)
	public class APMetaDataFileTests : IDisposable
	{
		private const ulong Mac = 0x001122334455UL;
		private readonly string file = FileSystemService.GetFullDataFilePath("AccessPointMetaData.csv");
		private readonly string legacyFile = FileSystemService.GetFullDataFilePath("AccessPointAlias.csv");
		private readonly string legacyApAliasFile = FileSystemService.GetFullDataFilePath("ApAlias");
		private readonly string aliasCacheFolder = Path.Combine(Path.GetTempPath(), "alias-cache-" + Guid.NewGuid().ToString("N"));

		public APMetaDataFileTests()
		{
			File.Delete(file);
			File.Delete(legacyFile);
			File.Delete(legacyApAliasFile);
		}

		public void Dispose()
		{
			File.Delete(file);
			File.Delete(legacyFile);
			File.Delete(legacyApAliasFile);
			if (Directory.Exists(aliasCacheFolder))
				Directory.Delete(aliasCacheFolder, true);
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

		/// <summary>
		/// The alias cache and metadata services as MEF composes them for a user of team 7: the alias service
		/// comes to hold one access point, aliased Lobby.
		/// </summary>
		private void AssertTheAliasServiceOfTeam7HoldsLobbyAlone()
		{
			var guest = new User { ItsSelectedTeam = new Team { ItsOrganizationId = 7 } };
			using (var container = new CompositionContainer(new TypeCatalog(typeof(AccessPointAliasCacheService), typeof(AccessPointMetaDataCloudService))))
			{
				container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
				container.ComposeExportedValue(guest);
				container.ComposeExportedValue(aliasCacheFolder);
				container.ComposeExportedValue<IWiFiCollectionsService>(null);
				container.ComposeExportedValue<IRalnoVanWiFiInfoService>(null);
				container.GetExportedValue<AccessPointAliasCacheService>();
				var aliases = container.GetExportedValue<IAccessPointMetaDataService>();

				Assert.True(SpinWait.SpinUntil(() => aliases.GetBssidMetaData().Count == 1, 10000));
				Assert.Equal("Lobby", aliases.GetBssidMetaData()[0].ItsAlias);
			}
		}

		[Fact]
		public void TheLegacyAliasFileIsTakenIntoTheMetaDataFileWithTheTeamAndHandedToTheAliasService()
		{
			File.WriteAllLines(legacyFile, new[] { "00:11:22:33:44:55,Lobby", "not-a-mac,Bad" });
			AssertTheAliasServiceOfTeam7HoldsLobbyAlone();
			Assert.Equal(new[] { "team_id,mac_address,alias,broadcast_name,vendor,model,signature_sent", "7,00:11:22:33:44:55,Lobby,,,,False" },
				File.ReadAllLines(file));
		}

		[Fact]
		public void ARowOfTheMetaDataFileThatCannotBeReadLeavesTheRowsBeforeItWithTheAliasService()
		{
			File.WriteAllLines(file, new[]
			{
				"team_id,mac_address,alias,broadcast_name,vendor,model,signature_sent",
				"7,00:11:22:33:44:55,Lobby,,,,False",
				"7,00:11:22:33:44:66,Hall,,,,",
			});
			AssertTheAliasServiceOfTeam7HoldsLobbyAlone();
		}

		[Fact]
		public void TheLegacyApAliasFileNamesAnAccessPointWithItsWildcardNibbleAsZero()
		{
			File.WriteAllLines(legacyApAliasFile, new[] { "00:11:22:33:44:5X,Lobby" });
			using (var container = new CompositionContainer(new TypeCatalog(typeof(LegacyApAliasService))))
			{
				var legacy = container.GetExportedValue<ILegacyApAliasService>();

				Assert.True(legacy.ItsHasLegacyAliasFileFlag);
				Assert.Equal("Lobby", legacy.GetLegacyApAliases()[0x001122334450UL]);
			}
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
