using System;
using System.Collections.Generic;
using System.Threading;
using System.Net.Sockets;
using Ralnovan.WiSpy;

using RalnoVan.WiSpy;
using RalnoVan.Utils;

namespace RalnoVan.WiSpy
{
	/// <summary>
	/// Handles registering devices for the device factory,
	/// and adding/removing devices from the list of available devices.
	/// </summary>
	public class DeviceManager : Singleton<DeviceManager>, IDeviceManager
	{
		/// <summary>
		/// List of all connected devices.
		/// </summary>
		DeviceCollection _deviceRegistry = new DeviceCollection();

		/// <summary>
		/// Filter used to filter out which devices should be of interest.
		/// </summary>
		private IDeviceFilter _filter;
		public IDeviceFilter Filter
		{
			get { return _filter; }
			set
			{
				_filter = value;
				if (value != null)
					foreach (IDeviceMonitor monitor in Monitors)
						monitor.Filter = value;
			}
		}

		/// <summary>
		/// List of all connected devices.
		/// </summary>
		public DeviceCollection Devices
		{
			get { return _deviceRegistry; }
		}

		List<IDeviceMonitor> _monitorList = new List<IDeviceMonitor>();
		public List<IDeviceMonitor> Monitors
		{
			get { return _monitorList; }
		}

		ServerInfoCollection _serverRegistry = new ServerInfoCollection();
		public List<IServerInfo> Servers
		{
			get
			{ 
				List<IServerInfo> servers = new List<IServerInfo>();
				 // Returns a copy so callers can enumerate or change the list without touching the
				 // registry.
				 _serverRegistry.CopyTo(servers);
				return servers;
			}
		}

		public event EventHandler<DeviceEventArgs> DeviceRegistered;
		private void OnDeviceRegistered(Device device)
		{
			if (DeviceRegistered != null)
				DeviceRegistered(this, new DeviceEventArgs(device));
		}

		public event EventHandler<DeviceEventArgs> DeviceUnregistered;
		private void OnDeviceUnregistered(Device device)
		{
			if (DeviceUnregistered != null)
				DeviceUnregistered(this, new DeviceEventArgs(device));
		}

		public event EventHandler<ServerInfoEventArgs> ServerRegistered;
		private void OnServerRegistered(IServerInfo server)
		{
			if (ServerRegistered != null)
				ServerRegistered(this, new ServerInfoEventArgs(server));
		}

		public event EventHandler<ServerInfoEventArgs> ServerUnregistered;
		private void OnServerUnregistered(IServerInfo server)
		{
			if (ServerUnregistered != null)
				ServerUnregistered(this, new ServerInfoEventArgs(server));
		}

		/// <summary>
		/// Construct the DeviceManager singleton
		/// </summary>
		public DeviceManager()
		{
			// Only the USB HID monitor is created here; network discovery is added later through
			// ConstructNetworkMonitor, so Start before that call watches local devices only.
			InitializeMonitors(new FilterChan33());
		}

		#region Device Registry Methods

		/// <summary>
		/// Registers a device.
		/// </summary>
		public void RegisterDevice(Device device)
		{
			// Registering the same device twice is ignored, so DeviceRegistered fires at most once
			// per device while it stays in the registry.
			if (Devices.Contains(device) == false)
			{
				Devices.Add(device);
				OnDeviceRegistered(device);
			}
		}

		/// <summary>
		/// Removes a device.
		/// </summary>
		public void UnregisterDevice(Device device)
		{
			// The device is closed and the event raised only when it was actually in the registry,
			// so repeated removals do nothing.
			if (Devices.Remove(device))
			{
				device.Close();
				OnDeviceUnregistered(device);
			}
		}

		/// <summary>
		/// Finds some device based on the filter function specified.
		/// </summary>
		/// <param name="matchFunction">A delegate function that searches for a device.</param>
		/// <returns>The device found, or null if there was not one that matches the method.</returns>
		public Device FindDevice(Predicate<Device> matchFunction)
		{
			return Devices.Find(matchFunction);
		}

		/// <summary>
		/// Finds a device based on the name provided.
		/// </summary>
		/// <param name="deviceName">The name of the device.</param>
		/// <returns>The device found.</returns>
		public Device FindDevice(string deviceName)
		{
			return FindDevice(delegate(Device device) { return deviceName.Equals(device.Name, StringComparison.CurrentCultureIgnoreCase); });
		}

		/// <summary>
		/// Finds a device based on the specified id.
		/// </summary>
		/// <param name="deviceId">The id of the device to find.</param>
		/// <returns>The device found.</returns>
		public Device FindDevice(Guid deviceId)
		{
			return FindDevice(delegate(Device device) { return device.Id.Equals(deviceId); });
		}

		#endregion

		#region Control Methods

		/// <summary>
		/// This begins monitoring device insert/removal events.
		/// </summary>
		public void Start()
		{
			foreach (IDeviceMonitor monitor in Monitors)
				monitor.Start();
		}

		/// <summary>
		/// This stops monitoring device insert/removal events.
		/// </summary>
		public void Stop()
		{
			foreach (IDeviceMonitor monitor in Monitors)
				monitor.Stop();

			while (Devices.Count > 0)
			{
				// Always takes the first entry because UnregisterDevice shrinks the list; if a
				// device could not be removed this loop would never end.
				Device device = Devices[0];
				UnregisterDevice(device);
				// Disposal happens after the unregister event, so handlers still see a usable
				// device object.
				IDisposable device_dispose = device as IDisposable;
				if (device_dispose != null)
					device_dispose.Dispose();
			}
		}

		#endregion

		/// <summary>
		/// Network monitor that is registered to auto-discover networked devices.
		/// </summary>
		NetworkMonitor _networkMonitor;
		public NetworkMonitor NetMon
		{
			get { return _networkMonitor; }
			internal set { _networkMonitor = value; }
		}

		/// <summary>
		/// Connect to a host.
		/// </summary>
		/// <param name="server">The server to connect to.</param>
		public void ServerConnect(IServerInfo server)
		{
			// Throws if ConstructNetworkMonitor has not been called or the monitor was stopped,
			// since NetMon is then null.
			NetMon.Connect(server);
		}

		/// <summary>
		/// Create the Network Monitor.
		/// </summary>
		/// <param name="broadcastPort">Port the server(s) display</param>
		public void ConstructNetworkMonitor(int broadcastPort)
		{
			// Calling this again adds a second monitor to the list while the earlier one stays
			// registered and subscribed.
			NetMon = new NetworkMonitor(broadcastPort);
			NetMon.DeviceDiscovered += NetworkMonitor_DeviceDiscovered;
			NetMon.DeviceRemoved += NetworkMonitor_DeviceRemoved;
			NetMon.ServerRegistered += NetworkMonitor_ServerRegistered;
			NetMon.ServerUnregistered += NetworkMonitor_ServerUnregistered;
			// The monitor is only started by a later call to Start; adding it here does not begin
			// discovery.
			Monitors.Add(NetMon);
		}

		/// <summary>
		/// Stop Network discovery.
		/// </summary>
		public void StopNetworkMonitor()
		{
			if (NetMon != null)
			{
				NetMon.Stop();
				// Event handlers stay attached to the stopped monitor; only the list entry and the
				// reference are dropped.
				Monitors.Remove(NetMon);
				NetMon = null;
			}
		}

		/// <summary>
		/// The HidMonitor will notify this DeviceManager when a Device is removed
		/// </summary>
		private void HidMonitor_DeviceRemoved(object sender, DeviceEventArgs e)
		{
			// Looks the device up by name using the event path, matched without regard to case.
			Device d = FindDevice(e.Path);
			if (d != null)
				UnregisterDevice(d);
		}

		/// <summary>
		/// The HidMonitor will notify this DeviceManager when a Device is found
		/// </summary>
		private void HidMonitor_DeviceDiscovered(object sender, DeviceEventArgs e)
		{
			RegisterDevice((Device)e.Device);
		}

		/// <summary>
		/// The port listener will notify this DeviceManager of a Device is lost.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void NetworkMonitor_DeviceRemoved(object sender, DeviceEventArgs e)
		{
			UnregisterDevice((Device)e.Device);
		}

		/// <summary>
		/// The port listener will notify this DeviceManager of a Device is found.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void NetworkMonitor_DeviceDiscovered(object sender, DeviceEventArgs e)
		{
			RegisterDevice((Device)e.Device);
		}

		void NetworkMonitor_ServerRegistered(object sender, ServerInfoEventArgs e)
		{
			RegisterServer(e.Server);
		}

		void NetworkMonitor_ServerUnregistered(object sender, ServerInfoEventArgs e)
		{
			UnregisterServer(e.Server);
		}

		public void RegisterServer(IServerInfo server)
		{
			if (server != null)
			{
				if (!_serverRegistry.Contains(server))
				{
					_serverRegistry.Add(server);
					OnServerRegistered(server);
				}
			}
		}

		public void UnregisterServer(IServerInfo server)
		{
			if (server != null)
			{
				// The unregistered event fires even when the server was not in the registry,
				// unlike RegisterServer which skips duplicates.
				_serverRegistry.Remove(server);
				OnServerUnregistered(server);
			}
		}

		/// <summary>
		/// The filter is passed to the HID monitor and decides which plugged-in devices it reports.
		/// </summary>
		void InitializeMonitors(IDeviceFilter filter)
		{
			IDeviceMonitor hidMonitor = new HidMonitor(filter);
			((HidMonitor)hidMonitor).DeviceRemoved += new EventHandler<DeviceEventArgs>(HidMonitor_DeviceRemoved);
			((HidMonitor)hidMonitor).DeviceDiscovered += new EventHandler<DeviceEventArgs>(HidMonitor_DeviceDiscovered);
			Monitors.Add(hidMonitor);
		}
	}
}
