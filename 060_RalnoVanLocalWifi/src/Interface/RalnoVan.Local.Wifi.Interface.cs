/*
 * Contract for managing Wi-Fi network adapters: listing them by name, selecting one, and starting
 * or stopping scanning.
 */
using System.Collections.Generic;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Local.Wifi.Interface
{
	public interface IWifiDeviceManager
	{
		bool IsInitialized { get; }
		NetworkAdapterInfo[] ItsInterfaces { get; }
		List<string> GetInterfaceNames();
		void StartScan();
		void StopScan();
		bool SetSelectedInterface(string selectedInterface);
	}
}
