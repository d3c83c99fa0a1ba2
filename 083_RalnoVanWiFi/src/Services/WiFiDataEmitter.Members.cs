using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Services
{
	public partial class WiFiDataEmitter
	{
		/// <summary>
		/// Pause between two scans of the selected adapter.
		/// </summary>
		public static readonly TimeSpan ScanInterval = TimeSpan.FromSeconds(1);

		private volatile bool ItsRunningFlag;
		private readonly object ItsScanLock = new object();

		/// <summary>
		/// Takes the scanner the factory picks for this platform; with none, a scanner that finds
		/// nothing.
		/// </summary>
		[ImportingConstructor]
		public WiFiDataEmitter(IEventAggregator eventAggregator, WiFiDataProviderFactory wiFiDataProviderFactory)
		{
			this.ItsEventAggregator = eventAggregator;
			this.ItsWiFiDataProvider = wiFiDataProviderFactory.ItsWiFiDataProvider ?? new NullWiFiScanner();
		}

		/// <summary>
		/// Starts scanning on a background thread; each scan's readings go out in
		/// RawNetworkDataAvailableEvent. A second Start while running does nothing.
		/// </summary>
		public void Start()
		{
			lock (this.ItsScanLock)
			{
				if (this.ItsRunningFlag)
				{
					return;
				}
				this.ItsRunningFlag = true;
				this.ScanThread = new Thread(this.ScanLoop) { IsBackground = true, Name = "WiFiDataEmitter scan" };
				this.ScanThread.Start();
			}
		}

		public void Stop()
		{
			Thread scanThread;
			lock (this.ItsScanLock)
			{
				this.ItsRunningFlag = false;
				scanThread = this.ScanThread;
				this.ScanThread = null;
			}
			if (scanThread != null && scanThread != Thread.CurrentThread)
			{
				scanThread.Join();
			}
		}

		/// <summary>
		/// Hands the adapter to the scanner. The choice itself is announced by NetworkAdaptersProvider, and
		/// RescanWithNetworkAdapter answers the announcement through this, so nothing is announced here.
		/// </summary>
		public bool SelectAdapter(NetworkAdapterInfo info)
		{
			return this.ItsWiFiDataProvider.SelectAdapter(info);
		}

		/// <summary>
		/// Lists the adapters on a background thread; each one is announced in
		/// NetworkAdapterAddedEvent by the scanner.
		/// </summary>
		public void StartAdapterScan()
		{
			this.AdapterScanThread = new Thread(this.ItsWiFiDataProvider.ScanAdapters) { IsBackground = true, Name = "WiFiDataEmitter adapters" };
			this.AdapterScanThread.Start();
		}

		public void RescanWithNetworkAdapter(NetworkAdapterInfo adapterInfo)
		{
			this.Stop();
			if (this.SelectAdapter(adapterInfo))
			{
				this.Start();
			}
		}

		/// <summary>
		/// One scan: a scanner error is published as RawNetworkDataException and scanning goes
		/// on; no list (no adapter selected) publishes nothing.
		/// </summary>
		public void ScanOnce()
		{
			List<IRawNetworkData> networks;
			try
			{
				networks = this.ItsWiFiDataProvider.Scan();
			}
			catch (Exception e)
			{
				this.ItsEventAggregator.GetEvent<RawNetworkDataException>().Publish(e);
				return;
			}
			if (networks != null)
			{
				this.ItsEventAggregator.GetEvent<RawNetworkDataAvailableEvent>().Publish(networks);
			}
		}

		private void ScanLoop()
		{
			while (this.ItsRunningFlag)
			{
				this.ScanOnce();
				Thread.Sleep(ScanInterval);
			}
		}

		public void Dispose()
		{
			this.Stop();
		}
	}
}
