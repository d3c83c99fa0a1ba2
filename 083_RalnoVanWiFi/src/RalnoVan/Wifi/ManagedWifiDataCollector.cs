using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using RalnoVan.Diagnostics;
using RalnoVan.Model.Wifi;
using ManagedWifi;
using ManagedWifi.Wlan;

namespace RalnoVan.Wifi
{
	/// <summary>
	/// Collector backed by the native WLAN API. Each BSS entry is paired with the available-network
	/// entry of the same SSID, which supplies the security settings and signal quality.
	/// </summary>
	public sealed class ManagedWifiDataCollector : AbstractWifiDataCollector
	{
		/// <summary>
		/// Instantiates a ManagedWifiDataCollector.
		/// </summary>
		public ManagedWifiDataCollector()
			: base()
		{}

		/// <summary>
		/// Performs shutdown tasks.
		/// </summary>
		public override void Dispose()
		{
		}

		/// <summary>
		/// Retrieves the latest available WifiData from the interface.
		/// </summary>
		/// <returns>A list of WifiData is returned (1 per BSSID/adapter).</returns>
		public override IEnumerable<IWifiData> GetLatestWifiData()
		{
			List<IWifiData> wifiDataList = new List<IWifiData>();
			
			if (ItsNetworkInterface == null)
				return wifiDataList;
			
			IEnumerable<WlanBssEntryN> bssEntries = ItsAbstractWifiInterface.ItsWlanInterface.GetNetworkBssList();
			IEnumerable<WlanAvailableNetwork> availableNetworkEntries = ItsAbstractWifiInterface.ItsWlanInterface.GetAvailableNetworkList(WlanGetAvailableNetworkFlags.IncludeAllManualHiddenProfiles);

			if (bssEntries == null || availableNetworkEntries == null)
				return wifiDataList;

			// One instance is reused for every BSS entry. It is overwritten only on a match, and a
			// miss skips the entry, so values from an earlier match never reach ConvertToWifiData.
			WlanAvailableNetwork availableNetworkEntry = new WlanAvailableNetwork();

			foreach (WlanBssEntryN bssEntry in bssEntries)
			{
				string ssid = Encoding.ASCII.GetString(bssEntry.BaseEntry.dot11Ssid.SSID, 0,
				                                       (int) bssEntry.BaseEntry.dot11Ssid.SSIDLength);
				// Hidden networks report an empty SSID. Both sides map it to DefaultSsid so hidden
				// entries can still be paired, and WifiData.ItsSsid turns it back into "".
				if (String.IsNullOrEmpty(ssid)) ssid = Resources.DefaultSsid;
				// Pairing is by SSID alone, so every BSSID sharing a name gets the first
				// available-network entry with that name.
				bool found = FindAvailableNetwork(ssid, availableNetworkEntries, ref availableNetworkEntry);

				if (!found)
					continue;

				IWifiData wifiData = ConvertToWifiData(ssid, bssEntry, availableNetworkEntry);
				// Entries whose HT information elements fail to parse come back null and are
				// dropped.
				if (wifiData != null)
					wifiDataList.Add(wifiData);
			}

			return wifiDataList;
		}

		/// <summary>
		/// Tells the interface to scan one more time now (as opposed to a scheduled scan).
		/// </summary>
		public override void Scan()
		{
			// Failures are logged rather than thrown, because this runs on the scan thread and an
			// escaping exception would end its loop.
			try
			{
				if (ItsAbstractWifiInterface.ItsWlanInterface != null)
				{
					ItsAbstractWifiInterface.ItsWlanInterface.Scan();
				}
			}
			catch (Win32Exception e)
			{
				ItsLogger.Warn(Resources.Win32ExceptionWarning, e);
			}
			catch (Exception e)
			{
				ItsLogger.Warn(Resources.GenericErrorFetchingEntries, e);
			}
		}

		/// <summary>
		/// Converts the given WlanAvailableNetwork and the WlanBssEntry to wifi data.
		/// </summary>
		/// <param name="ssid">The SSID of the BSS entry from Microsoft.</param>
		/// <param name="bssEntry">The BssEntry.</param>
		/// <param name="availableNetwork">The WlanAvailableNetwork.</param>
		/// <returns>Null if unsuccessful.</returns>
		private static IWifiData ConvertToWifiData(string ssid, WlanBssEntryN bssEntry,
		                                           WlanAvailableNetwork availableNetwork)
		{
			WifiData wifiData = new WifiData(bssEntry.BaseEntry.dot11Bssid);

			WifiUtilities.ConvertToMbs(bssEntry.BaseEntry.wlanRateSet.Rates, wifiData.ItsRateList, wifiData.IsTypeN);
			wifiData.IsTypeN = (bssEntry.BaseEntry.dot11BssPhyType == Dot11PhyType.Ht);
			
			if (wifiData.IsTypeN && bssEntry.IEs != null && bssEntry.IEs.Length > 0)
			{
				wifiData.ItsTypeNSettings = IeParser.Parse(bssEntry.IEs);
				if (wifiData.ItsTypeNSettings == null)
					return null;

				// HT rates not already present are appended, then the list is sorted ascending,
				// because ItsMaxRate reads the last element as the maximum.
				wifiData.ItsRateList.AddRange(wifiData.ItsTypeNSettings.Rates.Where(f => !wifiData.ItsRateList.Contains(f)));
				wifiData.ItsRateList.Sort();
			}

			int linkSignal = WifiUtilities.ComputeRssi(bssEntry.BaseEntry.linkQuality);
			// Keeps the stronger of the reported RSSI and the one derived from link quality, i.e.
			// the larger dBm value.
			wifiData.ItsRssi = bssEntry.BaseEntry.rssi > linkSignal ? bssEntry.BaseEntry.rssi : linkSignal;
			wifiData.ItsSsid = ssid;
			wifiData.ItsChannel = WifiUtilities.ConvertToChannel(bssEntry.BaseEntry.chCenterFrequency);
			wifiData.ItsNetworkType = bssEntry.BaseEntry.dot11BssType.ToString();
			wifiData.ItsPrivacyString = WifiUtilities.CreatePrivacyString(availableNetwork.dot11DefaultAuthAlgorithm, 
				availableNetwork.dot11DefaultCipherAlgorithm);
			wifiData.ItsMode = WifiUtilities.ConvertToString(bssEntry.BaseEntry.dot11BssType);
			wifiData.ItsSignalQuality = availableNetwork.wlanSignalQuality;

			return wifiData;
		}

		/// <summary>
		/// Find the wlan available network with the specified SSID.
		/// </summary>
		/// <param name="ssid">The SSID to find an entry for.</param>
		/// <param name="entries">The list of available network to search.</param>
		/// <param name="availableNetwork">The found network.</param>
		/// <returns>True if an entry was found.</returns>
		private static bool FindAvailableNetwork(string ssid, IEnumerable<WlanAvailableNetwork> entries, ref WlanAvailableNetwork availableNetwork)
		{
			// A null list finds nothing. Otherwise the first entry with an exactly equal,
			// case-sensitive SSID wins.
			if (entries != null)
			{
				foreach (WlanAvailableNetwork entry in entries)
				{
					string entrySsid = Encoding.ASCII.GetString(entry.dot11Ssid.SSID, 0, (int)entry.dot11Ssid.SSIDLength);
					if (String.IsNullOrEmpty(entrySsid)) entrySsid = Resources.DefaultSsid;
					if (entrySsid.Equals(ssid))
					{
						availableNetwork = entry;
						return true;
					}
				}
			}

			return false;
		}
	}
}
