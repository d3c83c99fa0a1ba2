using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using CoreWlan;
using Foundation;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Converters;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.WiFi.Xamarin.Mac
{
	/// <summary>
	/// The Mac programs' scanner, over CoreWLAN (the Windows programs' are 086 WlanScanner and
	/// NdisScanner): the Wi-Fi interfaces are the adapters, named by their interface name, and a
	/// scan of the selected one gives a reading per network heard. WiFiDataProviderFactory picks
	/// the Vista-and-above scanner on the Mac.
	/// </summary>
	[Export(typeof(IWiFiScanner))]
	[ExportMetadata("PlatformEnvironment", PlatformEnvironmentType.Vista_And_Above)]
	public class CoreWlanScanner : IWiFiScanner
	{
		/// <summary>
		/// The security types a network offers, strongest first, with the authentication and the
		/// text the Mac security icons are named by (005 SecurityTypeToIconNameConverter).
		/// </summary>
		private static readonly (CWSecurity, WlanAuthentication, string)[] SecurityTypes =
		{
			(CWSecurity.WPA2Enterprise, WlanAuthentication.WPA2, "WPA2-Enterprise"),
			(CWSecurity.WPA2Personal, WlanAuthentication.WPA2_PSK, "WPA2-Personal"),
			(CWSecurity.WPAEnterprise, WlanAuthentication.WPA, "WPA-Enterprise"),
			(CWSecurity.WPAPersonal, WlanAuthentication.WPA_PSK, "WPA-Personal"),
			(CWSecurity.WEP, WlanAuthentication.WEP, "WEP"),
			(CWSecurity.None, WlanAuthentication.Open, "Open")
		};

		/// <summary>
		/// The phy modes a network may support and their phy types (WlanPhyType has none for 802.11ax).
		/// </summary>
		private static readonly (CWPhyMode, WlanPhyType)[] PhyModes =
		{
			(CWPhyMode.A, WlanPhyType.Ofdm),
			(CWPhyMode.B, WlanPhyType.Hrdsss),
			(CWPhyMode.G, WlanPhyType.Erp),
			(CWPhyMode.N, WlanPhyType.Ht),
			(CWPhyMode.AC, WlanPhyType.Vht)
		};

		private readonly IEventAggregator _eventAggregator;
		private CWInterface _wifiInterface;

		[ImportingConstructor]
		public CoreWlanScanner(IEventAggregator eventAggregator)
		{
			_eventAggregator = eventAggregator;
		}

		/// <summary>
		/// Announces each Wi-Fi interface in NetworkAdapterAddedEvent.
		/// </summary>
		public void ScanAdapters()
		{
			foreach (CWInterface wifiInterface in CWWiFiClient.SharedWiFiClient.Interfaces)
			{
				_eventAggregator.GetEvent<NetworkAdapterAddedEvent>().Publish(new NetworkAdapterInfo { Description = wifiInterface.InterfaceName });
			}
		}

		/// <summary>
		/// Selects the interface of the adapter's name; an unknown one leaves the selection as it was.
		/// </summary>
		public bool SelectAdapter(NetworkAdapterInfo info)
		{
			CWInterface wifiInterface = info == null ? null : CWWiFiClient.SharedWiFiClient.Interfaces.FirstOrDefault(i => i.InterfaceName == info.Description);
			if (wifiInterface == null)
			{
				return false;
			}
			_wifiInterface = wifiInterface;
			return true;
		}

		/// <summary>
		/// One scan of the selected interface; null before a selection. A failed scan throws with
		/// CoreWLAN's error.
		/// </summary>
		public List<IRawNetworkData> Scan()
		{
			CWInterface wifiInterface = _wifiInterface;
			if (wifiInterface == null)
			{
				return null;
			}
			NSError error;
			NSSet<CWNetwork> networks = wifiInterface.ScanForNetworksWithName(null, out error);
			if (networks == null)
			{
				throw new InvalidOperationException(error.LocalizedDescription);
			}
			DateTime scanTime = DateTime.Now;
			return networks.Select(n => CreateRawNetworkData(n, scanTime)).Where(n => n != null).ToList();
		}

		/// <summary>
		/// One reading: channel, band and width from the network's channel, the frequency of the
		/// primary channel, signal in dBm, the phy modes supported and security. A network whose
		/// BSSID macOS withholds gives null.
		/// </summary>
		private static IRawNetworkData CreateRawNetworkData(CWNetwork network, DateTime scanTime)
		{
			if (network.Bssid == null)
			{
				return null;
			}
			CWChannel channel = network.WlanChannel;
			uint number = (uint)channel.ChannelNumber;
			ChannelBand band = channel.ChannelBand == CWChannelBand.TwoGHz ? ChannelBand.TwoGhz
				: channel.ChannelBand == CWChannelBand.FiveGHz ? ChannelBand.FiveGhz
				: channel.ChannelBand == CWChannelBand.SixGHz ? ChannelBand.SixGhz : ChannelBand.Unknown;
			var rawNetworkData = new RawNetworkData((int)ChannelConverter.ChannelToCenterFrequencyMhz(number, band), (int)number, false)
			{
				ItsBssid = new MacAddress(network.Bssid),
				ItsSsid = network.Ssid ?? string.Empty,
				ItsRssi = (int)network.RssiValue,
				ItsTimestamp = scanTime
			};

			var settings = rawNetworkData.ItsPhyTypeSettings;
			settings.ItsPrimaryChannel = number;
			settings.ChannelBand = band;
			settings.OperationalFrequencyInMhz = (uint)rawNetworkData.ItsFrequency;
			switch (channel.ChannelWidth)
			{
				case CWChannelWidth.FourtyMHz: settings.ItsChannelWidth = ChannelWidthSupport.Forty; break;
				case CWChannelWidth.EightyMHz: settings.ItsChannelWidth = ChannelWidthSupport.Eighty; break;
				case CWChannelWidth.OneHundredSixtyMHz: settings.ItsChannelWidth = ChannelWidthSupport.OneSixty; break;
				default: settings.ItsChannelWidth = ChannelWidthSupport.Twenty; break;
			}
			settings.SetSupportedPhyTypes(PhyModes.Where(p => network.SupportsPhyMode(p.Item1)).Select(p => p.Item2));
			foreach (var (security, authentication, text) in SecurityTypes)
			{
				if (network.SupportsSecurity(security))
				{
					settings.ItsSecurityAuthentication = authentication;
					rawNetworkData.ItsSecurityString = text;
					break;
				}
			}
			return rawNetworkData;
		}
	}
}
