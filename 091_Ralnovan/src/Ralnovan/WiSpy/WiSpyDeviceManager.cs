/*
 * Tracks spectrum devices reported by an HID monitor, gives each one a WiSpyDatabaseHandler under
 * a new integer id, and marks one id as active. Setting MyDeviceFilter creates the monitor, which
 * must happen before Start, MinimalStart, Resume, Suspend or Stop use it. Start hooks the full
 * discovery and removal handlers, which build, start, dispose and remove handlers and raise the
 * device events. MinimalStart hooks lighter handlers that only open or close USB devices and keep
 * no handlers. Ids come from a counter that only grows until ClearMyDataFileHandlerDictionary
 * resets it, so removed ids leave gaps that the scanning loops skip.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RalnoVan.Diagnostics;
using RalnoVan.WiSpy.Devices;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy
{
    public sealed class WiSpyDeviceManager : IDisposable
    {
        #region Public Fields

        /// <summary>
        /// Raised by the MyActiveDictionaryIndex setter only when the new index has a handler.
        /// </summary>
        public RegisteredEventHandler<EventArgs> ActiveDeviceChangedEvent =
            new RegisteredEventHandler<EventArgs>();

        public RegisteredEventHandler<RalnoVan.Model.DeviceManagerEventArgs> DeviceInitializedEvent =
            new RegisteredEventHandler<RalnoVan.Model.DeviceManagerEventArgs>();

        public RegisteredEventHandler<EventArgs> DeviceListUpdatedEvent =
            new RegisteredEventHandler<EventArgs>();

        public RegisteredEventHandler<RalnoVan.Model.DeviceManagerEventArgs> DeviceUninitializedEvent =
            new RegisteredEventHandler<RalnoVan.Model.DeviceManagerEventArgs>();

        #endregion Public Fields

        #region Private Fields

        /// <summary>
        /// Shared instance created with the type; the constructor is public, so other instances
        /// with their own state can still be made.
        /// </summary>
        private static WiSpyDeviceManager _instance = new WiSpyDeviceManager();
        private string _myLogDatabase;

        /// <summary>
        /// -1 means no device is active.
        /// </summary>
        private int _myActiveDictionaryIndex = -1;
        /// <summary>
        /// Highest id handed out so far. It starts at -1, so the first handler gets id 0, and the
        /// loops scan from 0 up to this value.
        /// </summary>
        private int _myConfigIdCount = -1;

        // this is a hash of all active devices
        private readonly Dictionary<int, WiSpyDatabaseHandler> _myDataFileHandlerDictionary =
            new Dictionary<int, WiSpyDatabaseHandler>();

        private RalnoVan.Model.HidMonitor _myHidMonitor;

        #endregion Private Fields

        #region Public Constructors

        public WiSpyDeviceManager ()
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public static WiSpyDeviceManager Instance
        {
            get { return _instance; }
        }

        public string LogDatabase
        {
            get { return _myLogDatabase; }
            set { _myLogDatabase = value; }
        }

        public RalnoVan.Model.Device MyActiveDevice
        {
            get {
                // Null when no handler holds the active id, which includes -1.
                if (!MyDataFileHandlerDictionary.ContainsKey(MyActiveDictionaryIndex))
                    return null;
                return MyDataFileHandlerDictionary[MyActiveDictionaryIndex].MyDevice;
            }
        }

        public int MyActiveDictionaryIndex
        {
            get { return _myActiveDictionaryIndex; }
            set {

                // Assigning the current value does nothing. Otherwise the old handler, if still
                // present, loses its active flag and the new one gains it. Setting -1 or an id
                // with no handler raises no event.
                if (value != _myActiveDictionaryIndex) {

                    // disable old index's handler
                    if (_myActiveDictionaryIndex != -1 && MyDataFileHandlerDictionary.ContainsKey(_myActiveDictionaryIndex))
                        MyDataFileHandlerDictionary[_myActiveDictionaryIndex].IsActiveDevice = false;

                    // set new index
                    _myActiveDictionaryIndex = value;

                    // enable this index's handler
                    if (_myActiveDictionaryIndex != -1 && MyDataFileHandlerDictionary.ContainsKey(_myActiveDictionaryIndex)) {
                        MyDataFileHandlerDictionary[_myActiveDictionaryIndex].IsActiveDevice = true;

                        ActiveDeviceChangedEvent.Raise(this, EventArgs.Empty);
                    }
                }
            }
        }

        private int MyConfigIdCount
        {
            get { return _myConfigIdCount; }
            set { _myConfigIdCount = value; }
        }

        private Dictionary<int, WiSpyDatabaseHandler> MyDataFileHandlerDictionary
        {
            get { return _myDataFileHandlerDictionary; }
        }

        public RalnoVan.Model.IDeviceFilter MyDeviceFilter
        {
            set { InitializeMonitors(value); }
        }

        private RalnoVan.Model.HidMonitor MyHidMonitor
        {
            get { return _myHidMonitor; }
            set { _myHidMonitor = value; }
        }

        #endregion Public Properties

        #region Public Methods

        public void Dispose ()
        {
            Stop();
        }

        public void ChangeSettings (RalnoVan.Model.ISweepSettings config)
        {
            WiSpyDatabaseHandler fileHandler;
            if (!MyDataFileHandlerDictionary.TryGetValue(MyActiveDictionaryIndex, out fileHandler)) {
                return;
            }
            RalnoVan.Model.Device originalDevice = fileHandler.MyDevice;
            // Disposes the active handler, resets the active id to -1 and raises
            // DeviceUninitializedEvent before the new handler starts.
            RemoveActiveDataFileHandler();

            // A null config restarts the same device with its current settings.
            if (config != null)
                originalDevice.MySweepSettings = config;
            // The rebuilt handler gets a new id: with ids 0 and 1 present and 1 active, it becomes
            // id 2 and is made active.
            BuildAndActivateNewDataFileHandler(originalDevice);
        }

        public void MinimalStart ()
        {
            // These handlers are added alongside any full ones that Start hooked, and MinimalStop
            // removes only these.
            MyHidMonitor.DeviceDiscoveredEvent += HidMonitor_DeviceDiscoveredEvent_Minimal;
            MyHidMonitor.DeviceRemovedEvent += HidMonitor_DeviceRemovedEvent_Minimal;
            MyHidMonitor.Start();
        }

        public void MinimalStop ()
        {
            MyHidMonitor.Stop();
            MyHidMonitor.DeviceDiscoveredEvent -= HidMonitor_DeviceDiscoveredEvent_Minimal;
            MyHidMonitor.DeviceRemovedEvent -= HidMonitor_DeviceRemovedEvent_Minimal;
        }

        public void Resume ()
        {
            // Restarts the monitor without hooking anything again, so the handlers hooked before
            // Suspend still receive events.
            MyHidMonitor.Start();
        }

        public void SetLogWiSpyDataInSettings (bool isSet)
        {
            foreach (var kvp in MyDataFileHandlerDictionary) {
                // Changes only the handlers currently in the dictionary.
                kvp.Value.MyLogWiSpyData = isSet;
            }
        }

        public void Start ()
        {
            HookUpEvents();

            MyHidMonitor.Start();
        }

        public void Stop ()
        {
            // Handlers are disposed before the monitor stops, and then events are unhooked; the
            // counter and the active id go back to -1.
            ClearMyDataFileHandlerDictionary();

            MyHidMonitor.Stop();

            UnhookEvents();
        }

        public void Suspend ()
        {
            MyHidMonitor.Stop();
            // Each handler goes through the full removal path, so the device events fire and the
            // dictionary empties, and each step can make the lowest remaining id active. The
            // counter keeps its value, so devices found again get new ids.
            for (int i = 0; i <= MyConfigIdCount; i++) {
                if (MyDataFileHandlerDictionary.ContainsKey(i)) {
                    HidMonitor_DeviceRemovedEvent(Instance, new RalnoVan.Model.DeviceEventArgs(MyDataFileHandlerDictionary[i].MyDevice.MyPath));
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        private void BuildAndActivateNewDataFileHandler (RalnoVan.Model.Device device)
        {
            // get a new key and a new device data file handler going
            MyConfigIdCount++;
            // Unlike InitializeDevice, this makes the handler active and raises the events
            // whatever Start returns.
            MyDataFileHandlerDictionary[MyConfigIdCount] = new WiSpyDatabaseHandler(device, MyConfigIdCount, LogDatabase);

            // initialize the device
            bool result = MyDataFileHandlerDictionary[MyConfigIdCount].Start();

            MyActiveDictionaryIndex = MyConfigIdCount;

            DeviceInitializedEvent.Raise(this, new RalnoVan.Model.DeviceManagerEventArgs(MyConfigIdCount, device));
            DeviceListUpdatedEvent.Raise(this, EventArgs.Empty);
        }

        private void ClearMyDataFileHandlerDictionary ()
        {
            for (int i = 0; i <= MyConfigIdCount; i++) {
                if (MyDataFileHandlerDictionary.ContainsKey(i)) {
                    MyDataFileHandlerDictionary[i].Dispose();
                    MyDataFileHandlerDictionary.Remove(i);
                }
            }
            // The handlers are already removed here, so resetting the index clears no flag and
            // raises no event; the next id handed out is 0.
            MyActiveDictionaryIndex = -1;
            MyConfigIdCount = -1;
        }

        private int FindDataFileHandlerIndexForPath (string path)
        {
            // Returns the first id whose device path equals the given path as an ordinal string,
            // or -1 if none matches.
            for (int i = 0; i <= MyConfigIdCount; i++) {
                if (!MyDataFileHandlerDictionary.ContainsKey(i)) {
                    continue;
                }
                if (MyDataFileHandlerDictionary[i].MyDevice.MyPath != path) {
                    continue;
                }
                return i;
            }
            return -1;
        }

        private int FindFirstDataFileHandler ()
        {
            // Returns the lowest id still present, or -1 when the dictionary is empty.
            for (int i = 0; i <= MyConfigIdCount; i++) {
                if (MyDataFileHandlerDictionary.ContainsKey(i)) {
                    return i;
                }
            }
            return -1;
        }

        private void FindNewActiveDevice ()
        {
            // The setter raises ActiveDeviceChangedEvent when a handler is found, and
            // DeviceInitializedEvent then announces that device as initialized.
            MyActiveDictionaryIndex = FindFirstDataFileHandler();
            if (MyActiveDictionaryIndex != -1) {
                DeviceInitializedEvent.Raise(this,
                    new RalnoVan.Model.DeviceManagerEventArgs(MyActiveDictionaryIndex, MyDataFileHandlerDictionary[MyActiveDictionaryIndex].MyDevice));
            }
        }

        private void HidMonitor_DeviceDiscoveredEvent (object sender, RalnoVan.Model.DeviceEventArgs e)
        {
            // get a new key and a new device data file handler going
            MyConfigIdCount++;

            WiSpyDatabaseHandler dataFileHandler = new WiSpyDatabaseHandler(e.MyDevice, MyConfigIdCount, LogDatabase);
            // The handler is stored before it starts, so it stays in the dictionary even if
            // initialization fails and the message box appears.
            MyDataFileHandlerDictionary[MyConfigIdCount] = dataFileHandler;

            if (!InitializeDevice(dataFileHandler)) {
                // MessageBox.Show blocks this thread until the user closes the box.
                DialogResult result = MessageBox.Show("The WiSpy device could not be initialized.");
            }
        }

        private void HidMonitor_DeviceDiscoveredEvent_Minimal (object sender, RalnoVan.Model.DeviceEventArgs e)
        {
            // get a new key and a new device data file handler going
            MyConfigIdCount++;

            // The counter grows even when the device is not a UsbDevice and is skipped; the id
            // only goes into the event, and no handler is stored.
            var deviceUsb = e.MyDevice as RalnoVan.Model.Devices.UsbDevice;
            if (deviceUsb == null)
                return;

            deviceUsb.OpenMinimal();
            DeviceInitializedEvent.Raise(this, new RalnoVan.Model.DeviceManagerEventArgs(MyConfigIdCount, e.MyDevice));
        }

        private void HidMonitor_DeviceRemovedEvent (object sender, RalnoVan.Model.DeviceEventArgs e)
        {
            // Paths with no handler are ignored.
            int configId = FindDataFileHandlerIndexForPath(e.MyPath);

            if (configId != -1) {
                RalnoVan.Model.Device device = MyDataFileHandlerDictionary[configId].MyDevice;

                MyDataFileHandlerDictionary[configId].Dispose();
                MyDataFileHandlerDictionary.Remove(configId);

                // Only removing the active device raises DeviceUninitializedEvent and moves the
                // active id to the lowest remaining one; every removal refreshes the device list.
                if (MyActiveDictionaryIndex == configId) {
                    DeviceUninitializedEvent.Raise(this, new RalnoVan.Model.DeviceManagerEventArgs(device));
                    FindNewActiveDevice();
                }
                DeviceListUpdatedEvent.Raise(this, EventArgs.Empty);
            }
        }

        private void HidMonitor_DeviceRemovedEvent_Minimal (object sender, RalnoVan.Model.DeviceEventArgs e)
        {
            // A new WiSpyDBx object is built from the removed path with the WiSpyDBx version,
            // whatever the device was, and that object is closed and reported.
            RalnoVan.Model.Devices.WiSpyDBx dbx = new RalnoVan.Model.Devices.WiSpyDBx(e.MyPath, RalnoVan.Model.HardwareVersion.WiSpyDBx);
            dbx.CloseMinimal();
            DeviceUninitializedEvent.Raise(this, new RalnoVan.Model.DeviceManagerEventArgs(dbx));
        }

        private void HookUpEvents ()
        {
            // now hook up events
            MyHidMonitor.DeviceRemovedEvent += HidMonitor_DeviceRemovedEvent;
            MyHidMonitor.DeviceDiscoveredEvent += HidMonitor_DeviceDiscoveredEvent;
        }

        // generalized initialization routine used by HIDMonitor_DeviceDiscoveredEvent and
        // the user selecting a device from the dropdown to force initialization
        private bool InitializeDevice (WiSpyDatabaseHandler dataFileHandler)
        {
            bool returnValue = false;

            // The active id comes from the counter, so this must run right after the counter was
            // incremented for this handler, as HidMonitor_DeviceDiscoveredEvent does.
            if (dataFileHandler.Start()) {
                // tell the world
                MyActiveDictionaryIndex = MyConfigIdCount;

                DeviceInitializedEvent.Raise(this, new RalnoVan.Model.DeviceManagerEventArgs(MyConfigIdCount, dataFileHandler.MyDevice));
                DeviceListUpdatedEvent.Raise(this, EventArgs.Empty);
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// Replaces the monitor; a previous monitor is not stopped here, and handlers hooked on it
        /// stay there.
        /// </summary>
        private void InitializeMonitors (RalnoVan.Model.IDeviceFilter filter)
        {
            // create a new HIDMonitor object with the passed-in filter
            MyHidMonitor = new RalnoVan.Model.HidMonitor(filter);
        }

        private void RemoveActiveDataFileHandler ()
        {
            // The indexer throws KeyNotFoundException when no handler holds the active id;
            // ChangeSettings checks this first.
            RalnoVan.Model.Device device = MyDataFileHandlerDictionary[MyActiveDictionaryIndex].MyDevice;

            MyDataFileHandlerDictionary[MyActiveDictionaryIndex].Dispose();
            MyDataFileHandlerDictionary.Remove(MyActiveDictionaryIndex);

            // The active id is reset before the event is raised, so subscribers see MyActiveDevice
            // as null.
            MyActiveDictionaryIndex = -1;

            DeviceUninitializedEvent.Raise(this, new RalnoVan.Model.DeviceManagerEventArgs(device));
        }

        private void UnhookEvents ()
        {
            // unhook events
            MyHidMonitor.DeviceRemovedEvent -= HidMonitor_DeviceRemovedEvent;
            MyHidMonitor.DeviceDiscoveredEvent -= HidMonitor_DeviceDiscoveredEvent;
        }

        #endregion Private Methods
    }
}
