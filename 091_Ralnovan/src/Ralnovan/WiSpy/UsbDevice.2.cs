using System;
using System.Runtime.InteropServices;

using Microsoft.Win32.SafeHandles;

using RalnoVan.Core.IO;
using RalnoVan.WiSpy.Windows;

namespace RalnoVan.WiSpy {
    /// <summary>
    /// A USB device that adheres to the USB HID protocol and uses DCP for data transfer.
    /// Note: Unlike most USB DCP devices, WiSpy does not support the use of report Ids. In DCP parlance this would
    /// mean the reportId is zero.
    /// </summary>
    public abstract class UsbDevice : Device {
        private SafeFileHandle _deviceHandle;
        public SafeFileHandle Handle { get { return _deviceHandle; } }

        /// <summary>Size in bytes of one native HIDP_VALUE_CAPS structure.</summary>
        private const int HidpValueCapsSize = 72;

        public UsbDevice(string devicePath) : base(devicePath) {}

        /// <summary> Opens a device for use with DCP</summary>
        public override void Open() {
            FileIO.SECURITY_ATTRIBUTES security;
            security = new FileIO.SECURITY_ATTRIBUTES();
            security.lpSecurityDescriptor = IntPtr.Zero;
            security.bInheritHandle = true;
            security.nLength = Marshal.SizeOf(security);
            _deviceHandle = FileIO.CreateFile(Name, 
                FileIO.GENERIC_READ | FileIO.GENERIC_WRITE, 
                FileIO.FILE_SHARE_READ | FileIO.FILE_SHARE_WRITE, ref security, 
                FileIO.OPEN_EXISTING, FileIO.FILE_FLAG_OVERLAPPED, 0);

            if (_deviceHandle.IsInvalid) {
                string errorMsg = string.Format("Unable to open device {0}. Win32Error = {1}", Name, Marshal.GetLastWin32Error());
                throw new ApplicationException(errorMsg);
            }
        }

        /// <summary>
        /// Close a device.
        /// </summary>
        public override void Close() {
            if (_deviceHandle != null)
                _deviceHandle.Close();
        }

        /// <summary>
        /// Retrieves a feature report from a HID device.
        /// </summary>
        /// <param name="buf">buffer array to be populated with the results.</param>
        /// <returns>true on success.</returns>
        public bool GetFeature(ref byte[] buf) {
            bool status = false;
            IntPtr bufPtr = IntPtr.Zero;

            bufPtr = Marshal.AllocHGlobal(buf.Length);
            status = RalnoVan.WiSpy.Windows.Hid.HidD_GetFeature(_deviceHandle, bufPtr, buf.Length);
            if (status) {
                Marshal.Copy(bufPtr, buf, 0, buf.Length);
            }
            Marshal.FreeHGlobal(bufPtr);
            return status;
        }

        public bool GetInputReport(ref byte[] buf) {
            bool status = false;
            IntPtr bufPtr = IntPtr.Zero;
            int bytesRead = 0;

            bufPtr = Marshal.AllocHGlobal(buf.Length);
            status = FileIO.ReadFileOverlapped(_deviceHandle, bufPtr, buf.Length,
                        ref bytesRead);
            status = (status && bytesRead > 0);
            if (status) {
                Marshal.Copy(bufPtr, buf, 0, bytesRead);
            }
            Marshal.FreeHGlobal(bufPtr);
            return status;
        }

        /// <summary>
        /// Passes an output report to a HID device.
        /// </summary>
        /// <param name="buf">buffer to write to the device.</param>
        /// <returns>true on success.</returns>
        public bool SetOutputReport(ref byte[] buf) {
            int bytesWritten = 0;
            return FileIO.WriteFile(_deviceHandle, buf, buf.Length,
                ref bytesWritten, IntPtr.Zero);
        }

        /// <summary>
        /// Passes a report to a USB HID device to set a feature.
        /// </summary>
        /// <param name="buf">The buffer containing the report ID (usually zero)</param>
        /// <returns>true on success.</returns>
        public bool SetFeature(ref byte[] buf) {
            return RalnoVan.WiSpy.Windows.Hid.HidD_SetFeature(_deviceHandle, buf, buf.Length);
        }

        internal Windows.Hid.HIDP_CAPS GetDeviceCapabilities(SafeFileHandle hidHandle) {
            Windows.Hid.HIDP_CAPS caps = new Windows.Hid.HIDP_CAPS();
            IntPtr preparsedDataPointer = new IntPtr();
            int numberReportTypes = 0;

            try {
                Windows.Hid.HidD_GetPreparsedData(hidHandle, ref preparsedDataPointer);

                numberReportTypes = Windows.Hid.HidP_GetCaps(preparsedDataPointer, ref caps);

                if (numberReportTypes != 0) {
                    int anArrayLength = caps.NumberInputValueCaps;
                    byte[] valueCaps = new byte[anArrayLength * HidpValueCapsSize];

                    numberReportTypes = Windows.Hid.HidP_GetValueCaps(
                            Windows.Hid.HidP_Input, valueCaps, 
                            ref anArrayLength, preparsedDataPointer);
                }
            } catch {
                throw;
            } finally {
                if (preparsedDataPointer != IntPtr.Zero) {
                    Windows.Hid.HidD_FreePreparsedData(preparsedDataPointer);
                }
            }

            return caps;
        }

        /// <summary>
        /// Retrieve the serial number of the HID device
        /// </summary>
        internal bool GetSerialNumber(ref byte[] buf) {
            bool status = false;
            IntPtr bufPtr = IntPtr.Zero;

            bufPtr = Marshal.AllocHGlobal(buf.Length);
            status = Windows.Hid.HidD_GetSerialNumberString(_deviceHandle, bufPtr, buf.Length);
            if (status) {
                Marshal.Copy(bufPtr, buf, 0, buf.Length);
            }
            Marshal.FreeHGlobal(bufPtr);
            return status;
        }

        /// <summary> 
        /// Respond to the success or failure of getting the input buffer size.
        /// The Windows Hid_P_GetInputReport function isn't available in Win 98 Gold.
        /// Windows XP allows getting the input report.
        /// </summary>
        internal bool GetNumberOfInputBuffers(SafeFileHandle hidDeviceObject, ref int numberOfInputBuffers) {
            bool success = false; 

            try {
                //  If Windows 98 Gold, then the device driver doesn't support the buffer property.
                //  Use a default number of input buffers instead.
                if (!IsWindows98Gold()) {
                    success = Windows.Hid.HidD_GetNumInputBuffers(hidDeviceObject,
                        ref numberOfInputBuffers);
                } else {
                    numberOfInputBuffers = 2;
                    success = true;
                }
                return success;
            } catch {
                throw;
            } 
        }

        /// <summary>
        /// Set the size of the device's input buffer.
        /// </summary>
        internal bool SetNumberOfInputBuffers(SafeFileHandle hidDeviceObject, int numberBuffers) {
            try {
                //  Windows 98 Gold doesn't support the function.
                if (!IsWindows98Gold()) {
                    Windows.Hid.HidD_SetNumInputBuffers(hidDeviceObject, numberBuffers);
                    return true;
                } else {
                    return false;
                }
            } catch {
                throw;
            } 
        }

        /// <summary> Tests if the OS is Windows XP or later </summary>
        internal bool IsWindowsXpOrLater() {
            bool success = false;

            try {
                //  Get OS version information.

                OperatingSystem os = Environment.OSVersion;
                Version xpOrLater = new Version(5, 1);

                if (os.Version >= xpOrLater) {
                    success = true;
                } else {
                    success = false;
                }
            } catch (Exception) {}

            return success;
        }

        /// <summary>
        /// Tests if the OS is Windows 98 Gold.
        /// </summary>
        internal bool IsWindows98Gold() {
            bool success = false;

            try {
                //  Get OS version information.

                OperatingSystem os = Environment.OSVersion;
                Version win98Gold = new Version(4, 10, 2183);

                if (os.Version < win98Gold) {
                    success = true;
                } else {
                    success = false;
                }
            } catch (Exception) {}

            return success;
        }

        /// <summary>
        /// Flushes the queued input reports of the device.
        /// </summary>
        public void FlushQueue() {
            Hid.HidD_FlushQueue(_deviceHandle);
        }
    }
}
