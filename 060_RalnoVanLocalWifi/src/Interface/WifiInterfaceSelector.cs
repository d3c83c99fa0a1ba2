using System;
using System.Collections.Generic;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model.Interface;

namespace RalnoVan.Local.Wifi.Interface
{
	/// <summary>
	/// The spectrum program's Wi-Fi adapter menu over the device manager: the adapter names it lists
	/// (read under SyncRoot) and the adapter it scans with. When the device manager's adapter list
	/// changes, the selector reads it again and tells the menu (InterfaceSelectorListUpdatedEvent).
	/// </summary>
	public class WifiInterfaceSelector
	{
		private readonly IWifiDeviceManager _deviceManager;
		private readonly IEventAggregator _eventAggregator;
		private List<string> _interfaceNames = new List<string>();

		public WifiInterfaceSelector(IWifiDeviceManager deviceManager, IEventAggregator eventAggregator)
		{
			_deviceManager = deviceManager;
			_eventAggregator = eventAggregator;
			UpdateStatus();
			_eventAggregator.GetEvent<DeviceManagerInterfaceListUpdatedEvent>().Subscribe(OnInterfaceListUpdated, true);
		}

		private void OnInterfaceListUpdated(EventArgs e)
		{
			UpdateStatus();
			_eventAggregator.GetEvent<InterfaceSelectorListUpdatedEvent>().Publish(EventArgs.Empty);
		}

		public object SyncRoot { get; } = new object();

		/// <summary>
		/// The adapter names as of the last UpdateStatus; empty while the manager is not initialized.
		/// </summary>
		public IEnumerable<string> InterfaceNames
		{
			get { return _interfaceNames; }
		}

		/// <summary>
		/// Reads the adapter names from the device manager again.
		/// </summary>
		public void UpdateStatus()
		{
			var names = _deviceManager.IsInitialized ? _deviceManager.GetInterfaceNames() : new List<string>();
			lock (SyncRoot)
			{
				_interfaceNames = names;
			}
		}

		/// <summary>
		/// Scans with the named adapter; a name the manager does not know (such as the menu's
		/// no-adapter entry) stops the scan. The data model is not changed by the choice.
		/// </summary>
		public void SelectInterface(string name, IDataModel dataModel)
		{
			if (_deviceManager.IsInitialized && _deviceManager.SetSelectedInterface(name))
			{
				_deviceManager.StartScan();
			}
			else if (_deviceManager.IsInitialized)
			{
				_deviceManager.StopScan();
			}
		}
	}
}
