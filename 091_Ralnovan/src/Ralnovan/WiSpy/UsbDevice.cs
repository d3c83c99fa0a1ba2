using System;
using System.Runtime.InteropServices;
using Ralnovan.WiSpy.Windows;

namespace Ralnovan.WiSpy
{
	/// <summary>
	/// Derived class of Device, used to create a USB connection with HID connectivity.
	/// </summary>
	public abstract class UsbDevice : Device
	{
		/// <summary>
		/// Handle value to the HID device class
		/// </summary>
		public int Handle
		{
			get { return _deviceHandle; }
		}

		/// <summary>
		/// Constructor that creates an instance of a USB device
		/// </summary>
		/// <param name="devicePath">The path name for the hid device</param>
		public UsbDevice(String devicePath) : base(devicePath) { }

		/// <summary>
		/// Obtains a handle to the HID device driver and configures the ReadWrite interface
		/// </summary>
		public override void Open()
		{
			// The security attributes let child processes inherit the handle, and nLength must be
			// set to the structure size for the native call to accept it.
			Windows.FileIO.SECURITY_ATTRIBUTES securityAttributes = new Windows.FileIO.SECURITY_ATTRIBUTES();
			securityAttributes.lpSecurityDescriptor = 0;
			securityAttributes.bInheritHandle = Convert.ToInt32(true);
			securityAttributes.nLength = Marshal.SizeOf(securityAttributes);

			// Read and write sharing are both requested, so other handles can still open the
			// device while this one is held.
			_deviceHandle = Windows.FileIO.CreateFile(
				Name, 
				(Windows.FileIO.GENERIC_READ | Windows.FileIO.GENERIC_WRITE), 
				Windows.FileIO.FILE_SHARE_READ | Windows.FileIO.FILE_SHARE_WRITE,
				ref securityAttributes, 
				Windows.FileIO.OPEN_EXISTING,
				Windows.FileIO.FILE_FLAG_OVERLAPPED, 
				0);

			// CreateFile reports failure by returning -1 rather than throwing, so the failure is
			// turned into an exception here.
			if (_deviceHandle == -1) {
				throw new ApplicationException("Unable to open the USB device " + Name);
			}
		}

		/// <summary>
		/// Closes the HID device handle
		/// </summary>
		public override void Close()
		{
			Windows.FileIO.CloseHandle(_deviceHandle);
			// Resetting to -1 makes Handle report the same value as a device that was never
			// opened.
			_deviceHandle = -1;
		}

		/// <summary>
		/// Retrieve a feature report for the HID device
		/// </summary>
		/// <param name="buf">Feature report data to be returned</param>
		public bool GetFeature(ref byte[] buf)
		{
			bool result = false;

			// The buffer is pinned so the garbage collector cannot move it while the native call
			// uses its first element. An empty array fails at buf[0], and the pin is still
			// released.
			GCHandle handleToPinnedData = GCHandle.Alloc(buf, GCHandleType.Pinned);

			try 
			{
				result = Hid.HidD_GetFeature(_deviceHandle, ref buf[0], buf.Length);
			}
			finally 
			{
				handleToPinnedData.Free();
			}

			return result;
		}

		/// <summary>
		/// Retrieve an input report for the HID device
		/// </summary>
		/// <param name="buf">Input report data to be returned</param>
		public bool GetInputReport(ref byte[] buf)
		{
			bool result = false;

			GCHandle handleToPinnedData = GCHandle.Alloc(buf, GCHandleType.Pinned);

			try {

				int noRead = 0;
				result = Windows.FileIO.ReadFile(
					_deviceHandle, 
					ref buf[0], 
					buf.Length, 
 					out noRead, 
					(IntPtr) 0);

				// A read that succeeds but returns no bytes is reported as a failure.
				result = result && noRead > 0;

			}
			finally {
				handleToPinnedData.Free();
			}

			return result;
		}

		/// <summary>
		/// Send an output report to the HID device
		/// </summary>
		/// <param name="buf">Output report data to be sent</param>
		public bool SetOutputReport(ref byte[] buf)
		{
			int noWritten = 0;
			// WriteFile returns an int, and zero means failure.
			int writeOK = Windows.FileIO.WriteFile (_deviceHandle, ref buf[0], buf.Length, ref noWritten, 0);
			bool result = writeOK != 0;
			return result;
		}

		/// <summary>
		/// Send a feature report to the HID device
		/// </summary>
		/// <param name="buf">Feature report data to be sent</param>
		public bool SetFeature(ref byte[] buf)
		{
			bool result = Hid.HidD_SetFeature(_deviceHandle, ref buf[0], buf.Length);
			return result;
		}

		/// <summary>
		/// Retrieve the device capabilities
		/// </summary>
		/// <returns>Device capabilities</returns>
		internal Windows.Hid.HIDP_CAPS GetDeviceCapabilities(int hidHandle)
		{	
			Windows.Hid.HIDP_CAPS deviceCapabilities = new Windows.Hid.HIDP_CAPS();
			IntPtr hidPtr = new IntPtr();

			// If any step fails, a zeroed capabilities structure is returned.
			bool result = Windows.Hid.HidD_GetPreparsedData(_deviceHandle, ref hidPtr);

			if(result) 
			{
				int hidResult = Windows.Hid.HidP_GetCaps(hidPtr, ref deviceCapabilities);
				if (hidResult != 0)
				{
					// The value caps are written into a 1024-byte scratch buffer that is
					// discarded. Only the NumberInputValueCaps count written back into the
					// returned structure is kept.
					byte[] buf = new byte[1024];
					hidResult = Hid.HidP_GetValueCaps(Windows.Hid.HIDP_REPORT_TYPE.HidP_Input, ref buf[0], ref deviceCapabilities.NumberInputValueCaps, hidPtr);
				}

			}
			// The preparsed data is freed every time, including when fetching it failed.
			result = Hid.HidD_FreePreparsedData(hidPtr);
			return deviceCapabilities;
		}

		internal bool GetSerialNumber(ref byte[] buf) 
		{
			bool result = false;

			GCHandle handleToPinnedData = GCHandle.Alloc(buf, GCHandleType.Pinned);

			try 
			{
				result = Windows.Hid.HidD_GetSerialNumberString(_deviceHandle, ref buf[0], buf.Length);
			}
			finally 
			{
				handleToPinnedData.Free();
			}

			return result;
		}

		internal bool GetNumberOfInputBuffers(int hidDeviceObject, ref int numberOfInputBuffers)
		{
			// Any exception is swallowed and reported as false.
			bool success = false;

			try 
			{
				// Versions below 4.10.2183 skip the native query and report two buffers.
				if (!IsWindows98Gold())
				{
					success = Windows.Hid.HidD_GetNumInputBuffers(hidDeviceObject,ref numberOfInputBuffers);
				}
				else 
				{
					numberOfInputBuffers = 2;
					success = true;
				}
			}
			catch(Exception) { }
			return success;
		}

		internal bool SetNumberOfInputBuffers(int hidDeviceObject, int numberBuffers)
		{
			bool success = false;
			
			try
			{
				if (!IsWindows98Gold()) 
				{
					success = Windows.Hid.HidD_SetNumInputBuffers(hidDeviceObject, numberBuffers);
				}
				else
				{
					// On those versions, setting the buffer count always reports failure.
					success = false;
				}
			}
			catch(Exception) { }
			return success;
		}

		internal bool IsWindowsXpOrLater()
		{
			bool yesItIs = false;
			try
			{
				// Returns true for OS version 5.1 or later, and false if reading the version
				// throws.
				OperatingSystem operatingSystemInfo = Environment.OSVersion;
				Version minimumWindowsVersion = new Version(5, 1);

				if (operatingSystemInfo.Version >= minimumWindowsVersion)
				{
					yesItIs = true;
				}
				else 
				{
					yesItIs = false;
				}
			}
			catch(Exception) { }
			return(yesItIs);
		}

		internal bool IsWindows98Gold()
		{
			bool yesItIs = false;
			try
			{
				OperatingSystem operatingSystemInfo = Environment.OSVersion;
				Version version98Gold = new Version(4, 10, 2183);

				if (operatingSystemInfo.Version < version98Gold) 
				{
					yesItIs = true;
				}
				else 
				{
					yesItIs = false;
				}
			}
			catch(Exception) { }
			return(yesItIs);
		}

        public void FlushQueue()
        {
            // Discards the input reports the driver has already queued for this handle.
            Ralnovan.WiSpy.Windows.Hid.HidD_FlushQueue(_deviceHandle);
        }

        private int _deviceHandle = -1;
    }
}
