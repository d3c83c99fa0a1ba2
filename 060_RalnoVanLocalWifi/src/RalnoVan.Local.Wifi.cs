/*
 * Disposable contract that holds a network adapter, triggers scans and returns the latest access
 * point data.
 */
using System;
using System.Collections.Generic;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Local.Wifi
{
	public interface IWifiDataCollector : IDisposable
	{
		NetworkAdapterInfo ItsNetworkAdapter { get; set; }
		IEnumerable<ChanalyzerAccessPoint> GetLatestWifiData();
		void Scan();
	}
}
