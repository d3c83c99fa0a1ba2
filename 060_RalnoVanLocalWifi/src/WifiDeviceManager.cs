/*
 * Keeps the current list of Wi-Fi adapters and lets callers pick one and start or stop scans. The
 * constructor subscribes to adapter-list updates, creates the scan logger and starts data
 * collection on the shared adapter service. Each update replaces the cached array under a lock,
 * then republishes as DeviceManagerInterfaceListUpdatedEvent. Scan start and stop first open or
 * close the logger's cycle, then publish the matching event. Dispose unsubscribes and closes any
 * open cycle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Local.Wifi.Interface;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Local.Wifi
{
    public class WifiDeviceManager : IWifiDeviceManager, IDisposable
    {
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Guards reads and replacements of _interfaces between the event handler and callers.
        /// </summary>
        private readonly object _interfacesLock = new object();
        private NetworkAdapterInfo[] _interfaces;
        private WifiLogger _wifiLogger;
        private readonly WifiServicesContainer _wifiServices;

        public WifiDeviceManager(IEventAggregator ea, WifiServicesContainer wsc)
        {
            _eventAggregator = ea;
            _wifiServices = wsc;
            Initialize();
        }

        public bool IsInitialized { get; private set; }

        public NetworkAdapterInfo[] ItsInterfaces
        {
            get
            {
                lock (_interfacesLock)
                {
                    // Before the first update the array is null, so an empty array is stored and
                    // returned. Callers therefore get no null here.
                    return _interfaces ??
                           (_interfaces = new NetworkAdapterInfo[0]);
                }
            }
        }

        public string LogDatabase { get; set; }

        public void Dispose()
        {
            DisposeOfNetworkAdapterListUpdatedEventHandlers();
            if (IsInitialized)
            {
                _wifiLogger.EndScanCycle();
            }
        }

        public List<string> GetInterfaceNames()
        {
            return ItsInterfaces.Select(e => e.AdapterName).ToList();
        }

        public bool SetSelectedInterface(string adapterName)
        {
            // Matches on exact, case-sensitive name. When names repeat, the first match wins.
            var selectedInterface = ItsInterfaces.FirstOrDefault(e => e.AdapterName == adapterName);
            if (selectedInterface == null)
            {
                return false;
            }

            // The selection is written to the shared services container, not held here.
            _wifiServices.Adapter.SelectedAdapter = selectedInterface;

            return true;
        }

        public void StartScan()
        {
            _wifiLogger.BeginScanCycle();

            _eventAggregator.GetEvent<WifiScanStartEvent>().Publish(EventArgs.Empty);
        }

        public void StopScan()
        {
            _wifiLogger.EndScanCycle();
            _eventAggregator.GetEvent<WifiScanStopEvent>().Publish(EventArgs.Empty);
        }

        private void Initialize()
        {
            // The flag is set before the subscription and the logger exist.
            IsInitialized = true;
            SubscribeToNetworkAdapterListUpdated();
            _wifiLogger = new WifiLogger(_eventAggregator, _wifiServices);
            _wifiServices.Adapter.StartDataCollection();
        }

        private void SubscribeToNetworkAdapterListUpdated()
        {
            _eventAggregator.GetEvent<NetworkAdapterListUpdatedEvent>().Subscribe(HandleNetworkAdapterListUpdated);
        }

        private void DisposeOfNetworkAdapterListUpdatedEventHandlers()
        {
            _eventAggregator.GetEvent<NetworkAdapterListUpdatedEvent>().Unsubscribe(HandleNetworkAdapterListUpdated);
        }

        private void HandleNetworkAdapterListUpdated(NetworkAdapterListInfo networkAdapterList)
        {
            lock (_interfacesLock)
            {
                // The list is copied to a new array, so arrays already handed out stay unchanged.
                _interfaces = networkAdapterList.NetworkAdapterInfoList.ToArray();
            }
            // This publishes outside the lock, so subscribers that read ItsInterfaces do not run
            // while the lock is held.
            _eventAggregator.GetEvent<DeviceManagerInterfaceListUpdatedEvent>().Publish(EventArgs.Empty);
        }
    }
}
