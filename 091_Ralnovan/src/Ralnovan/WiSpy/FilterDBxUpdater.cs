/*
 * Decides whether a device path names a device this filter handles, by vendor and product ID
 * substrings. Two of the IDs also need a check on the device itself. For one ID the serial string
 * must hold a date later than a fixed cutoff. For another the HID version number must be below
 * 0x101. Each check opens its own handle and closes it before returning.
 */
namespace RalnoVan.WiSpy {
    using System;
    using RalnoVan.Diagnostics;
    using RalnoVan.WiSpy.Windows;
    using Microsoft.Win32.SafeHandles;
    using Ralnovan.WiSpy;

    public sealed class FilterDBxUpdater : IDeviceFilter
    {
        public FilterDBxUpdater()
        {
            this._itsLogger = new Logger(this);
        }

        /// <summary>
        /// Matching is case-insensitive because the ID is lowercased first. The logged ID is the
        /// lowercased form, and null or empty is rejected.
        /// </summary>
        public bool Accept(string deviceId)
        {
            bool isAccepted = false;
            if (!string.IsNullOrEmpty(deviceId))
            {
                deviceId = deviceId.ToLower();
                // The device checks only run when the vendor and product substrings already match,
                // because && short-circuits.
                if (deviceId.Contains("vid_1dd5") && (deviceId.Contains("pid_5000") && this.CheckSerialNumber(deviceId)))
                {
                    isAccepted = true;
                }
                else if (deviceId.Contains("vid_1dd5") && (deviceId.Contains("pid_5001") && this.CheckRevisionNumber(deviceId)))
                {
                    isAccepted = true;
                }
                else if (deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_b007"))
                {
                    isAccepted = true;
                }
                else
                {
                    isAccepted = deviceId.Contains("vid_1dd5") && deviceId.Contains("pid_b005");
                }
            }
            this.ItsLogger.InfoFormat("Accept: {0} {1}", isAccepted, deviceId);
            return isAccepted;
        }

        /// <summary>
        /// Returns true only if the device opens and HidD_GetAttributes reports a VersionNumber
        /// below 0x101. A failed open or an exception gives false.
        /// </summary>
        private bool CheckRevisionNumber(string deviceId)
        {
            RalnoVan.WiSpy.Windows.FileIO.SECURITY_ATTRIBUTES lpSecurityAttributes = new RalnoVan.WiSpy.Windows.FileIO.SECURITY_ATTRIBUTES {
                lpSecurityDescriptor = IntPtr.Zero,
                bInheritHandle = true
            };
            lpSecurityAttributes.nLength = System.Runtime.InteropServices.Marshal.SizeOf(lpSecurityAttributes);
            // The handle is closed on every path below, including the exception path.
            SafeFileHandle hDevice = RalnoVan.WiSpy.Windows.FileIO.CreateFile(deviceId, 0xc0000000, 3, ref lpSecurityAttributes, 3, 0x40000000, 0);
            if (!hDevice.IsInvalid)
            {
                RalnoVan.WiSpy.Windows.Hid.HIDD_ATTRIBUTES hidd_attributes = default(RalnoVan.WiSpy.Windows.Hid.HIDD_ATTRIBUTES);
                try
                {
                    RalnoVan.WiSpy.Windows.Hid.HidD_GetAttributes(hDevice, ref hidd_attributes);
                }
                catch (Exception exception)
                {
                    this.ItsLogger.Warn(exception.Message);
                    hDevice.Close();
                    return false;
                }
                hDevice.Close();
                return (hidd_attributes.VersionNumber < 0x101);
            }
            hDevice.Close();
            return false;
        }

        /// <summary>
        /// Reads the HID serial string and accepts the device if the date it encodes is later than
        /// the cutoff. If the device cannot be opened or no serial is returned, the result is
        /// false.
        /// </summary>
        private bool CheckSerialNumber(string deviceId)
        {
            RalnoVan.WiSpy.Windows.FileIO.SECURITY_ATTRIBUTES lpSecurityAttributes = new RalnoVan.WiSpy.Windows.FileIO.SECURITY_ATTRIBUTES {
                lpSecurityDescriptor = IntPtr.Zero,
                bInheritHandle = true
            };
            lpSecurityAttributes.nLength = System.Runtime.InteropServices.Marshal.SizeOf(lpSecurityAttributes);
            SafeFileHandle hDevice = RalnoVan.WiSpy.Windows.FileIO.CreateFile(deviceId, 0xc0000000, 3, ref lpSecurityAttributes, 3, 0x40000000, 0);
            if (!hDevice.IsInvalid)
            {
                bool hasSerial;
                byte[] destination = new byte[0x40];
                char[] chArray = new char[0x20];
                string serial = string.Empty;
                // Unmanaged memory is freed on both branches: after the copy when a serial exists,
                // or further down when it does not.
                IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(destination.Length);
                try
                {
                    hasSerial = RalnoVan.WiSpy.Windows.Hid.HidD_GetSerialNumberString(hDevice, buffer, destination.Length);
                }
                catch (Exception exception)
                {
                    this.ItsLogger.Warn(exception.Message);
                    hasSerial = false;
                }
                if (hasSerial)
                {
                    System.Runtime.InteropServices.Marshal.Copy(buffer, destination, 0, destination.Length);
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
                    hDevice.Close();
                    // Takes every second byte as one character and stops at the first zero at an
                    // even position. For example, 'A', 0, '1', 0, 0, 0 gives "A1". If no zero
                    // appears within 64 bytes, serial stays empty.
                    for (int i = 0; i < destination.Length; i += 2)
                    {
                        if (destination[i] == 0)
                        {
                            serial = new string(chArray, 0, i / 2);
                            break;
                        }
                        chArray[i / 2] = (char) destination[i];
                    }
                    DateTime time;
                    // Characters 1-6 hold a two-digit year after 2000, a month and a day.
                    try
                    {
                        int year = int.Parse(serial.Substring(1, 2)) + 0x7d0;
                        int month = int.Parse(serial.Substring(3, 2));
                        int day = int.Parse(serial.Substring(5, 2));
                        time = new DateTime(year, month, day);
                    }
                    catch (Exception exception)
                    {
                        this.ItsLogger.Warn(exception.Message);
                        // A serial too short or not numeric for a date, or an invalid date, falls
                        // back to a day that passes the cutoff below, so the device is accepted.
                        time = new DateTime(0x7d9, 9, 12);
                    }
                    // The comparison is strict, so a serial dated exactly on the cutoff day is
                    // rejected, while the fallback date one day later passes.
                    return (time > new DateTime(0x7d9, 9, 11));
                }
                System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
            }
            hDevice.Close();
            return false;
        }

        private RalnoVan.Diagnostics.Logger ItsLogger
        {
            get
            {
                return this._itsLogger;
            }
        }

        private readonly RalnoVan.Diagnostics.Logger _itsLogger;
    }
}
