/*
 * Holds the Win32 constants, structure layouts and P/Invoke signatures for two jobs: hearing about
 * device arrival and removal through WM_DEVICECHANGE, and listing present device interfaces
 * through SetupAPI. SetupAPI calls follow a fixed order. SetupDiGetClassDevs builds a set,
 * SetupDiEnumDeviceInterfaces walks it by index, SetupDiGetDeviceInterfaceDetail yields each path,
 * and SetupDiDestroyDeviceInfoList frees the set.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace RalnoVan.WiSpy.Windows
{
    internal sealed partial class SetupDi
    {
        #region 'Constants' ...

        /// <summary>
        /// DBT_ values are compared with the wParam of WM_DEVICECHANGE. DIGCF flags are OR-ed, so
        /// present interfaces give 0x12.
        /// </summary>
        internal const int
        DBT_DEVICEARRIVAL = 0x8000,					// System detected a new device
            DBT_DEVICEREMOVECOMPLETE = 0x8004,			// Device is gone
            DBT_DEVTYP_DEVICEINTERFACE = 5,				// Class GUID
            DBT_DEVTYP_HANDLE = 6,						// File handle
            DEVICE_NOTIFY_ALL_INTERFACE_CLASSES = 0x00000004,
            DEVICE_NOTIFY_SERVICE_HANDLE = 0x00000001,
            DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000,
            WM_DEVICECHANGE = 0x0219,					// Device change event

            // Constants from SetDupi.h
            //  Flags controlling what is included in the device information set built
            // by SetupDiGetClassDevs
            DIGCF_PRESENT = 0x00000002,
            DIGCF_DEVICEINTERFACE = 0x00000010;

        #endregion

        #region 'Structures' ...

        /// <summary>
        /// The single short dbcc_name stands only for the first character of the name, which is
        /// variable-length. dbcc_size must be set before RegisterDeviceNotification receives this
        /// structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal class DEV_BROADCAST_DEVICEINTERFACE
        {
            internal int dbcc_size,
                dbcc_devicetype,
                dbcc_reserved;

            internal Guid dbcc_classguid;

            internal short dbcc_name;
        }

        /// <summary>
        /// The fixed 255-character buffer lets the whole name be marshalled out of a received
        /// message. The class GUID is kept as 16 raw bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal class DEV_BROADCAST_DEVICEINTERFACE_1
        {
            internal int dbcc_size,
                dbcc_devicetype,
                dbcc_reserved;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
            internal byte[] dbcc_classguid;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
            internal char[] dbcc_name;
        }

        /// <summary>
        /// This header is read first from a notification so that dbch_devicetype can be checked
        /// before the fuller structure is read.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal class DEV_BROADCAST_HDR
        {
            internal int dbch_size,
                dbch_devicetype,
                dbch_reserved;
        }

        /// <summary>
        /// SetupAPI fails the call unless cbSize equals the marshalled size of this structure.
        /// </summary>
        internal struct SP_DEVICE_INTERFACE_DATA
        {
            internal int cbSize;
            internal Guid InterfaceClassGuid;
            internal int Flags;
            internal IntPtr Reserved;
        }

        internal struct SP_DEVICE_INTERFACE_DETAIL_DATA
        {
            internal int cbSize;
            internal string DevicePath;
        }

        /// <summary>
        /// The offsets give 28 bytes in all, so cbSize would be 28.
        /// </summary>
        internal struct SP_DEVINFO_DATA
        {
            internal int cbSize;				// [0..3]
            internal Guid ClassGuid;			// [4..19]
            internal int DevInst;				// [20..23]
            internal int Reserved;				// [24..27]
        }
        #endregion 'Structures'...

        #region 'Methods' ...
        /// <summary>
        /// The returned handle is IntPtr.Zero on failure. Otherwise it must later be passed to
        /// UnregisterDeviceNotification.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, IntPtr NotificationFilter, int Flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        internal static extern Int32 SetupDiCreateDeviceInfoList(
           ref Guid ClassGuid,
           Int32 hwndParent);

        [DllImport("setupapi.dll", SetLastError = true)]
        internal static extern Int32 SetupDiDestroyDeviceInfoList(SafeFileHandle DeviceInfoSet);

        /// <summary>
        /// MemberIndex counts up from 0. The call returns false once the index passes the last
        /// interface.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true)]
        internal static extern bool SetupDiEnumDeviceInterfaces(
           SafeFileHandle DeviceInfoSet,
           IntPtr DeviceInfoData,
           ref Guid InterfaceClassGuid,
           Int32 MemberIndex,
           ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData);

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern SafeFileHandle SetupDiGetClassDevs(
           ref Guid ClassGuid,
           IntPtr Enumerator,
           IntPtr hwndParent,
           int Flags);

        /// <summary>
        /// The first call passes IntPtr.Zero and size 0 so that RequiredSize is filled in. A second
        /// call then fills a buffer of that size.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern Boolean SetupDiGetDeviceInterfaceDetail(
           SafeFileHandle DeviceInfoSet,
           ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData,
           IntPtr DeviceInterfaceDetailData,
           int DeviceInterfaceDetailDataSize,
           ref int RequiredSize,
           IntPtr DeviceInfoData);

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern bool UnregisterDeviceNotification(IntPtr Handle);

        [DllImport("kernel32.dll")]
        public static extern int GetLastError();

        #endregion 'Methods' ...
    }
}
