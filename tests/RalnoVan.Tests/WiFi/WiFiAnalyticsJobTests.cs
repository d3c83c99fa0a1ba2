using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.UnilyticsLogger.Services;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFiAnalytics.Enums;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.WiFiAnalytics.Services;
using RalnoVan.WiFi.Core.Services;
using Xunit;
using Channel = RalnoVan.WiFi.Core.Models.Channel;

namespace RalnoVan.Tests.WiFi
{
	/// <summary>
	/// The starred-network analytics (087), composed through MEF as InssiderPro's composer chain
	/// composes them over the programs' Wi-Fi collections: the site topology stars the site's
	/// networks, the network analysis judges the starred one.
	/// </summary>
	public class WiFiAnalyticsJobTests : IDisposable
	{
		private readonly IEventAggregator _events = new EventAggregator();
		private readonly CompositionContainer _container;
		private readonly IWiFiCollections _collections;

		public WiFiAnalyticsJobTests()
		{
			_container = new CompositionContainer(new TypeCatalog(typeof(WiFiCollectionsService), typeof(TrimService), typeof(SiteTopologyService),
				typeof(NetworkAnalysisService), typeof(ScanningStateModel), typeof(ObservationOperationService), typeof(UnilyticsLoggerService)));
			_container.ComposeExportedValue<IEventAggregator>(_events);
			_container.ComposeExportedValue<IVendorGenerator>(new NoVendors());
			_container.ComposeExportedValue<IAppSettingsAccessor>(new MemorySettings());
			_collections = _container.GetExportedValue<IWiFiCollections>();
		}

		public void Dispose()
		{
			_container.Dispose();
		}

		[Fact]
		public void TheSiteTopologyStarsTheListedNetworksTheBssidFilterAllows()
		{
			var topology = _container.GetExportedValue<ISiteTopologyService>();
			var announced = new List<IEssidDetails>();
			_events.GetEvent<StarredNetworkChangedEvent>().Subscribe(announced.Add, ThreadOption.PublisherThread, true);
			IBssidDetails office = Heard("00:11:22:33:44:50", "Office", 6, -50);
			IBssidDetails cafe = Heard("a0:b1:c2:d3:e4:f0", "Cafe", 36, -60);

			topology.SetAllowedBssidsFilter(new HashSet<string> { cafe.ItsBssid.ToString() });
			topology.InitializeWithSsidList(new List<string> { "Office", "Cafe" });

			Assert.Equal(new[] { cafe.ItsEssid }, topology.ItsStarredNetworks);
			Assert.Equal(new[] { cafe.ItsEssid }, announced);
			Assert.False(office.ItsEssid.IsStarred());

			// Without a filter every listed network is starred; the earlier site's stars are cleared first.
			topology.SetAllowedBssidsFilter(null);
			topology.InitializeWithSsidList(new List<string> { "Office" });

			Assert.Equal(new[] { office.ItsEssid }, topology.ItsStarredNetworks);
			Assert.False(cafe.ItsEssid.IsStarred());
			Assert.Equal(new[] { office }, topology.ItsStarredNetworkGroups.Single().ItsBssids);
		}

		[Fact]
		public void TheStarredNetworkIsAnalysedIntoObservationsAndADismissedOneStaysAway()
		{
			var analysis = _container.GetExportedValue<INetworkAnalysisService>();
			var topology = _container.GetExportedValue<ISiteTopologyService>();
			// An open access point alone on channel 3, with no clients.
			IBssidDetails office = Heard("00:11:22:33:44:50", "Office", 3, -50);

			topology.InitializeWithSsidList(new List<string> { "Office" });

			Assert.Same(office.ItsEssid, analysis.ItsStarredNetwork);
			Assert.Equal(new[] { office }, analysis.ItsInRange24GhzBssids);
			Assert.Equal(1, analysis.ItsTotal24GhzBssids);
			Assert.Equal(new[] { ObservationType.No24GhzClients, ObservationType.NonStandardChannel, ObservationType.ChannelChangeByNetworkCount, ObservationType.OpenNetwork },
				analysis.ItsConfigurationObservations.Values.Select(o => o.ItsType).OrderBy(t => t).ToArray());
			Assert.Equal("3", analysis.ItsConfigurationObservations.Values.Single(o => o.ItsType == ObservationType.NonStandardChannel).ItsMetaData[0]);
			Assert.Equal("1", analysis.ItsConfigurationObservations.Values.Single(o => o.ItsType == ObservationType.ChannelChangeByNetworkCount).ItsMetaData[0]);
			Observation coverage = analysis.ItsPerformanceObservations.Values.Single();
			Assert.Equal(ObservationType.NotEnoughBandCoverage, coverage.ItsType);
			Assert.Equal(ChannelBand.TwoPointFourGHz, coverage.ItsChannelBand);

			analysis.AddToDismissedObservations(analysis.ItsConfigurationObservations.Values.Single(o => o.ItsType == ObservationType.OpenNetwork));
			_events.GetEvent<PreEssidCollectionUpdatedEvent>().Publish(EventArgs.Empty);

			Assert.DoesNotContain(analysis.ItsConfigurationObservations.Values, o => o.ItsType == ObservationType.OpenNetwork);
			Assert.Equal(3, analysis.ItsConfigurationObservations.Count);
		}

		/// <summary>
		/// A BSSID heard by the scan, filed in the collections as the scan files it.
		/// </summary>
		private IBssidDetails Heard(string mac, string ssid, uint channel, int rssi)
		{
			ChannelBand band = channel <= 14 ? ChannelBand.TwoPointFourGHz : ChannelBand.FiveGHz;
			var bssid = new BssidDetails(new MacAddress(mac), null)
			{
				ItsSsid = ssid,
				ItsRssi = rssi,
				ItsChannelInfo = new ChannelInfo(Channel.GetChannel(channel, band))
			};
			_collections.AddBssid(bssid);
			return bssid;
		}

		private sealed class NoVendors : IVendorGenerator
		{
			public void Initialize()
			{
			}

			public string GetVendor(IMacAddress mac)
			{
				return null;
			}

			public string GetVendorAppendedMac(IMacAddress address)
			{
				return address.ToString();
			}
		}

		internal sealed class MemorySettings : Dictionary<string, object>, IAppSettingsAccessor
		{
			public T ReadDefaultSetting<T>(string key)
			{
				object value;
				return TryGetValue(key, out value) ? (T)value : default(T);
			}

			public void WriteDefaultSetting<T>(string key, T value)
			{
				this[key] = value;
			}
		}
	}
}
