/*
 * Returns raw readings from Scan, scans for adapters, and selects an adapter, reporting success.
 */
using System.Collections.Generic;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Interfaces
{
	public interface IWiFiScanner
	{
		List<IRawNetworkData> Scan();
        bool SelectAdapter(NetworkAdapterInfo info);
        void ScanAdapters();
	}
}
