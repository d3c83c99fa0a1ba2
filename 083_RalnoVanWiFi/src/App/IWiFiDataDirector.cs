/*
 * Contract for passing scan results on: it sends access point store event data onward and exports
 * lists of raw network readings.
 */
using System.Collections.Generic;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.App
{
	public interface IWiFiDataDirector
	{
		void SendDataToApStore(ApStoreEventArgs args);

		void ExportRawNetworkData(List<IRawNetworkData> args);
	}
}
