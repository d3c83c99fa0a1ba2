using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RalnoVan.WiSpy.Windows;

namespace RalnoVan.Model
{
    /// <summary>
    /// Watches for devices being enumerated or removed from windows, and filters said device
    /// for those which should be recognized as meaningful.
    /// </summary>
    public sealed class HidMonitor : NativeWindow
    {
        #region Members
        nint _deviceNotificationHandle;
        bool _running;
        IDeviceFilter _filter;
        #endregion Members

        #region Constructors
        /// <summary>
        /// Construct a HID monitor all devices matching the supplied filter.  
        /// </summary>
        /// <param name="filter">The filter for matching devices.</param>
        public HidMonitor(IDeviceFilter filter)
        {
            // The filter is set before the handle is created, because device messages may call
            // Filter.Accept.
            if (filter == null)
                throw new ArgumentNullException("Filter");
            Filter = filter;
            var cp = new CreateParams();
            // A window handle must exist before RegisterForDeviceNotification uses Handle.
            CreateHandle(cp);
            Initialize();
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Watch flag used by WPK.
        /// </summary>
        public bool MyResetDeviceFlag { get; set; }

        private Device MyDevice { get; set; }
        #endregion Properties

        #region Public Properties
        /// <summary>
        /// Device filter, used to select device out of all Windows connected devices.
        /// </summary>
        public IDeviceFilter Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Filter");
                _filter = value;
            }
        }
        #endregion Public Properties

        #region Events
        /// <summary>
        /// Event fired when a new device is connected to windows.
        /// </summary>
        public event EventHandler<DeviceEventArgs> DeviceDiscoveredEvent;

        /// <summary>
        /// Invokes the DeviceDiscoveredEvent.
        /// </summary>
        /// <param name="e">DeviceEventArgs.</param>
        protected void InvokeDeviceDiscoveredEvent(DeviceEventArgs e)
        {
            if (DeviceDiscoveredEvent != null)
            {
                // I know this isn't 100% thread safe, but it does work without exceptions
                //
                // **NOTE**
                //
                // Could hook it up to the form invoke for dev create code, let the exception be
                // handled at the dev create stage in the UI thread.  The issue is this will stop 
                // device detections until the Form has processed all the events, which at device open
                // will hang up
                DeviceDiscoveredEvent(this, e);
            }
        }

        /// <summary>
        /// Event fired when a device is removed from windows.
        /// </summary>
        public event EventHandler<DeviceEventArgs> DeviceRemovedEvent;

        /// <summary>
        /// Invokes the DeviceRemovedEvent.
        /// </summary>
        /// <param name="e">DeviceEventArgs.</param>
        protected void InvokeDeviceRemovedEvent(DeviceEventArgs e)
        {
            if (DeviceRemovedEvent != null)
                DeviceRemovedEvent(this, e);
        }
        #endregion Events

        #region Support Functions
        private void Initialize()
        {
            if (!RegisterForDeviceNotification())
                throw new ApplicationException("Error registering for device notification.");
        }

        /// <summary>
        /// Start looking for devices.  Update all connected devices so to populate UI.
        /// </summary>
        public void Start()
        {
            if (!_running)
            {
                _running = true;
                // The scan runs only on the first Start after a Stop, so an idle restart can
                // report devices again.
                FindCurrentlyConnectedDevices();	// populate device list for initial use
            }
        }

        /// <summary>
        /// Stop looking for devices.
        /// </summary>
        public void Stop()
        {
            // Registration stays active while stopped. WndProc just ignores the messages.
            _running = false;
        }

        private void FindCurrentlyConnectedDevices()
        {
            // equivalent function to HidD_GetHidGuid() from WinDDK
            var hidGuid = Guid.Empty;
            Hid.HidD_GetHidGuid(ref hidGuid);

            var deviceInterfaceData = new SetupDi.SP_DEVICE_INTERFACE_DATA();
            deviceInterfaceData.cbSize = Marshal.SizeOf(deviceInterfaceData);

            var deviceInfoSet = SetupDi.SetupDiGetClassDevs(
                ref hidGuid,
                IntPtr.Zero,
                IntPtr.Zero,
                SetupDi.DIGCF_PRESENT | SetupDi.DIGCF_DEVICEINTERFACE);

            if (deviceInfoSet.IsInvalid)
                throw new ApplicationException("USB device could not be found: " + SetupDi.GetLastError());

            int deviceIndex = -1;
            while (SetupDi.SetupDiEnumDeviceInterfaces(deviceInfoSet, IntPtr.Zero, ref hidGuid, ++deviceIndex, ref deviceInterfaceData))
            {
                int predictedLength = 0;
                // This first call is made only to learn the required buffer size in
                // predictedLength.
                SetupDi.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, IntPtr.Zero, 0, ref predictedLength, IntPtr.Zero);

                IntPtr functionClassDeviceData = Marshal.AllocHGlobal(predictedLength);
                // cbSize must be the fixed header size, not the buffer size: 4 + 2 = 6 for 32-bit
                // Unicode and 8 for 64-bit.
                Marshal.WriteInt32(functionClassDeviceData, (IntPtr.Size == 4) ? (4 + Marshal.SystemDefaultCharSize) : 8);

                bool success = SetupDi.SetupDiGetDeviceInterfaceDetail(
                    deviceInfoSet,
                    ref deviceInterfaceData,
                    functionClassDeviceData,
                    predictedLength,
                    ref predictedLength,
                    IntPtr.Zero);

                if (success)
                {
                    // The device path starts right after the 4-byte cbSize field.
                    string pathName = Marshal.PtrToStringUni(new IntPtr(functionClassDeviceData.ToInt64() + Marshal.SizeOf(typeof(int))));
                    if (Filter.Accept(pathName))
                    {
                        // MyDevice holds only the last device created, so each match replaces the
                        // previous one.
                        MyDevice = CreateDevice(pathName);

                        // new device, issue event
                        if (MyDevice != null)
                            InvokeDeviceDiscoveredEvent(new DeviceEventArgs(MyDevice));
                    }
                }
                // Freed on every iteration, whether or not the detail call succeeded.
                Marshal.FreeHGlobal(functionClassDeviceData);
            }

            int winStatus = SetupDi.SetupDiDestroyDeviceInfoList(deviceInfoSet);
        }

        private Device CreateDevice(string pathName)
        {
            // create the device object and setup callbacks
            Device device = DeviceFactory.CreateHidDevice(pathName.ToLower());

            // let windows recognize this USB port
            if (device != null)
            {
                // The 50 ms pause is taken only when a device object was created.
                System.Threading.Thread.Sleep(50);
            }

            return device;
        }

        private string GetSenderPathName(Message m)
        {
            if (m.LParam.Equals(IntPtr.Zero))
                return null;

            string senderPathName = null;

            // device interface broadcast?
            var devBroadcastHeader = new SetupDi.DEV_BROADCAST_HDR();
            // The common header is read first to learn which structure the message actually
            // carries.
            Marshal.PtrToStructure(m.LParam, devBroadcastHeader);

            // Only device-interface broadcasts carry a path name. Any other type yields null, and
            // WndProc ignores it.
            if (devBroadcastHeader.dbch_devicetype == SetupDi.DBT_DEVTYP_DEVICEINTERFACE)
            {
                // get the sender path name
                senderPathName = Marshal.PtrToStringUni(new IntPtr(m.LParam.ToInt64() + Marshal.OffsetOf(typeof(SetupDi.DEV_BROADCAST_DEVICEINTERFACE_1), "dbcc_name").ToInt64()));
            }

            return senderPathName;
        }

        private bool RegisterForDeviceNotification()
        {
            var devBroadcastDeviceInterface = new SetupDi.DEV_BROADCAST_DEVICEINTERFACE();
            int devBroadcastDeviceInterfaceSize = Marshal.SizeOf(devBroadcastDeviceInterface);

            devBroadcastDeviceInterface.dbcc_size = devBroadcastDeviceInterfaceSize;
            devBroadcastDeviceInterface.dbcc_devicetype = SetupDi.DBT_DEVTYP_DEVICEINTERFACE;
            devBroadcastDeviceInterface.dbcc_reserved = 0;

            // value of our GUID (Windows defined)
            // {4D1E55B2-F16F-11CF-88CB-001111000030}
            var hidGuid = Guid.Empty;
            Hid.HidD_GetHidGuid(ref hidGuid);
            devBroadcastDeviceInterface.dbcc_classguid = hidGuid;

            IntPtr dbcc = Marshal.AllocHGlobal(devBroadcastDeviceInterfaceSize);
            // The notification filter is copied to unmanaged memory for the call and freed right
            // after.
            Marshal.StructureToPtr(devBroadcastDeviceInterface, dbcc, true);

            // register to look for notifications
            _deviceNotificationHandle = SetupDi.RegisterDeviceNotification(Handle, dbcc, 0);

            Marshal.PtrToStructure(dbcc, devBroadcastDeviceInterface);
            Marshal.FreeHGlobal(dbcc);

            // A zero handle means registration failed, and the constructor then throws.
            return !_deviceNotificationHandle.Equals(IntPtr.Zero);
        }
        #endregion Support Functions

        #region WndProc Monitoring
        /// <summary>
        /// Basic Windows messages are handled here to determine if a device has been connected, or removed.
        /// </summary>
        /// <param name="m">Windows Message to process.</param>
        protected override void WndProc(ref Message m)
        {
            // WM_DEVICECHANGE
            if (m.Msg == 0x0219)
            {
                // Device messages arriving before Start or after Stop are ignored, though they
                // still go to base.WndProc.
                if (_running)      // make sure we are already started
                {
                    int msgType = m.WParam.ToInt32();

                    if (msgType == /*DBT_DEVICEARRIVAL */ 0x8000 || msgType == /*DBT_DEVICEREMOVECOMPLETE*/ 0x8004)
                    {
                        // add or remove device from our list
                        string senderPathName = GetSenderPathName(m);

                        // bail if the message is bogus
                        if (string.IsNullOrEmpty(senderPathName))
                            return;

                        senderPathName = senderPathName.ToLower();

                        if (Filter.Accept(senderPathName))
                        {
                            int wParam = msgType;

                            switch (wParam)
                            {
                                case /*DBT_DEVICEARRIVAL*/ 0x8000:
                                    MyDevice = CreateDevice(senderPathName);

                                    // new device, issue event
                                    if (MyDevice != null)
                                        InvokeDeviceDiscoveredEvent(new DeviceEventArgs(MyDevice));

                                    break;

                                case /*DBT_DEVICEREMOVECOMPLETE*/ 0x8004:
                                    // Removal reports only the lowercased path, because no device
                                    // object is created for it.
                                    InvokeDeviceRemovedEvent(new DeviceEventArgs(senderPathName));
                                    break;

                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            // continue default processing
            base.WndProc(ref m);
        }
        #endregion WndProc Monitoring
    }
}
