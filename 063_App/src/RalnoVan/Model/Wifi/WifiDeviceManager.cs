using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Diagnostics;
using RalnoVan.Wifi;

namespace RalnoVan.Model.Wifi
{
    /// <summary>
    /// Joins the classic Wi-Fi parts the adapter toolstrip and the Wi-Fi graphs work through: the
    /// device monitor lists the adapters, the scanner reads the selected one through its
    /// collector, and each scan's readings go to the incoming collection.
    /// </summary>
    public sealed class WifiDeviceManager : IDisposable
    {
        private static readonly object InstanceLock = new object();
        private static WifiDeviceManager _instance;

        private readonly WifiScanner _scanner;

        /// <summary>
        /// Raised when a scan starts.
        /// </summary>
        public RegisteredEventHandler<EventArgs> WifiScanStartEvent = new RegisteredEventHandler<EventArgs>();

        /// <summary>
        /// Reads the adapters of the system's WLAN interface.
        /// </summary>
        public WifiDeviceManager()
            : this(new ManagedWifiDeviceMonitor(), new ManagedWifiDataCollector())
        {
        }

        public WifiDeviceManager(AbstractWifiDeviceMonitor deviceMonitor, IWifiDataCollector collector)
        {
            ItsWifiDeviceMonitor = deviceMonitor;
            _scanner = new WifiScanner(collector);
            _scanner.NewWifiDataAvailableEvent.ItsEvent += OnNewWifiDataAvailable;
            IsInitialized = true;
        }

        /// <summary>
        /// The one manager of the views that do not get one handed in.
        /// </summary>
        public static WifiDeviceManager Instance
        {
            get
            {
                lock (InstanceLock)
                {
                    return _instance ?? (_instance = new WifiDeviceManager());
                }
            }
        }

        public bool IsInitialized { get; private set; }

        public bool IsScanning
        {
            get { return _scanner.IsScanning; }
        }

        public AbstractWifiDeviceMonitor ItsWifiDeviceMonitor { get; private set; }

        /// <summary>
        /// The selected adapter; null until one is selected.
        /// </summary>
        public WifiInterfaceTarget ItsAbstractWifiInterface
        {
            get { return _scanner.ItsAbstractWifiInterface; }
        }

        /// <summary>
        /// Milliseconds between two scans.
        /// </summary>
        public int ItsWifiScanRate
        {
            get { return _scanner.ItsScanRate; }
            set { _scanner.ItsScanRate = value; }
        }

        public List<string> GetInterfaceNames()
        {
            return ItsWifiDeviceMonitor.FetchInterfaces().Select(target => target.MyInterfaceDescription).ToList();
        }

        /// <summary>
        /// Selects the adapter of that description; an unknown one leaves the selection as it is.
        /// </summary>
        public bool SetSelectedInterface(string interfaceDescription)
        {
            WifiInterfaceTarget target = ItsWifiDeviceMonitor.FetchInterfaces().FirstOrDefault(t => t.MyInterfaceDescription == interfaceDescription);
            if (target == null)
            {
                return false;
            }
            _scanner.ItsAbstractWifiInterface = target;
            return true;
        }

        /// <summary>
        /// Starts scanning the selected adapter; without one, or while scanning, nothing happens.
        /// </summary>
        public void StartScan()
        {
            if (IsScanning || ItsAbstractWifiInterface == null)
            {
                return;
            }
            _scanner.Start();
            WifiScanStartEvent.Raise(this, EventArgs.Empty);
        }

        public void StopScan()
        {
            _scanner.Stop();
        }

        /// <summary>
        /// The toolstrip's name for stopping before it changes the adapter.
        /// </summary>
        public void StopScanning()
        {
            StopScan();
        }

        public void Dispose()
        {
            _scanner.NewWifiDataAvailableEvent.ItsEvent -= OnNewWifiDataAvailable;
            _scanner.Dispose();
            ItsWifiDeviceMonitor.Dispose();
        }

        private void OnNewWifiDataAvailable(object sender, IncomingDataEventArgs<IWifiData> e)
        {
            IncomingWifiCollection.Instance.AddRangeToCurrentContainer(e.Data);
        }
    }
}
