using System;
using System.Runtime.InteropServices;

namespace RalnoVan.WiSpy.Windows
{
    /// <summary>
    /// The SetupAPI calls as the older HID monitor makes them: the device information set as a plain
    /// handle, the enumeration's result as an int; and the older name of the interface-device flag.
    /// </summary>
    internal sealed partial class SetupDi
    {
        internal const int DIGCF_INTERFACEDEVICE = DIGCF_DEVICEINTERFACE;

        [DllImport("setupapi.dll", EntryPoint = "SetupDiGetClassDevs", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid, string Enumerator, int hwndParent, int Flags);

        [DllImport("setupapi.dll", EntryPoint = "SetupDiEnumDeviceInterfaces", SetLastError = true)]
        internal static extern int SetupDiEnumDeviceInterfaces(IntPtr DeviceInfoSet, int DeviceInfoData, ref Guid InterfaceClassGuid,
            int MemberIndex, ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData);

        [DllImport("setupapi.dll", EntryPoint = "SetupDiGetDeviceInterfaceDetail", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr DeviceInfoSet, ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData,
            IntPtr DeviceInterfaceDetailData, int DeviceInterfaceDetailDataSize, ref int RequiredSize, IntPtr DeviceInfoData);

        [DllImport("setupapi.dll", EntryPoint = "SetupDiDestroyDeviceInfoList", SetLastError = true)]
        internal static extern int SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);
    }

    /// <summary>
    /// The device-change message and its notification codes under the older monitor's name for them.
    /// </summary>
    internal static class WMI
    {
        internal const int WM_DEVICECHANGE = SetupDi.WM_DEVICECHANGE;
        internal const int DBT_DEVICEARRIVAL = SetupDi.DBT_DEVICEARRIVAL;
        internal const int DBT_DEVICEREMOVECOMPLETE = SetupDi.DBT_DEVICEREMOVECOMPLETE;
        internal const int DBT_DEVTYP_DEVICEINTERFACE = SetupDi.DBT_DEVTYP_DEVICEINTERFACE;
    }

    /// <summary>
    /// The value the older monitor compares a failed device information set with.
    /// </summary>
    internal sealed partial class Hid
    {
        internal const int INVALID_HANDLE_VALUE = -1;
    }
}
