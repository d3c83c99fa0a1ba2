/*
 * Wraps a USB HID device path in a Windows file handle and offers the HID report calls that
 * derived devices use to talk to the hardware. Open must run first: it creates the overlapped
 * read/write handle that every report, feature, serial-number and flush method uses, and Close
 * releases it. Feature, input and serial reads go through unmanaged buffers that are copied back
 * into the caller's array, while writes pass the managed array directly. The remaining helpers
 * query HID capabilities and input-buffer counts and test the OS version, and older systems get
 * fixed answers.
 */
using System;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
using RalnoVan.WiSpy.Windows;
using Ralnovan.Language;

namespace RalnoVan.Model.Devices
{
    public abstract partial class UsbDevice : Device
    {
        #region Fields (1)

        /// <summary>
        /// Null until Open assigns it. Every report method uses it, and Handle exposes it.
        /// </summary>
        private Microsoft.Win32.SafeHandles.SafeFileHandle _deviceHandle;

        #endregion Fields

        #region Constructors (1)

        protected UsbDevice(string devicePath): base(devicePath)
        {
        }

        #endregion Constructors

        #region Properties (1)

        /// <summary>
        /// Lets derived classes read the device stream themselves, as WiSpy24X does. It is null
        /// before Open.
        /// </summary>
        public Microsoft.Win32.SafeHandles.SafeFileHandle Handle
        {
            get { return _deviceHandle; }
        }

        #endregion Properties

        #region Methods (12)

        public override void Open()
        {
            var security_attributes = new FileIO.SECURITY_ATTRIBUTES
            {
                lpSecurityDescriptor = IntPtr.Zero,
                bInheritHandle = true
            };

            // nLength is filled with the marshalled size of the struct itself.
            security_attributes.nLength = Marshal.SizeOf(security_attributes);

            // The handle is opened for reading and writing, shared with other readers and writers,
            // and overlapped. Reads on it therefore go through ReadFileOverlapped or an
            // asynchronous FileStream.
            _deviceHandle = FileIO.CreateFile(
                MyPath,
                FileIO.EFileAccess.GenericRead | FileIO.EFileAccess.GenericWrite,
                FileIO.EFileShare.Read | FileIO.EFileShare.Write,
                ref security_attributes,
                FileIO.ECreationDisposition.OpenExisting,
                FileIO.EFileAttributes.Overlapped,
                0);

            // The error message carries the path and the last Win32 error code.
            if (_deviceHandle.IsInvalid)
            {
                string exceptionMessage = string.Format(Lang.T(Strings.String068), MyPath, Marshal.GetLastWin32Error());
                throw new ApplicationException(exceptionMessage);
            }
        }
        
        public override void Close()
        {
            // Skips closing when Open never assigned a handle.
            if (_deviceHandle != null)
            {
                _deviceHandle.Close();
            }
        }

        /// <summary>
        /// buf's length sets how many bytes are requested. The report is copied back into buf only
        /// on success, so on failure buf keeps its old contents.
        /// </summary>
        public bool GetFeature(ref byte[] buf)
        {
            IntPtr ptr = Marshal.AllocHGlobal(buf.Length);
            bool success = Hid.HidD_GetFeature(_deviceHandle, ptr, buf.Length);

            if (success)
            {
                Marshal.Copy(ptr, buf, 0, buf.Length);
            }
            
            return success;
        }

        public bool GetInputReport(ref byte[] buf)
        {
            int bytesRead = 0;

            // Allocate an input buffer.
            IntPtr ptr = Marshal.AllocHGlobal(buf.Length);

            // ReadFile:  Read an input report from the device.
            // Returns: True on success
            bool success = FileIO.ReadFileOverlapped(_deviceHandle, ptr, buf.Length, ref bytesRead);

            // A read that succeeds but returns no bytes counts as a failure.
            success = success && (bytesRead > 0);

            if (success)
            {
                // Only bytesRead bytes are copied, so any tail of buf beyond them keeps its
                // earlier data.
                Marshal.Copy(ptr, buf, 0, bytesRead);
            }

            Marshal.FreeHGlobal(ptr);
                  
            return success;
        }

        public bool SetOutputReport(ref byte[] buf)
        {
            var bytesWritten = 0;
            // bytesWritten is filled by the call but not passed back. The caller only sees whether
            // the call succeeded.
            var success = FileIO.WriteFile(_deviceHandle, buf, buf.Length, ref bytesWritten, IntPtr.Zero);

            return success;
        }

        public bool SetFeature(ref byte[] buf)
        {
            // Unlike GetFeature, the managed array goes straight to the call. Byte 0 carries the
            // HID report ID, which WiSpy24X.SetConfiguration sets before calling.
            var success = Hid.HidD_SetFeature(_deviceHandle, buf, buf.Length);
            
            return success;
        }

        /// <summary>
        /// Get the report structure.  If this returns ApplicationException then you cannot
        /// communicate with the device.
        /// </summary>
        internal Hid.HIDP_CAPS GetDeviceCapabilities(SafeFileHandle hidHandle)
        {
            // If HidP_GetCaps fails, the returned HIDP_CAPS stays default, so callers see zeroed
            // counts rather than an exception.
            var capabilities = new Hid.HIDP_CAPS();
            IntPtr preparsedData = new IntPtr();

            try
            {
                //preparsedData returns a "top-level collection" handle to a buffer that contains 
                //information about the device's capabilities.  Windows parses a device's top-level
                //collection and stores the result in the buffer.  Many Hid functions require this
                //pparsedData handle as a parameter.
                Hid.HidD_GetPreparsedData(hidHandle, ref preparsedData);
                
                //Now that windows has prepased the data, we have to convert it to a useable format
                int result = Hid.HidP_GetCaps(preparsedData, ref capabilities);

                // A nonzero result means the caps were filled. The value caps are then fetched
                // into a scratch buffer of 72 bytes per input value capability.
                if (result != 0)
                {
                    int numberInputValueCaps = capabilities.NumberInputValueCaps;
                    int v = Hid.HidP_GetValueCaps(Hid.HidP_Input, new byte[numberInputValueCaps * 72], ref numberInputValueCaps, preparsedData);
                }
            }
            finally
            {
                //Before we quit the functions, we have to free the memory
                //that HidD_GetPreparsedData reserved.
                if (preparsedData != IntPtr.Zero)
                {
                    // Runs in finally so the preparsed data is released even if a HID call throws.
                    Hid.HidD_FreePreparsedData(preparsedData);
                }
            }

            return capabilities;
        }

        internal bool GetSerialNumber(ref byte[] buf)
        {
            bool success = false;

            IntPtr ptr = Marshal.AllocHGlobal(buf.Length);

            success = Hid.HidD_GetSerialNumberString(_deviceHandle, ptr, buf.Length);

            if (success)
            {
                Marshal.Copy(ptr, buf, 0, buf.Length);
            }

            return success;
        }

        internal bool GetNumberOfInputBuffers(SafeFileHandle hidDeviceObject, ref int numberOfInputBuffers)
        {
            bool success;

            // On versions that IsWindows98Gold flags, the count is set to 2 without asking the
            // driver.
            if (IsWindows98Gold())
            {
                numberOfInputBuffers = 2;
                success = true;
            }
            else
            {
	            success = Hid.HidD_GetNumInputBuffers(hidDeviceObject, ref numberOfInputBuffers);
            }

            return success;
        }

        /// <summary>
        /// Not supported in Windows 98 so don't bother trying.
        /// </summary>
        internal bool SetNumberOfInputBuffers(SafeFileHandle hidDeviceObject, int numberBuffers)
        {
	        // On those versions nothing is sent to the driver and false is returned.
	        if (IsWindows98Gold()) 
	        {
                return false;
            }

	        bool success = Hid.HidD_SetNumInputBuffers(hidDeviceObject, numberBuffers);

            return true;
        }

        internal bool IsWindowsXpOrLater()
        {
            bool isWindows = false;

            try
            {
                OperatingSystem os = Environment.OSVersion;

                // Version 5.1 and higher counts as XP or later. An exception while reading the
                // version leaves the result false.
                if (os.Version >= new Version(5, 1))
                {
                    isWindows = true;
                }
            }
            catch (Exception)
            {
            }

            return isWindows;
        }

        internal bool IsWindows98Gold()
        {
            bool isWindows;

            try
            {
                OperatingSystem os = Environment.OSVersion;

                // Any version below 4.10.2183 counts as true. An exception while reading the
                // version gives false.
                if (os.Version < new Version(4, 10, 2183))
                {
                    isWindows = true;
                }
                else
                {
                    isWindows = false;
                }
            }
            catch (Exception)
            {
                isWindows = false;
            }

            return isWindows;
        }

        public void FlushQueue()
        {
            // Discards input reports the driver has already queued for this handle.
            Hid.HidD_FlushQueue(_deviceHandle);
        }

        public override string GetSerialNumberString()
        {
            // The 64 raw bytes hold up to 32 two-byte characters, so charBuf has 32 slots.
            byte[] rawBuf = new byte[64];
            char[] charBuf = new char[32];
            string serialNumber = string.Empty;

            bool success = GetSerialNumber(ref rawBuf);

            // Takes the low byte of each two-byte character and stops at the first zero. For
            // example, bytes 'A',0,'B',0,0,0 stop at i = 4 and give "AB". If no zero low byte
            // appears within the 64 bytes, the initial empty string is returned.
            for (int i = 0; i < rawBuf.Length; i += 2)
            {
                if (rawBuf[i] == 0)
                {
                    //This will make a string of all the characters
                    serialNumber = new string(charBuf, 0, i / 2);
                    break;
                }
                
                charBuf[i / 2] = (char)rawBuf[i];
            }

            return serialNumber;
        }

        #endregion Methods
    }
}
