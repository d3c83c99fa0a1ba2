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
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using Xunit;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// The client metadata files as MEF joins their service: an old ClientAlias.csv is taken over into
	/// ClientMetaData.csv and retired, and a client heard again gets its alias, make and broadcast name back.
	/// </summary>
	public class ClientMetaDataFileTests : IDisposable
	{
		private const ulong Mac = 0x001122334455UL;
		private static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
		private static readonly string[] Files = { "ClientAlias.csv", "ClientAlias.csv.old", "ClientMetaData.csv", "ClientMetaData-backup.csv" };

		public ClientMetaDataFileTests()
		{
			Dispose();
		}

		public void Dispose()
		{
			foreach (var f in Files) File.Delete(Path.Combine(Dir, f));
		}

		private static CompositionContainer Compose(IEventAggregator events)
		{
			var container = new CompositionContainer(new TypeCatalog(typeof(ClientMetaDataFileService)));
			container.ComposeExportedValue<IEventAggregator>(events);
			container.ComposeExportedValue<IUnilyticsLogger>(null);
			container.GetExportedValue<IClientMetaDataService>();
			return container;
		}

		[Fact]
		public void AnOldAliasFileIsTakenOverAndAClientHeardAgainGetsItsNames()
		{
			File.WriteAllLines(Path.Combine(Dir, "ClientAlias.csv"), new[] { "73588229205,Laptop,Acme X1,guest-net" });
			var events = new EventAggregator();
			using (Compose(events))
			{
				var client = new ClientDetails(new MacAddress(Mac), "Acme");
				events.GetEvent<ClientAddedEvent>().Publish(client);
				Assert.Equal("Laptop", client.Alias);
				Assert.Equal("Acme X1", client.DeviceMakeModel);
			}
			Assert.False(File.Exists(Path.Combine(Dir, "ClientAlias.csv")));
			Assert.Equal("73588229205,Laptop,Acme X1,0,0,,", File.ReadAllText(Path.Combine(Dir, "ClientMetaData.csv")).Trim());

			var nextRun = new EventAggregator();
			using (Compose(nextRun))
			{
				var heardAgain = new ClientDetails(new MacAddress(Mac), "Acme");
				nextRun.GetEvent<ClientAddedEvent>().Publish(heardAgain);
				Assert.Equal("Laptop", heardAgain.Alias);
				var update = ClientDetailsHelper.CreateClientMetaData(Mac, null, null, 3, 0, 0);
				update.BroadcastName = "phone";
				nextRun.GetEvent<ClientMetaDataChangedEvent>().Publish(update);
			}
			Assert.Equal("73588229205,Laptop,Acme X1,3,0,0,phone", File.ReadAllText(Path.Combine(Dir, "ClientMetaData.csv")).Trim());
		}

		/// <summary>
		/// An alias and make given before any client was looked up are kept, and the client heard next gets them.
		/// </summary>
		[Fact]
		public void AnAliasGivenBeforeAnyLookupIsKept()
		{
			var events = new EventAggregator();
			using (Compose(events))
			{
				events.GetEvent<ClientMetaDataChangedEvent>().Publish(ClientDetailsHelper.CreateClientMetaData(Mac, "Printer", "Acme P2", 0, 0, 0));
				var client = new ClientDetails(new MacAddress(Mac), "Acme");
				events.GetEvent<ClientAddedEvent>().Publish(client);
				Assert.Equal("Printer", client.Alias);
				Assert.Equal("Acme P2", client.DeviceMakeModel);
			}
			Assert.Equal("73588229205,Printer,Acme P2,0,0,0,", File.ReadAllText(Path.Combine(Dir, "ClientMetaData.csv")).Trim());
		}
	}
}
