/*
 * Base for HID devices on Windows, reached through a device path. Open obtains an overlapped
 * read-write handle with CreateFile, and the feature, report, attribute and serial-number methods
 * all use that handle. Most calls go through a temporary unmanaged buffer: it is allocated with
 * AllocHGlobal to match the caller's array, copied back only when the call succeeds, and then
 * freed. Two helpers compare the OS version to decide whether input-buffer counts can be queried
 * or set.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using RalnoVan.WiSpy.Windows;

namespace RalnoVan.WiSpy.Devices
{
    public abstract class UsbDevice : SweepDevice
    {
        /// <summary>
        /// Null until Open succeeds. Close closes the handle but leaves the field set.
        /// </summary>
        private SafeFileHandle _deviceHandle;

        protected UsbDevice(string devicePath)
            : base(devicePath)
        {
        }

        public SafeFileHandle Handle
        {
            get { return _deviceHandle; }
        }

        /// <summary>
        /// Queries the attributes every time it is read. GetDeviceAttributes ignores
        /// HidD_GetAttributes's result, so a failed query returns the struct's default version.
        /// </summary>
        public ushort Version
        {
            get
            {
                Hid.HIDD_ATTRIBUTES attributes = GetDeviceAttributes();
                return attributes.VersionNumber;
            }
        }

        public override void Close()
        {
            if (_deviceHandle != null)
            {
                _deviceHandle.Close();
            }
        }

        public abstract override void CloseMinimal();

        public void FlushQueue()
        {
            Hid.HidD_FlushQueue(_deviceHandle);
        }

        /// <summary>
        /// The caller's array length sets the request size. On failure the array is left untouched.
        /// </summary>
        public bool GetFeature(ref byte[] buf)
        {
            IntPtr ptrBuf = Marshal.AllocHGlobal(buf.Length);
            bool result = Hid.HidD_GetFeature(_deviceHandle, ptrBuf, buf.Length);
            if (result)
                Marshal.Copy(ptrBuf, buf, 0, buf.Length);
            Marshal.FreeHGlobal(ptrBuf);
            return result;
        }

        public bool GetInputReport(ref byte[] buf)
        {
            IntPtr ptrBuf = Marshal.AllocHGlobal(buf.Length);
            bool result = Hid.HidD_GetInputReport(_deviceHandle, ptrBuf, buf.Length);
            if (result)
                Marshal.Copy(ptrBuf, buf, 0, buf.Length);
            Marshal.FreeHGlobal(ptrBuf);
            return result;
        }

        /// <summary>
        /// Needs the overlapped handle from Open. A read of zero bytes counts as a failure.
        /// </summary>
        public bool GetInputReportFileIo(ref byte[] buf)
        {
            // Allocate memory for the buffer.
            int bytesRead = 0;
            IntPtr ptrBuf = Marshal.AllocHGlobal(buf.Length);

            // Read a report from the device.
            bool isRead = FileIO.ReadFileOverlapped(_deviceHandle, ptrBuf, buf.Length, ref bytesRead);
            isRead = isRead && bytesRead > 0;

            // If the operation completed successfully, transfer the report data to the caller's buffer.
            if (isRead)
            {
                // Only bytesRead bytes are copied, so any tail of buf beyond them keeps its
                // previous contents.
                Marshal.Copy(ptrBuf, buf, 0, bytesRead);
            }
            Marshal.FreeHGlobal(ptrBuf);

            return isRead;
        }

        public abstract override void OpenMinimal();

        /// <summary>
        /// Takes the low byte of each two-byte character and stops at the first zero. For example,
        /// bytes 'A',0,'1',0,0,0 give "A1". If the query fails, or no zero appears within the 64
        /// bytes (32 characters), the result is empty.
        /// </summary>
        public override string GetSerialNumberString()
        {
            byte[] buf = new byte[64];
            char[] c = new char[32];
            string serialNumber = String.Empty;

            if (GetSerialNumber(ref buf))
            {
                for (int i = 0; i < buf.Length; i += 2)
                {
                    if (buf[i] != 0)
                    {
                        c[i / 2] = (char)buf[i];
                    }
                    else
                    {
                        serialNumber = new string(c, 0, i / 2);
                        break;
                    }
                }
            }
            return serialNumber;
        }

        public override void Open()
        {
            FileIO.SECURITY_ATTRIBUTES security = new FileIO.SECURITY_ATTRIBUTES();

            security.lpSecurityDescriptor = IntPtr.Zero;
            // With bInheritHandle true, child processes created by this one can inherit the device
            // handle.
            security.bInheritHandle = true;                // Not sure about this one. 
            security.nLength = Marshal.SizeOf(security);	// Fill in the size of the structure. 

            // Opening for shared read and write lets other handles to the device coexist.
            // FILE_FLAG_OVERLAPPED is what allows the overlapped read in GetInputReportFileIo.
            _deviceHandle = FileIO.CreateFile(ItsPath,
                FileIO.GENERIC_WRITE | FileIO.GENERIC_READ, // Access Mode
                FileIO.FILE_SHARE_READ | FileIO.FILE_SHARE_WRITE,  // Share mode
                ref security,  // Security
                FileIO.OPEN_EXISTING,              // Creation Disposition
                FileIO.FILE_FLAG_OVERLAPPED,     // Attributes 
                0);  // No template
            // CreateFile signals failure with an invalid handle rather than an exception, so the
            // failure is turned into an ApplicationException that carries the path and the last
            // Win32 error.
            if (_deviceHandle.IsInvalid)
            {
                string s = string.Format("Unable to open device {0}. Win32Error = {1}",
                    ItsPath,
                    Marshal.GetLastWin32Error());
                throw new ApplicationException(s);
            }
        }

        /// <summary>
        /// Passes the managed array directly, with no unmanaged copy. The array is sent as it is.
        /// </summary>
        public bool SetFeature(ref byte[] buf)
        {
            return Hid.HidD_SetFeature(_deviceHandle, buf, buf.Length);
        }

        public bool SetOutputReport(ref byte[] buf)
        {
            return Hid.HidD_SetOutputReport(_deviceHandle, buf, buf.Length);
        }

        internal Hid.HIDD_ATTRIBUTES GetDeviceAttributes()
        {
            Hid.HIDD_ATTRIBUTES hidAttributes = new Hid.HIDD_ATTRIBUTES();
            Hid.HidD_GetAttributes(_deviceHandle, ref hidAttributes);
            return hidAttributes;
        }

        /// <summary>
        /// Works on the handle it is given, not on _deviceHandle. Only the HIDP_CAPS struct is
        /// returned. The value-caps array is sized at 72 bytes per entry (for example, 3 entries
        /// need 216 bytes) and is discarded after the call. The finally block frees the preparsed
        /// data even if a call throws.
        /// </summary>
        internal Hid.HIDP_CAPS GetDeviceCapabilities(SafeFileHandle hidHandle)
        {
            Hid.HIDP_CAPS myDeviceCapabilities = new Hid.HIDP_CAPS();
            IntPtr ptrToPreparsedData = new IntPtr();

            try
            {
                Hid.HidD_GetPreparsedData(hidHandle, ref ptrToPreparsedData);
                int result = Hid.HidP_GetCaps(ptrToPreparsedData, ref myDeviceCapabilities);
                if (result != 0)
                {
                    int numInputButtonCaps = myDeviceCapabilities.NumberInputValueCaps;
                    byte[] inputButtonCaps = new byte[numInputButtonCaps * 72]; // 72 bytes per HIDP_VALUE_CAPS
                    result = Hid.HidP_GetValueCaps(0, inputButtonCaps, ref numInputButtonCaps, ptrToPreparsedData);
                }
            }
            finally
            {
                if (ptrToPreparsedData != IntPtr.Zero)
                    Hid.HidD_FreePreparsedData(ptrToPreparsedData);
            }
            return myDeviceCapabilities;
        }

        internal bool GetNumberOfInputBuffers(SafeFileHandle hidDeviceObject, ref int numberOfInputBuffers)
        {
            bool succeeded;
            // On systems older than the IsWindows98Gold threshold the count is not queried. It is
            // reported as 2, and the method still returns true.
            if (!IsWindows98Gold())
            {
                succeeded = Hid.HidD_GetNumInputBuffers(hidDeviceObject, ref numberOfInputBuffers);
            }
            else
            {
                numberOfInputBuffers = 2;
                succeeded = true;
            }
            return succeeded;
        }

        /// <summary>
        /// A failed or throwing call leaves buf unchanged and returns false. The exception is only
        /// logged.
        /// </summary>
        internal bool GetSerialNumber(ref byte[] buf)
        {
            IntPtr ptrBuf = Marshal.AllocHGlobal(buf.Length);
            bool result = false;
            try
            {
                result = Hid.HidD_GetSerialNumberString(_deviceHandle, ptrBuf, buf.Length);
            }
            catch (Exception e)
            {
                ItsLogger.Warn(e.Message);
            }
            if (result)
                Marshal.Copy(ptrBuf, buf, 0, buf.Length);
            Marshal.FreeHGlobal(ptrBuf);
            return result;
        }

        /// <summary>
        /// True only for OS versions below 4.10.2183. If reading the version throws, the result
        /// stays false and the exception is logged.
        /// </summary>
        internal bool IsWindows98Gold()
        {
            bool result = false;
            try
            {
                OperatingSystem os = Environment.OSVersion;

                if (os.Version < new Version(4, 10, 2183))
                    result = true;
            }
            catch (Exception e)
            {
                ItsLogger.Warn(e.ToString());
            }
            return result;
        }

        /// <summary>
        /// True for version 5.1 and above. If reading the version throws, the result is false.
        /// </summary>
        internal bool IsWindowsXpOrLater()
        {
            bool result = false;
            try
            {
                OperatingSystem os = Environment.OSVersion;
                if (os.Version >= new Version(5, 1))
                    result = true;
            }
            catch (Exception e)
            {
                ItsLogger.Warn(e.Message);
            }
            return result;
        }

        /// <summary>
        /// Returns true whenever the call is attempted, whatever HidD_SetNumInputBuffers reports.
        /// On older systems it returns false without calling.
        /// </summary>
        internal bool SetNumberOfInputBuffers(SafeFileHandle hidDeviceObject, int numberBuffers)
        {
            bool result = false;
            if (!IsWindows98Gold())
            {
                Hid.HidD_SetNumInputBuffers(hidDeviceObject, numberBuffers);
                result = true;
            }
            return result;
        }
    }
}
