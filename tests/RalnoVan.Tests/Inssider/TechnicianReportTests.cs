using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Technician;
using RalnoVan.Technician.Formatters;
using RalnoVan.Technician.Interfaces;
using RalnoVan.Technician.Services;
using RalnoVan.Technician.Windows.Interfaces;
using RalnoVan.Technician.Windows.Services;
using RalnoVan.Tests.WiFi;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using Xunit;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// The technician report as the program joins it: MEF composes the send-report view model with
	/// the stats builder and its time tracker, the view model makes the JSON report and the
	/// exported report saver writes it.
	/// </summary>
	[Collection(WiFiScanFixture.AdapterCollection)]
	public class TechnicianReportTests : IDisposable
	{
		private static readonly Assembly Library = typeof(TechStatsBuilder).Assembly;
		private readonly string desktop = Path.Combine(Path.GetTempPath(), "wpfa-desktop-" + Guid.NewGuid().ToString("N"));
		private readonly string oldDesktop = Environment.GetEnvironmentVariable("XDG_DESKTOP_DIR");

		public TechnicianReportTests()
		{
			Directory.CreateDirectory(desktop);
			Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", oldDesktop);
			Directory.Delete(desktop, true);
		}

		[Fact]
		public void TheComposedViewModelBuildsTheStatsAndTheSaverWritesThemAsReportJson()
		{
			var settings = new MemorySettings { ["AppVersion"] = "5.1.0", ["OperatingSystemVersion"] = "Test OS", ["technicianId"] = "tech-7" };
			var container = Compose(settings, new FixedCustomerId("cust-42"));
			object viewModel = ViewModel(container);

			Assert.True((bool)Call(viewModel, "CanRefreshStatsInfo"));
			Call(viewModel, "RefreshStatsInfo");
			Set(viewModel, "ItsLocation", "Porch");
			Assert.True((bool)Get(viewModel, "ItsCanSendReportFlag"));
			string report = (string)Call(viewModel, "MakeReport", new[] { typeof(string) }, new TechDataJsonFormatter());
			container.GetExportedValue<ITechReportSaver>().SaveReportAsync(report).Wait();

			string written = Assert.Single(Directory.GetFiles(desktop, "Report_*.json"));
			var json = JObject.Parse(File.ReadAllText(written));
			Assert.Equal("tech-7", (string)json["tech_id"]);
			Assert.Equal("cust-42", (string)json["cust_id"]);
			Assert.Equal("Porch", (string)json["data"]["location"]);
			Assert.Equal("5.1.0", (string)json["data"][TechMagicStrings.APP_VERSION_KEY]);
			Assert.Equal("Test OS", (string)json["data"][TechMagicStrings.OS_VERSION_KEY]);
			Assert.Equal(DateTime.Now.ToShortDateString(), (string)json["data"][TechMagicStrings.TEST_DATE_KEY]);
		}

		[Fact]
		public void SendingStaysOffUntilTechnicianCustomerAndLocationHoldText()
		{
			var settings = new MemorySettings();
			object viewModel = ViewModel(Compose(settings, new FixedCustomerId("cust-1")));
			Call(viewModel, "RefreshStatsInfo");

			Set(viewModel, "ItsLocation", "Bedroom");
			Assert.False((bool)Get(viewModel, "ItsCanSendReportFlag"));
			Set(viewModel, "ItsTechnicianId", "t1");
			Assert.True((bool)Get(viewModel, "ItsCanSendReportFlag"));
			Assert.Equal("t1", settings["technicianId"]);
			Set(viewModel, "ItsLocation", "   ");
			Assert.False((bool)Get(viewModel, "ItsCanSendReportFlag"));
		}

		[Fact]
		public void AReportBeforeTheStatsAreRefreshedIsRefused()
		{
			object viewModel = ViewModel(Compose(new MemorySettings(), new FixedCustomerId("c")));

			var error = Assert.Throws<TargetInvocationException>(() => Call(viewModel, "MakeReport", new[] { typeof(string) }, new TechDataJsonFormatter()));
			Assert.IsType<InvalidOperationException>(error.InnerException);
		}

		[Fact]
		public void AReportSentBeforeTheStatsAreRefreshedEndsAsFailedToUpload()
		{
			object viewModel = ViewModel(Compose(new MemorySettings(), new FixedCustomerId("c")));

			Call(viewModel, "SendReport");

			var waited = System.Diagnostics.Stopwatch.StartNew();
			while (Get(viewModel, "ItsStatus").ToString() != "FailedToUpload" && waited.Elapsed < TimeSpan.FromSeconds(5))
			{
				System.Threading.Thread.Sleep(20);
			}
			Assert.Equal("FailedToUpload", Get(viewModel, "ItsStatus").ToString());
		}

		[Fact]
		public void OneCollectorThatCannotCollectEmptiesTheRecord()
		{
			var container = Compose(new MemorySettings(), new FixedCustomerId("c"), new Collector("Vendor", "Acme", true), new Collector("MAC", "aa", false));
			var builder = container.GetExportedValue<ITechStatsBuilder>();

			Assert.False(builder.CanBuild());
			Assert.Empty(builder.Build());
		}

		[Fact]
		public void TwoCollectorsGivingOneKeyDifferentValuesFailTheBuild()
		{
			var container = Compose(new MemorySettings(), new FixedCustomerId("c"), new Collector("Vendor", "Acme", true), new Collector("Vendor", "Other", true));
			var builder = container.GetExportedValue<ITechStatsBuilder>();

			Assert.Throws<ArgumentException>(() => builder.Build());
		}

		[Fact]
		public void TheCustomerIdIsDroppedOnceAnotherNetworkIsSelected()
		{
			using (var wifi = new WiFiScanFixture(new HidingFilter()))
			using (var container = new CompositionContainer(new TypeCatalog(typeof(CustomerIDProvider)), wifi.Container))
			{
				var networks = wifi.Container.GetExportedValue<INetworkDataProvider>();
				WiFiScanRulesTests.Publish(wifi.EventAggregator, DateTime.Now, WiFiScanRulesTests.Raw("00:11:22:33:44:50", "Office", 6), WiFiScanRulesTests.Raw("00:11:22:33:44:60", "Lab", 11));
				var customerIds = container.GetExportedValue<ICustomerIDProvider>();
				networks.SetSelectedGroup(networks.GetAllEssidGroups().Single(g => g.ItsIdentifier == "Office"));
				customerIds.UpdateID("cust-42");
				Assert.Equal("cust-42", customerIds.GetID());

				networks.SetSelectedGroup(networks.GetAllEssidGroups().Single(g => g.ItsIdentifier == "Lab"));

				Assert.Equal(string.Empty, customerIds.GetID());
			}
		}

		[Fact]
		public void WithoutAFilterServiceTheScannedNetworksStillReachTheGroups()
		{
			using (var wifi = new WiFiScanFixture(null))
			{
				var networks = wifi.Container.GetExportedValue<INetworkDataProvider>();
				WiFiScanRulesTests.Publish(wifi.EventAggregator, DateTime.Now, WiFiScanRulesTests.Raw("00:11:22:33:44:50", "Office", 6));

				Assert.Equal("Office", networks.GetAllEssidGroups().Single().ItsIdentifier);
			}
		}

		[Fact]
		public void AReportsFileNameTellsAfternoonFromMorning()
		{
			Assert.Equal("20240501-152018", DesktopTechReportSaver.GetTimestamp(new DateTime(2024, 5, 1, 15, 20, 18)));
			Assert.Equal("20240501-032018", DesktopTechReportSaver.GetTimestamp(new DateTime(2024, 5, 1, 3, 20, 18)));
		}

		private static CompositionContainer Compose(MemorySettings settings, ICustomerIDProvider customerIds, params ITechInfoCollector[] collectors)
		{
			var catalog = new TypeCatalog(
				Library.GetType("RalnoVan.Technician.Windows.ViewModels.SendReportViewModel", true),
				Library.GetType("TechStatsTimeTracker", true),
				typeof(TechStatsBuilder),
				typeof(DesktopTechReportSaver));
			var container = new CompositionContainer(catalog);
			var batch = new CompositionBatch();
			batch.AddExportedValue<IAppSettingsAccessor>(settings);
			// The program's CustomerIDProvider waits for the Wi-Fi model's INetworkDataProvider.
			batch.AddExportedValue(customerIds);
			foreach (var collector in collectors)
			{
				batch.AddExportedValue<ITechInfoCollector>(collector);
			}
			container.Compose(batch);
			return container;
		}

		private static object ViewModel(CompositionContainer container)
		{
			var type = Library.GetType("RalnoVan.Technician.Windows.ViewModels.SendReportViewModel", true);
			var export = container.GetExports(new ContractBasedImportDefinition(
				AttributedModelServices.GetContractName(type), AttributedModelServices.GetTypeIdentity(type),
				null, ImportCardinality.ExactlyOne, false, false, CreationPolicy.Any)).Single();
			return export.Value;
		}

		private static object Call(object target, string method, Type[] generic = null, params object[] args)
		{
			var info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (generic != null)
			{
				info = info.MakeGenericMethod(generic);
			}
			return info.Invoke(target, args);
		}

		private static object Call(object target, string method)
		{
			return Call(target, method, null);
		}

		private static object Get(object target, string property)
		{
			return target.GetType().GetProperty(property).GetValue(target);
		}

		private static void Set(object target, string property, object value)
		{
			target.GetType().GetProperty(property).SetValue(target, value);
		}

		private sealed class MemorySettings : Dictionary<string, object>, IAppSettingsAccessor
		{
			public T ReadDefaultSetting<T>(string key)
			{
				return TryGetValue(key, out var value) ? (T)value : default(T);
			}

			public void WriteDefaultSetting<T>(string key, T value)
			{
				this[key] = value;
			}
		}

		private sealed class FixedCustomerId : ICustomerIDProvider
		{
			private string id;

			public FixedCustomerId(string id)
			{
				this.id = id;
			}

			public void UpdateID(string newID)
			{
				id = newID;
			}

			public string GetID()
			{
				return id;
			}
		}

		private sealed class Collector : ITechInfoCollector
		{
			private readonly string key;
			private readonly string value;
			private readonly bool canCollect;

			public Collector(string key, string value, bool canCollect)
			{
				this.key = key;
				this.value = value;
				this.canCollect = canCollect;
			}

			public Dictionary<string, string> Collect()
			{
				return new Dictionary<string, string> { { key, value } };
			}

			public bool CanCollect()
			{
				return canCollect;
			}
		}
	}

	/// <summary>
	/// The technician report's network summary (073 NetworkSummaryCollector, with 083's
	/// ChannelRecommender) composed over the Wi-Fi parts: the selected radio's figures, and the
	/// channel of its band that the fewest other radios use.
	/// </summary>
	[Collection(WiFiScanFixture.AdapterCollection)]
	public class TechnicianNetworkSummaryTests
	{
		[Fact]
		public void TheSelectedRadioIsSummedUpWithTheLeastUsedChannelRecommended()
		{
			using (var fixture = new WiFiScanFixture(new HidingFilter("nothing")))
			using (var container = new CompositionContainer(new TypeCatalog(typeof(TechStatsBuilder).Assembly.GetType("NetworkSummaryCollector", true),
				typeof(TechStatsBuilder).Assembly.GetType("TechStatsTimeTracker", true), typeof(TechStatsBuilder)), fixture.Container))
			{
				container.ComposeExportedValue<IRfScoreCalculator>(new Utilization());
				var provider = fixture.Container.GetExportedValue<INetworkDataProvider>();
				WiFiScanRulesTests.Publish(fixture.EventAggregator, DateTime.Now, WiFiScanRulesTests.Raw("00:11:22:33:44:50", "Office", 1),
					WiFiScanRulesTests.Raw("00:11:22:33:55:60", "Cafe", 1), WiFiScanRulesTests.Raw("00:11:22:33:66:70", "Shop", 11));
				provider.ItsSelectedGroupType = GroupType.Radio;
				provider.SetSelectedGroup(provider.GetAllRadioGroups().Single(g => g.ItsMembersSsids == "Office"));

				var record = container.GetExportedValue<ITechStatsBuilder>().Build();

				Assert.Equal("Office", record[TechMagicStrings.SSID_KEY]);
				Assert.Equal("1", record[TechMagicStrings.COCHANNEL_COUNT_KEY]);
				// Channel 1 has Cafe and 11 has Shop; 6 overlaps neither within four channels.
				Assert.Equal("6", record[TechMagicStrings.RECOMMENDED_CHANNEL_KEY]);
				Assert.Equal("12.5", record[TechMagicStrings.RF_UTILIZATION_KEY]);
			}
		}

		private sealed class Utilization : IRfScoreCalculator
		{
			public double? GetRfScoreForChannel(uint channelNumber)
			{
				return channelNumber * 12.5;
			}
		}
	}
}
