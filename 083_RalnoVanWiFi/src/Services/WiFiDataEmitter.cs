/*
 * Exported both as itself and as IWiFiDataEmitter; it holds two public threads, one for scanning
 * and one for adapter scanning, along with the IWiFiScanner stored as ItsWiFiDataProvider and an
 * event aggregator.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;
using System;
using System.ComponentModel.Composition;
using System.Threading;

namespace RalnoVan.WiFi.Services
{
	[Export(typeof (WiFiDataEmitter)), Export(typeof (IWiFiDataEmitter))]
	public partial class WiFiDataEmitter : IWiFiDataEmitter, IDisposable
	{
		public Thread ScanThread;
		public Thread AdapterScanThread;

		private readonly IEventAggregator ItsEventAggregator;
		private readonly IWiFiScanner ItsWiFiDataProvider;
	}
}
