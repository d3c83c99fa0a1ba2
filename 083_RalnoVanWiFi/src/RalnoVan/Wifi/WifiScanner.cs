using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Threading;
using RalnoVan.Diagnostics;
using RalnoVan.Model;
using RalnoVan.Model.Wifi;
using AbstractWifiInterfaceTarget = RalnoVan.Model.Wifi.WifiInterfaceTarget;

namespace RalnoVan.Wifi
{
	/// <summary>
	/// Wifi scanner implements a thread safe wifi scanner which is configurable--however the control
	/// is not provided here.
	/// </summary>
	public sealed class WifiScanner : IDisposable
	{
		private AbstractWifiInterfaceTarget _itsAbstractWifiInterfaceTarget;

		private readonly Logger _logger;

		private readonly object _scanLock = new object();

		public RegisteredEventHandler<IncomingDataEventArgs<IWifiData>> NewWifiDataAvailableEvent =
			new RegisteredEventHandler<IncomingDataEventArgs<IWifiData>>();

		private bool _scanning;
		private Thread _scanThread;
		private int _scanTime;
		private IWifiDataCollector _wifiDataCollector;

		/// <summary>
		/// This class instantiates a wifi scanner to be functional while being thread safe.
		/// </summary>
		public WifiScanner(IWifiDataCollector collector)
		{
			_logger = new Logger(this);
			ItsWifiDataCollector = collector;

			InitializeCustomComponents();
		}

		/// <summary>
		/// Get whether or not the wifi scanner is scanning.
		/// </summary>
		public bool IsScanning
		{
			get { return _scanning; }
			set { _scanning = value; }
		}

		public AbstractWifiInterfaceTarget ItsAbstractWifiInterface
		{
			get { return _itsAbstractWifiInterfaceTarget; }
			set
			{
				// Forwards the interface to the collector, so scanner and collector always use the
				// same adapter.
				_itsAbstractWifiInterfaceTarget = value;
				if (ItsWifiDataCollector != null)
				{
					ItsWifiDataCollector.ItsAbstractWifiInterface = _itsAbstractWifiInterfaceTarget;
				}
			}
		}

		private Thread ItsScanThread
		{
			get { return _scanThread; }
			set { _scanThread = value; }
		}

		public int ItsScanRate
		{
			get { return _scanTime; }
			set { _scanTime = value; }
		}

		private IWifiDataCollector ItsWifiDataCollector
		{
			get { return _wifiDataCollector; }
			set { _wifiDataCollector = value; }
		}

		public void Dispose()
		{
			if (IsScanning)
			{
				Stop();
			}
		}

		/// <summary>
		/// Starts the scanner.
		/// </summary>
		public void Start()
		{
			if (IsScanning)
				_logger.Warn(Resources.WiFiScannerAlreadyStarted);

			if (ItsScanThread != null)
				_logger.Warn(Resources.ScanThreadAlreadyStarted);

			ItsScanThread = new Thread(ThreadLoop);
			ItsScanThread.Start();
			IsScanning = true;
		}

		/// <summary>
		/// Stops the scanner. If the scanner is already stopped, nothing will be done.
		/// </summary>
		public void Stop()
		{
			if (!IsScanning)
				return;

			if (ItsScanThread != null)
			{
				// Interrupt wakes the thread from Sleep, and ThreadLoop exits through
				// ThreadInterruptedException. Stop does not wait for that to happen.
				ItsScanThread.Interrupt();
				ItsScanThread = null;
			}

			IsScanning = false;
		}

		/// <summary>
		/// Fetches data from the windows wlan interface (if initialized).
		/// </summary>
		private IEnumerable<IWifiData> FetchData()
		{
			IEnumerable<IWifiData> entries = new List<IWifiData>();

			if (ItsAbstractWifiInterface == null || ItsAbstractWifiInterface.ItsNetworkInterface == null)
				return entries;

			// _scanLock keeps GetLatestWifiData and Scan from running on the collector at the same
			// time.
			lock (_scanLock)
			{
				try
				{
					// Only Win32Exception is handled here. When it occurs, the empty list is
					// returned.
					entries = ItsWifiDataCollector.GetLatestWifiData();
				}
				catch (Win32Exception e)
				{
					_logger.Warn(Resources.ErrorScanningBssids, e);
				}
			}

			return entries;
		}

		private void InitializeCustomComponents()
		{}

		/// <summary>
		/// Continuously fetches wifi data and requests a new scan until this thread is interrupted.
		/// </summary>
		private void ThreadLoop()
		{
			try
			{
				ThreadRegistry.Instance.AddThread();
				
				while (true)
				{
					// ItsScanRate is in milliseconds and is slept before each fetch, including the
					// first. A value of 0 means no pause between rounds.
					Thread.Sleep(ItsScanRate);
					// Copies the result so subscribers get a list of their own.
					List<IWifiData> newDataList = new List<IWifiData>(FetchData());
					NewWifiDataAvailableEvent.Raise(this, new IncomingDataEventArgs<IWifiData>(newDataList));

					// The scan is requested after reading, so its results are collected on the
					// next pass, one ItsScanRate later.
					lock (_scanLock) { ItsWifiDataCollector.Scan(); }
				}
			}
			catch (ThreadInterruptedException)
			{
				// The thread exits when it is interrupted.
			}
			catch (Exception e)
			{
				_logger.Warn(Resources.ErrorScanningBssids, e);
			}
			finally
			{
				// The thread unregisters however the loop ends.
				ThreadRegistry.Instance.RemoveThread();
			}
		}
	}
}
