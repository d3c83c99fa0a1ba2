using System;
using System.Collections.Generic;
using RalnoVan.Utils;
using RalnoVan.WiSpy;

namespace Ralnovan.WiSpy
{
	/// <summary>
	/// Maintains list of available devices.  Monitors for port insertion and removal and 
	/// updates the device list accordingly.
	/// </summary>
	/// <seealso cref="Ralnovan.WiSpy.IDeviceMonitor"/>
	/// <example>
	/// The following example, demonstrates adding a callback function to be notified of add and remove events.
	/// <code>
	///    // add eventhandler
	///    DeviceManager.Instance.DeviceRegistered += new EventHandler&lt;DeviceEventArgs &gt; (AddDevice);
	///    // start monitoring
	///    DeviceManager.Instance.Start();
	///    // stop monitoring
	///    DeviceManager.Instance.Stop();
	/// </code>
	/// </example>
	public class DeviceManager : Singleton<DeviceManager>, IDeviceManager
	{

        public void ConstructNetworkMonitor(int broadcastPort)
        {
            _networkMonitor = new NetworkMonitor(this, broadcastPort);
            _monitorList.Add(_networkMonitor);
        }

        public void StopNetworkMonitor()
        {
            if (null != _networkMonitor)
            {
                _networkMonitor.Stop();
                _monitorList.Remove(_networkMonitor);
                _networkMonitor = null;
            }
        }

		#region fields
		#region synchronized events

		public event EventHandler<DeviceEventArgs> DeviceRegistered;

		public event EventHandler<DeviceEventArgs> DeviceUnregistered;

		public event EventHandler<ServerInfoEventArgs> ServerRegistered;

		public event EventHandler<ServerInfoEventArgs> ServerUnregistered;

		#endregion

		private DeviceCollection _deviceRegistry = new DeviceCollection();
		private List<IDeviceMonitor> _monitorList = new List<IDeviceMonitor>();
		private ServerInfoCollection _serverRegistry = new ServerInfoCollection();

		private NetworkMonitor _networkMonitor = null;
		#endregion

		#region constructor
		public DeviceManager()
		{
			InitializeMonitors(new FilterChan33());
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets the DeviceRegistry for the device manager.  
		/// You can enumerate the device registry as if it were a container.
		/// </summary>
		public DeviceCollection Devices
		{
			get { return _deviceRegistry; }
		}
		#endregion

		#region public operations
		
		/// <summary>
		/// Adds a device to the registry. Raises the DeviceRegistered event if the device was not already registered.
		/// </summary>
		/// <param name="device">The device to add.</param>
		public void RegisterDevice(Device device)
		{
			if (!_deviceRegistry.Contains(device))
			{
				_deviceRegistry.Add(device);
				OnRegister(device);
			}
		}

		/// <summary>
		/// Unregisters the device from the manager.  Raises the DeviceUnregistered event if the device is unregistered.
		/// </summary>
		/// <param name="device">The device to remove.</param>
		public void UnregisterDevice(Device device)
		{
			if (_deviceRegistry.Remove(device))
			{
				device.Close();
				OnUnregister(device);
			}
		}

		/// <summary>
		/// Returns the first device in the registry that matches the supplied lambda expression.
		/// </summary>
		/// <example>
		/// <code>
		/// Device foundDevice = deviceManager.FindDevice( device => device.Name == "Wi-Spy #3");
		/// </code>
		/// </example>
		/// <param name="matchFunction">A delegate that takes device as a parameter and returns true/false.</param>
		/// <returns>A Device instance that matches the search predicate function.</returns>
		public Device FindDevice(Predicate<Device> matchFunction)
		{
			return _deviceRegistry.Find(matchFunction);
		}

        public Device FindDevice(string deviceName)
        {
            return FindDevice(device => deviceName.Equals(device.Name, StringComparison.CurrentCultureIgnoreCase));
        }

        public Device FindDevice(Guid deviceId)
        {
            return FindDevice(device => device.Id.Equals(deviceId));
        }

		public void Start()
		{
			// we need to know when new devices are available from the monitors
			foreach (IDeviceMonitor monitor in _monitorList)
			{
				monitor.Start();
			}
		}

		public void Stop()
		{
			// undo what you did in start
			foreach (IDeviceMonitor monitor in _monitorList)
			{
				monitor.Stop();
			}

			while (_deviceRegistry.Count > 0)
			{
				Device device = _deviceRegistry[0];
				UnregisterDevice(device);

				IDisposable disposable = device as IDisposable;
				if (null != disposable)
				{
					disposable.Dispose();
				}
			}
		}

        public void ServerConnect(IServerInfo server)
        {
            _networkMonitor.Connect(server);
        }

		#endregion

		#region private operations

		/// <summary>
		/// Invokes the DeviceRegistered event.
		/// </summary>
		private void OnRegister(Device device)
		{
			if (null != DeviceRegistered)
			{
				DeviceRegistered(this, new DeviceEventArgs(device));
			}
		}

		/// <summary>
		/// Invokes the DeviceUnregistered event.
		/// </summary>
		private void OnUnregister(Device device)
		{
			if (null != DeviceUnregistered)
			{
				DeviceUnregistered(this, new DeviceEventArgs(device));
			}
		}

		/// <summary>
		/// Invokes the ServerRegistered event.
		/// </summary>
		private void OnRegisterServer(IServerInfo server)
		{
			if (null != ServerRegistered)
			{
				ServerRegistered(this, new ServerInfoEventArgs(server));
			}
		}

		/// <summary>
		/// Invokes the ServerUnregistered event.
		/// </summary>
		private void OnUnregisterServer(IServerInfo server)
		{
			if (null != ServerUnregistered)
			{
				ServerUnregistered(this, new ServerInfoEventArgs(server));
			}
		}

		/// <summary>
		/// Initialize the device monitors for MS-Windows hardware usb monitoring.
		/// </summary>
		/// <param name="filter">The filter to apply to the monitor.</param>
		private void InitializeMonitors(IDeviceFilter filter)
		{
			//Default device monitor is the one for MS-Windows
			IDeviceMonitor hidMonitor = new HidMonitor(this, filter);
			_monitorList.Add(hidMonitor);
		}

		#endregion

		#region temporary dependency methods

		#region IDeviceManager Members

		public void RegisterServer(IServerInfo server)
		{
            if (null != server)
            {
                if (!_serverRegistry.Contains(server))
                {
                    _serverRegistry.Add(server);
                    OnRegisterServer(server);
                }
            }
		}


		public void UnregisterServer(IServerInfo server)
		{
            if (null != server)
            {
                _serverRegistry.Remove(server);
                OnUnregisterServer(server);
            }
		}
		#endregion

		#region IDeviceManager Members

        public List<IServerInfo> Servers
        {
            get 
            {
                List<IServerInfo> servers = new List<IServerInfo>();
                _serverRegistry.CopyTo(servers);
                return servers;
            }
        }

		public IDeviceFilter Filter
		{
			set
			{
                if (null != value)
                {
                    foreach (IDeviceMonitor monitor in _monitorList)
                    {
                        monitor.Filter = value;
                    }
                }
			}
		}
		#endregion

		#endregion
	}
}
