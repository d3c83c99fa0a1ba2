using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.HidApi.Models;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.WiSpy.HidApi.Models
{
    public partial class HidDevice
    {
        /// <summary>
        /// The hid device
        /// </summary>
        private IntPtr hidDevice;

        /// <summary>
        /// Loads the library together with needed dlls
        /// </summary>
        /// <param name="dllToLoad">The dll to load.</param>
        /// <returns></returns>
        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string dllToLoad);

        /// <summary>
        /// Member order fixes the numeric values 0 to 4 that the native bus type field is read as;
        /// do not reorder or insert members.
        /// </summary>
        public enum HidBusType
        {
            HID_API_BUS_UNKNOWN,
            HID_API_BUS_USB,
            HID_API_BUS_BLUETOOTH,
            HID_API_BUS_I2C,
            HID_API_BUS_SPI
        }

        /// <summary>
        /// Field order and types must match the native device info struct exactly, because
        /// Enumerate copies each list node into this class by layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class HidDeviceInfo
        {
            public IntPtr Path = IntPtr.Zero;
            public ushort Vid;
            public ushort Pid;
            public IntPtr SerialNumberWChar = IntPtr.Zero;
            public ushort ReleaseNumber;
            public IntPtr ManufacturerWChar = IntPtr.Zero;
            public IntPtr ProductWChar = IntPtr.Zero;
            public ushort UsagePage;
            public ushort Usage;
            public int InterfaceNumber;
            public IntPtr Next = IntPtr.Zero;
            public HidBusType BusType;
        }

        /// <summary>
        /// Closes this instance from the HID device.
        /// </summary>
        public virtual void Close()
        {
            EnsureOpen();

            // IntPtr.Size is 8 only in a 64-bit process, which selects hidapi64.dll; every native
            // call in this class branches the same way.
            if (IntPtr.Size == 8)
                Native64.hid_close(hidDevice);
            else
                Native.hid_close(hidDevice);

            // Clearing the handle makes IsOpen false and lets Open be called again.
            hidDevice = IntPtr.Zero;
        }

        /// <summary>
        /// Enumerates the specified vid and pid.  Applications can call this function to get a list
        /// of all the HID devices attached to the system which match vendor_id and product_id.
        /// If vendor_id and product_id are both set to 0, than all HID devices will be returned.
        /// </summary>
        /// <param name="vid">vid is the Vendor ID (VID) of the types of device to open.</param>
        /// <param name="pid">pid is the Product ID (PID) of the types of device to open.</param>
        /// <returns>
        /// The identifiers of the HID devices attached to the system.
        /// </returns>
        public static List<DeviceIdentifier> Enumerate(ushort vid, ushort pid)
        {
            List<DeviceIdentifier> devices = new List<DeviceIdentifier>();

            // The head pointer is kept apart from the cursor because hid_free_enumeration needs
            // the head after the walk.
            IntPtr rootPointer = IntPtr.Size == 8 ? Native64.hid_enumerate(vid, pid) : Native.hid_enumerate(vid, pid);

            var nextPointer = rootPointer;

            while (nextPointer != IntPtr.Zero)
            {
                // Each node is copied into managed memory, so the fields stay readable only for
                // what is copied; the strings are converted before the list is freed below.
                HidDeviceInfo hidDeviceInfo = (HidDeviceInfo)Marshal.PtrToStructure(nextPointer, typeof(HidDeviceInfo));
                string deviceIdentifier = Marshal.PtrToStringAnsi(hidDeviceInfo.Path);

                try
                {
                    DeviceIdentifier device = new DeviceIdentifier(hidDeviceInfo.Vid, hidDeviceInfo.Pid, hidDeviceInfo.ReleaseNumber, deviceIdentifier)
                    {
                        ItsProductString = Marshal.PtrToStringUni(hidDeviceInfo.ProductWChar),
                        ItsManufacturerString = Marshal.PtrToStringUni(hidDeviceInfo.ManufacturerWChar),
                        ItsSerialNumber = Marshal.PtrToStringUni(hidDeviceInfo.SerialNumberWChar)
                    };

                    string productName = device.ItsProductString;
                    // A null product name becomes empty and other names are trimmed, so callers
                    // never see null here.
                    device.ItsProductString = productName == null ? string.Empty : productName.Trim();

                    // Both a null and an empty serial are replaced, so every returned identifier
                    // has a non-empty serial number.
                    if (string.IsNullOrEmpty(device.ItsSerialNumber))
                        device.ItsSerialNumber = "unknown";

                    devices.Add(device);
                }
                catch (HidInitializationException e)
                {
                    System.Diagnostics.Debug.WriteLine("Unable to initialize {0}", e.Message);
                    // The break still reaches the free call below, so the native list is released
                    // even if the walk stops early.
                    break;
                }

                nextPointer = hidDeviceInfo.Next;
            }

            // Runs after the loop on every path that does not throw; rootPointer is zero when
            // nothing matched.
            if (IntPtr.Size == 8) Native64.hid_free_enumeration(rootPointer);
            else Native.hid_free_enumeration(rootPointer);
            return devices;
        }

        /// <summary>
        /// Errors this instance for the HID device.
        /// </summary>
        /// <returns></returns>
        public string Error()
        {
            // Requires an open device and throws otherwise.
            EnsureOpen();

            if (IntPtr.Size == 8)
                return Native64.hid_error(hidDevice);
            else
                return Native.hid_error(hidDevice);
        }

        /// <summary>
        /// Exits the HID device.
        /// </summary>
        /// <returns>
        /// This function returns 0 on success and -1 on error.
        /// </returns>
        public int Exit()
        {
            // Throws unless a device is open, even though hid_exit itself takes no handle.
            EnsureOpen();

            if (IntPtr.Size == 8)
                return Native64.hid_exit();
            else
                return Native.hid_exit();
        }

        /// <summary>
        /// Gets the feature report.
        /// </summary>
        /// <param name="buffer">The buffer.  This is used to set the Report ID of the feature report.
        /// See page 34 in HID specification v1.11 to learn more</param>
        /// <param name="length">The length of the buffer.</param>
        /// <returns>The returned byte[] contains the buffer result</returns>
        /// <exception cref="RalnoVan.WiSpy.Models.HidInitializationException">The report could not be read.</exception>
        public byte[] GetFeatureReport(byte[] buffer, uint length)
        {
            EnsureOpen();
            byte[] ret;

            // The result array is exactly length bytes; buffer must hold at least length bytes or
            // Array.Copy throws, and its first byte supplies the report ID.
            ret = new byte[length];
            Array.Copy(buffer, ret, length);
            // params: device handle, output buffer, output buffer length
            int success = IntPtr.Size == 8 ? Native64.hid_get_feature_report(hidDevice, ret, length) : Native.hid_get_feature_report(hidDevice, ret, length);

            // Any negative native result is turned into an exception; a non-negative result
            // returns the whole array, not a count.
            if (success < 0)
                throw new HidInitializationException("GetFeatureReport: Error occurred.");
            else
                return ret;
        }

        /// <summary>
        /// Determines whether the HID is open.  This will check the HidHandle to see if it is IntPtr.Zero.
        /// </summary>
        /// <returns></returns>
        public bool IsOpen()
        {
            return hidDevice != IntPtr.Zero;
        }

        /// <summary>
        /// Opens the device at the path of the specified identifier.
        /// </summary>
        /// <param name="deviceIdentifier">The device identifier.</param>
        /// <returns></returns>
        public IntPtr Open(DeviceIdentifier deviceIdentifier)
        {
            // Opening twice is refused, so a handle is never overwritten while open.
            if (IsOpen())
                throw new HidInitializationException("Cannot open device: " + deviceIdentifier);

            // A failed open stores zero, leaving IsOpen false; callers must check the returned
            // handle.
            hidDevice = IntPtr.Size == 8 ? Native64.hid_open_path(deviceIdentifier.ItsPath) : Native.hid_open_path(deviceIdentifier.ItsPath);

            return hidDevice;
        }

        /// <summary>
        /// Checks to see if the device can be opened
        /// </summary>
        /// <param name="deviceIdentifier">The device identifier.</param>
        /// <returns></returns>
        public bool CanBeOpened(DeviceIdentifier deviceIdentifier)
        {
            if (IsOpen())
                throw new HidInitializationException("Device is already open: " + deviceIdentifier);

            // The handle opened here is kept only in a local and is not stored on this instance.
            var tempDevice = IntPtr.Size == 8 ? Native64.hid_open_path(deviceIdentifier.ItsPath) : Native.hid_open_path(deviceIdentifier.ItsPath);
            if (tempDevice == IntPtr.Zero)
            {
                return false;
            }

            if (IntPtr.Size == 8)
                Native64.hid_close(tempDevice);
            else
                Native.hid_close(tempDevice);

            return true;
        }

        /// <summary>
        /// Reads the specified data.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="length">The length.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        public int Read(out byte[] buffer, uint length, int timeout)
        {
            EnsureOpen();
            // A fresh array of exactly length bytes is allocated on every call; the return value
            // says how many of its bytes hold data.
            buffer = new byte[length];
            return IntPtr.Size == 8 ? Native64.hid_read_timeout(hidDevice, buffer, length, timeout) : Native.hid_read_timeout(hidDevice, buffer, length, timeout);
        }

        /// <summary>
        /// Sends the feature report.
        /// </summary>
        /// <param name="buffer">The buffer.  This will set the Report ID and the Report. You must indicate
        /// the report ID of the feature report. See page 51 in HID specification v1.11 to learn more</param>
        /// <returns>
        /// This function returns the actual number of bytes written and -1 on error.
        /// </returns>
        public int SendFeatureReport(byte[] buffer)
        {
            // Unlike the other members, this sends without EnsureOpen, so the current handle is
            // passed even when it is zero.
            if (IntPtr.Size == 8)
                return Native64.hid_send_feature_report(hidDevice, buffer, buffer.Length);
            else
                return Native.hid_send_feature_report(hidDevice, buffer, buffer.Length);
        }

        /// <summary>
        /// Checks to see if the device is open
        /// </summary>
        /// <exception cref="RalnoVan.WiSpy.Models.HidInitializationException"></exception>
        private void EnsureOpen()
        {
            // Zero is the only closed state; Close and a failed Open both leave it.
            if (hidDevice == IntPtr.Zero)
                throw new HidInitializationException("Device is not open.");
        }
    }
}
