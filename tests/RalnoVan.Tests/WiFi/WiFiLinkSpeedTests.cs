using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using IPIntertop;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using RalnoVan.WiFi.Windows.WiFiLinkSpeed;
using Xunit;

namespace RalnoVan.Tests.WiFi
{
	/// <summary>
	/// The link speed the Office group details show: 086's provider, composed with the adapters
	/// provider as the programs compose them, reads the selected adapter's speed from the IP helper.
	/// </summary>
	public class WiFiLinkSpeedTests
	{
		[Fact]
		public void TheSelectedAdaptersLinkSpeedIsReadFromItsNetworkInterface()
		{
			var events = new EventAggregator();
			using (var container = new CompositionContainer(new TypeCatalog(typeof(WiFiLinkSpeedProvider), typeof(NetworkAdaptersProvider))))
			{
				container.ComposeExportedValue<IEventAggregator>(events);
				var provider = container.GetExportedValue<IWiFiLinkSpeedProvider>();
				var adapters = container.GetExportedValue<NetworkAdaptersProvider>();

				Assert.Equal(WiFiConnectionStatus.AdapterOff, provider.CanReturnLinkSpeed());
				Assert.Equal("0Mbps", provider.GetLinkSpeedString());

				// An adapter the IP helper does not list counts as connected, with no speed.
				adapters.ItsSelectedNetworkAdapterInfo = new NetworkAdapterInfo { Description = "no such adapter" };
				Assert.Equal(WiFiConnectionStatus.Connected, provider.CanReturnLinkSpeed());
				Assert.Equal(0, provider.GetLinkSpeedMbps());

				IP_ADAPTER_ADDRESSES listed = IPAddressExtension.GetAllNetworkInterfaces(FAMILY.AF_INET).First();
				adapters.ItsSelectedNetworkAdapterInfo = new NetworkAdapterInfo { Description = listed.Description };
				bool known = listed.TrasmitLinkSpeed != ulong.MaxValue;
				Assert.Equal(known ? WiFiConnectionStatus.Connected : WiFiConnectionStatus.NotConnected, provider.CanReturnLinkSpeed());
				Assert.Equal(known ? listed.TrasmitLinkSpeed / 1000000d : 0, provider.GetLinkSpeedMbps());
			}
		}
	}
}
