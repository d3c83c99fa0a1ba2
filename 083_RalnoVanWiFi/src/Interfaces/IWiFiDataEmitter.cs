/*
 * Controls scanning: start and stop, adapter selection, adapter scans, and rescanning with a given
 * adapter.
 */
using RalnoVan.WiFi.Models;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.WiFi.Interfaces
{
	public interface IWiFiDataEmitter
	{
        void Start();

		void Stop();
        bool SelectAdapter(NetworkAdapterInfo info);

        void StartAdapterScan();

		void RescanWithNetworkAdapter(NetworkAdapterInfo adapterInfo);
	}
}
