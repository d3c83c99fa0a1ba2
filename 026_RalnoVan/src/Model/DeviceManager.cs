using System;
using System.Collections.Generic;

namespace RalnoVan.Model
{
	/// <summary>
	/// Represents a manager class that handles the addition of, selection of and removal of devices.
	/// </summary>
	public sealed class DeviceManager : IDisposable
	{
		#region Fields

		//singleton code
		private static int _instanceCount;
		private static DeviceManager _instance;

		/// <summary>
		/// Keyed by config id; ids only increase, so gaps appear as handlers are removed or
		/// replaced.
		/// </summary>
		private readonly Dictionary<int, DataFileHandler> _myDataFileHandlerDictionary = new Dictionary<int, DataFileHandler>();
		private int _myActiveDictionaryIndex = -1;
		/// <summary>
		/// Highest config id handed out; -1 means none yet. The lookup loops scan 0 through this
		/// value.
		/// </summary>
		private int _myConfigIdCount = -1;
		#endregion

		#region Constructor
		private DeviceManager()
		{
			InitializeMonitors(new FilterNutbrownalyzer());
		}

		/// <summary>
		/// Gets an instance of the Device Manager
		/// </summary>
		public static DeviceManager Instance
		{
			get
			{
				// Locks on the type object so concurrent first calls create a single instance.
				lock (typeof (DeviceManager))
				{
					if (_instance == null)
					{
						_instanceCount++;

						// Guards against a second construction if _instance were ever cleared.
						if (_instanceCount > 1)
						{
							throw new Exception("Trying to create more than 1 instance of a singleton");
						}

						_instance = new DeviceManager();
					}
				}

				return _instance;
			}
		}
		#endregion

		#region Properties

		private int MyConfigIdCount
		{
			get { return _myConfigIdCount; }
			set { _myConfigIdCount = value; }
		}

		private Dictionary<int, DataFileHandler> MyDataFileHandlerDictionary
		{
			get { return _myDataFileHandlerDictionary; }
		}

		private HidMonitor MyHidMonitor { get; set; }

		/// <summary>
		/// Gets or sets my active dictionary index.
		/// </summary>
		/// <value>My active dictionary index.</value>
		public int MyActiveDictionaryIndex
		{
			get { return _myActiveDictionaryIndex; }
			set
			{
				// The old handler is deactivated before the new one is activated; -1 or an unknown
				// id leaves none active.
				if (value != _myActiveDictionaryIndex)
				{
					if (_myActiveDictionaryIndex != -1 && MyDataFileHandlerDictionary.ContainsKey(_myActiveDictionaryIndex))
					{
						//set the old one to false
						MyDataFileHandlerDictionary[_myActiveDictionaryIndex].IsActiveDevice = false;
					}

					_myActiveDictionaryIndex = value;
					if (_myActiveDictionaryIndex != -1 && MyDataFileHandlerDictionary.ContainsKey(_myActiveDictionaryIndex))
					{
						//set the new one to true
						MyDataFileHandlerDictionary[_myActiveDictionaryIndex].IsActiveDevice = true;
					}
				}
			}
		}

		/// <summary>
		/// Gets my active device.
		/// </summary>
		/// <value>My active device.</value>
		public Device MyActiveDevice
		{
			// Null when nothing is active, including the -1 index.
			get { return MyDataFileHandlerDictionary.ContainsKey(MyActiveDictionaryIndex) ? MyDataFileHandlerDictionary[MyActiveDictionaryIndex].MyDevice : null; }
		} 
		#endregion

		#region Events

		/// <summary>
		/// Occurs when [device list updated event].
		/// </summary>
		public event EventHandler<EventArgs> DeviceListUpdatedEvent;

		private void InvokeDeviceListUpdatedEvent()
		{
			if (DeviceListUpdatedEvent != null)
			{
				DeviceListUpdatedEvent.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when [device initializer event].
		/// </summary>
		public event EventHandler<DeviceManagerEventArgs> DeviceInitializedEvent;

		private void InvokeDeviceInitializedEvent(Device device, int configId)
		{
			if (DeviceInitializedEvent != null)
			{
				DeviceInitializedEvent.Invoke(this, new DeviceManagerEventArgs(configId, device));
			}
		}

		/// <summary>
		/// Occurs when [device uninitializer event].
		/// </summary>
		public event EventHandler<DeviceManagerEventArgs> DeviceUninitializedEvent;

		private void InvokeDeviceUninitializedEvent(Device device)
		{
			if (DeviceUninitializedEvent != null)
			{
				DeviceUninitializedEvent.Invoke(this, new DeviceManagerEventArgs(device));
			}
		}

		private void HidMonitor_DeviceDiscoveredEvent(object sender, DeviceEventArgs e)
		{
			MyConfigIdCount++;
			var dataFileHandler = new DataFileHandler(e.MyDevice, MyConfigIdCount);
			// Stored before Start so the handler stays in the dictionary even when Start fails.
			MyDataFileHandlerDictionary[MyConfigIdCount] = dataFileHandler;

			//start the data file handler
			if (dataFileHandler.Start())
			{
				MyActiveDictionaryIndex = MyConfigIdCount;
				InvokeDeviceInitializedEvent(e.MyDevice, MyConfigIdCount);
				InvokeDeviceListUpdatedEvent();
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("Unable to open the device");
			}
		}

		private void HidMonitor_DeviceRemovedEvent(object sender, DeviceEventArgs e)
		{
		    int configId = FindDataFileHandlerIndexForPath(e.MyPath);

			// -1 means no handler has this path, so the event is ignored.
			if (configId != -1)
			{
				var deviceToRemove = MyDataFileHandlerDictionary[configId].MyDevice;

				// Disposed before removal so the device is closed while still reachable.
				MyDataFileHandlerDictionary[configId].Dispose();
				MyDataFileHandlerDictionary.Remove(configId);

			    // Listeners hear of the loss only when the active device goes; another handler
			    // then becomes active, if any.
			    if (MyActiveDictionaryIndex == configId)
			    {
                    InvokeDeviceUninitializedEvent(deviceToRemove);
			        MyActiveDictionaryIndex = FindFirstDataFileHandler();
			        if (MyActiveDictionaryIndex != -1)
			        {
			            InvokeDeviceInitializedEvent(MyDataFileHandlerDictionary[MyActiveDictionaryIndex].MyDevice, MyActiveDictionaryIndex);
			        }
			    }

				InvokeDeviceListUpdatedEvent();
			}
		}

		/// <summary>
		/// Finds the index in my data file handler dictionary for the specified path.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <returns></returns>
		private int FindDataFileHandlerIndexForPath(string path)
		{
			// Scans ids 0 through the highest issued; the first handler with a matching path wins.
			for (var i = 0; i <= MyConfigIdCount; i++)
			{
				if (MyDataFileHandlerDictionary.ContainsKey(i) && MyDataFileHandlerDictionary[i].MyDevice.MyPath == path)
				{
					return i;
				}
			}

			return -1;
		}

		private int FindFirstDataFileHandler()
		{
			for (var i = 0; i <= MyConfigIdCount; i++)
			{
				if (MyDataFileHandlerDictionary.ContainsKey(i))
				{
					return i;
				}
			}

			return -1;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Changes the settings.
		/// </summary>
		/// <param name="config">The config.</param>
		public void ChangeSettings(ISweepSettings config)
		{
			// Throws KeyNotFoundException if no device is active.
			var tempDataFileHandler = MyDataFileHandlerDictionary[MyActiveDictionaryIndex];
			var tempDevice = tempDataFileHandler.MyDevice;

			tempDataFileHandler.Dispose();
			MyDataFileHandlerDictionary.Remove(MyActiveDictionaryIndex);
			// Cleared before the new handler is added so the old id, now gone, is never
			// re-activated.
			MyActiveDictionaryIndex = -1; //meaning that we have no active dictionary index at this point, then install the new data file handler
			InvokeDeviceUninitializedEvent(tempDevice);

			// A null config restarts the device with its current settings.
			if (config != null)
			{
				tempDevice.MySweepSettings = config;
			}

			// A fresh id is used because the old id's start time and model entries remain in the
			// shared collection, where Add would throw.
			MyConfigIdCount++;
			MyDataFileHandlerDictionary[MyConfigIdCount] = new DataFileHandler(tempDevice, MyConfigIdCount);
			// The result of Start is ignored, so the new handler becomes active even if opening
			// failed.
			MyDataFileHandlerDictionary[MyConfigIdCount].Start();

			MyActiveDictionaryIndex = MyConfigIdCount;
			InvokeDeviceInitializedEvent(tempDevice, MyConfigIdCount);

			//device list hasn't changed, but we should still tell the listeners that they need to update their file lists for this device
			InvokeDeviceListUpdatedEvent();
		}

		/// <summary>
		/// Inits the monitors.
		/// </summary>
		/// <param name="filter">The filter.</param>
		private void InitializeMonitors(IDeviceFilter filter)
		{
			MyHidMonitor = new HidMonitor(filter);
		}

		/// <summary>
		/// Disposes this instance.
		/// </summary>
		public void Dispose()
		{
			Stop();
		}

		/// <summary>
		/// Starts this instance.
		/// </summary>
		public void Start()
		{
			MyHidMonitor.DeviceRemovedEvent += HidMonitor_DeviceRemovedEvent;
			MyHidMonitor.DeviceDiscoveredEvent += HidMonitor_DeviceDiscoveredEvent;
            MyHidMonitor.Start();
		}

		/// <summary>
		/// Stops this instance.
		/// </summary>
		public void Stop()
		{
			// The id counter resets to -1 afterwards, so the next discovery starts again from 0.
			for (var i = 0; i <= MyConfigIdCount; i++)
			{
				if (MyDataFileHandlerDictionary.ContainsKey(i))
				{
					MyDataFileHandlerDictionary[i].Dispose();
					MyDataFileHandlerDictionary.Remove(i);
				}
			}

			MyActiveDictionaryIndex = -1;
			MyConfigIdCount = -1;
			MyHidMonitor.Stop();
			MyHidMonitor.DeviceRemovedEvent -= HidMonitor_DeviceRemovedEvent;
			MyHidMonitor.DeviceDiscoveredEvent -= HidMonitor_DeviceDiscoveredEvent;
		}

		/// <summary>
		/// Resumes this instance.
		/// </summary>
		public void Resume()
		{
			MyHidMonitor.Start();
		}

		/// <summary>
		/// Suspends this instance.
		/// </summary>
		public void Suspend()
		{
			// The monitor is stopped first so no discovery runs while handlers are being removed.
			MyHidMonitor.Stop();
			for (var configId = 0; configId <= MyConfigIdCount; configId++)
			{
				if (MyDataFileHandlerDictionary.ContainsKey(configId))
				{
					// Removal reuses the unplug path, including activation of the next handler and
					// listener events.
					HidMonitor_DeviceRemovedEvent(Instance, new DeviceEventArgs(MyDataFileHandlerDictionary[configId].MyDevice.MyPath));
				}
			}
		}
		#endregion

	}
}
