/*
 * Watches for HID device interfaces and keeps a device manager in step with them, using only the
 * paths the filter accepts. The constructor registers this window for HID interface-change
 * notifications and throws if that fails. Start then lists the HID interfaces already present,
 * once, through SetupDi. While the monitor is running, WndProc passes arrival and removal-complete
 * messages to OnDeviceChange, which reads the interface path from the broadcast and registers or
 * unregisters a device. Stop only clears the running flag, so later messages are ignored while the
 * notification registration stays in place.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using RalnoVan.WiSpy.Windows;
using RalnoVan.WiSpy;
using Windows = RalnoVan.WiSpy.Windows;

namespace Ralnovan.WiSpy
{
	/// <summary>
	/// Monitors the plug-and-play subsystem for USB hid devices.
	/// </summary>
	public class HidMonitor : DeviceMonitor
	{
		public HidMonitor(IDeviceManager manager, IDeviceFilter filter) : base(manager, filter) 
		{
			Initialize();
		}

		public override void Start() {
			if (! _running) {
				_running = true;
				FindDevices();
			}
		}

		public override void Stop() {
			_running = false;
		}

		private void Initialize() {
			if (! RegisterForDeviceNotification()) {
				throw new ApplicationException("Unable to register for device notifications.");
			}
		}

		private void FindDevices() {
			Guid hidDeviceGuid = Guid.Empty;
			Hid.HidD_GetHidGuid(ref hidDeviceGuid);

			SetupDi.SP_DEVICE_INTERFACE_DATA deviceInterfaceStructure = new SetupDi.SP_DEVICE_INTERFACE_DATA();
			deviceInterfaceStructure.cbSize = Marshal.SizeOf(deviceInterfaceStructure);

			IntPtr deviceInfoSet = 
				SetupDi.SetupDiGetClassDevs(
					ref hidDeviceGuid, 
					null, 
					0, 
					SetupDi.DIGCF_PRESENT | SetupDi.DIGCF_INTERFACEDEVICE);

			if (deviceInfoSet.ToInt64() == Hid.INVALID_HANDLE_VALUE) {
				throw new ApplicationException("Unable to get USB class information. ErrorNo = " + SetupDi.GetLastError());
			}

			// Starts at -1 because the index is pre-incremented, so the loop asks for interfaces
			// 0, 1, 2 and so on, and ends at the first index for which the call reports none.
			int deviceCount = -1;

			while ( SetupDi.SetupDiEnumDeviceInterfaces(
					deviceInfoSet, 
					0,
					ref hidDeviceGuid, 
					++deviceCount, 
					ref deviceInterfaceStructure) != 0) {

				int bufferSize = 0;

				// Called with no buffer only to put the required detail size into bufferSize; the
				// second call below replaces its result.
				bool success = SetupDi.SetupDiGetDeviceInterfaceDetail(
					deviceInfoSet, 
					ref deviceInterfaceStructure, 
					IntPtr.Zero, 
					0,
					ref bufferSize, 
					IntPtr.Zero);
				
				IntPtr deviceInterfaceDetailData = Marshal.AllocHGlobal(bufferSize);

				// cbSize must hold the fixed header size, not the buffer size. For example, 4 + 2
				// = 6 when the default char size is 2. In a 64-bit process alignment makes it 8.
				int structSize = (IntPtr.Size == 8) ? 8 : Marshal.SizeOf(typeof(int)) + Marshal.SystemDefaultCharSize;
				Marshal.WriteInt32(deviceInterfaceDetailData, structSize);

				success = SetupDi.SetupDiGetDeviceInterfaceDetail(
					deviceInfoSet, 
					ref deviceInterfaceStructure, 
					deviceInterfaceDetailData,
					bufferSize, 
					ref bufferSize, 
					(IntPtr) 0);

				if (success) {
					// DevicePath follows the 4-byte cbSize field, so the Unicode path starts at
					// the buffer address plus sizeof(int).
					String pathName =
						Marshal.PtrToStringUni((IntPtr) (deviceInterfaceDetailData.ToInt64() + Marshal.SizeOf(typeof(int))));

					if (Filter.Accept(pathName)) {
						RegisterDevice(pathName);
					}
				}

				Marshal.FreeHGlobal(deviceInterfaceDetailData);
			}

			SetupDi.SetupDiDestroyDeviceInfoList(deviceInfoSet);
		}

		private void OnDeviceChange(Message m) {

			int nEventType = m.WParam.ToInt32();
			string devicePathName;
			// Only arrival and removal-complete events are acted on; all other device-change
			// events pass through untouched.
			if (nEventType == WMI.DBT_DEVICEARRIVAL || nEventType == WMI.DBT_DEVICEREMOVECOMPLETE) 
            {
                devicePathName = GetSenderPathName(m);
                if (Filter.Accept(devicePathName)) 
                {
                    switch(nEventType)
                    {
                        case WMI.DBT_DEVICEARRIVAL:
                            RegisterDevice(devicePathName);
                            break;
                        case WMI.DBT_DEVICEREMOVECOMPLETE:
                            UnregisterDevice(devicePathName);
                            break;
                    }
                }
			}
		}

		private void UnregisterDevice(string pathName) {
			Device existingDevice = Manager.FindDevice(HasPathName(pathName));
			if (null != existingDevice) {
				Manager.UnregisterDevice(existingDevice);
			}
		}

		/// <summary>
		/// Any device the manager finds under the same path, compared case-insensitively, is
		/// unregistered before a new one is created for it. If the factory returns null, nothing is
		/// registered after that removal.
		/// </summary>
		private void RegisterDevice(string pathName) {
			UnregisterDevice(pathName);
			Device device = DeviceFactory.CreateHidDevice(pathName);
			if (null != device) {
                Thread.Sleep(50);
				Manager.RegisterDevice(device);
			}
		}

		private string GetSenderPathName(Message m) {
			string devicePathName = null;

            if (m.LParam.Equals(IntPtr.Zero))
            {
                return null;
            }

            Windows.SetupDi.DEV_BROADCAST_HDR devBroadcastHdr = new RalnoVan.WiSpy.Windows.SetupDi.DEV_BROADCAST_HDR();
			Marshal.PtrToStructure(m.LParam, devBroadcastHdr);

			// Only device-interface broadcasts supply a path here; other device types leave the
			// result null. The name is read as a Unicode string at a fixed offset from the start
			// of the broadcast.
			if (devBroadcastHdr.dbch_devicetype == WMI.DBT_DEVTYP_DEVICEINTERFACE) {
				devicePathName = Marshal.PtrToStringUni((IntPtr)(m.LParam.ToInt64() + 28));
			}
			return devicePathName;
		}

		private bool RegisterForDeviceNotification() {
			Windows.SetupDi.DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface 
				= new RalnoVan.WiSpy.Windows.SetupDi.DEV_BROADCAST_DEVICEINTERFACE();
			IntPtr devBroadcastDeviceInterfaceBuffer;
			int size = Marshal.SizeOf(devBroadcastDeviceInterface);

			// The size, the device-interface type and the HID class GUID limit notifications to
			// HID interfaces, and the flags value 0 sends them as messages to this window's
			// handle.
			devBroadcastDeviceInterface.dbcc_size = size;
			devBroadcastDeviceInterface.dbcc_devicetype = WMI.DBT_DEVTYP_DEVICEINTERFACE;
			devBroadcastDeviceInterface.dbcc_reserved = 0;

			Guid hid_guid = Guid.Empty;
			Hid.HidD_GetHidGuid(ref hid_guid);

			devBroadcastDeviceInterface.dbcc_classguid = hid_guid;

			devBroadcastDeviceInterfaceBuffer = Marshal.AllocHGlobal(size);
			Marshal.StructureToPtr(devBroadcastDeviceInterface, devBroadcastDeviceInterfaceBuffer, true);
			_deviceNotificationHandle = SetupDi.RegisterDeviceNotification(Handle, devBroadcastDeviceInterfaceBuffer, 0);
			Marshal.PtrToStructure(devBroadcastDeviceInterfaceBuffer, devBroadcastDeviceInterface);
			Marshal.FreeHGlobal(devBroadcastDeviceInterfaceBuffer);

			// A zero handle means registration failed, which makes the constructor throw.
			return ! _deviceNotificationHandle.Equals(IntPtr.Zero);

		}

		public Predicate<Device> HasPathName(String pathName) {
			return device => device.Name.Equals(pathName, StringComparison.CurrentCultureIgnoreCase);
		}

		protected override void WndProc(ref Message m) 
		{
			if (m.Msg == WMI.WM_DEVICECHANGE && _running)
			{
                OnDeviceChange(m);
			}
			// Every message reaches base.WndProc, whether or not it was handled here.
			base.WndProc(ref m);
		}

		private IntPtr _deviceNotificationHandle;
		private bool _running = false;
	}
}
