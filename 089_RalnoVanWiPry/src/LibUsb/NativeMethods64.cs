using System;
using System.Runtime.InteropServices;

namespace RalnoVan.WiPry.LibUsb
{
    /// <summary>
    /// Mirrors NativeMethods against libusb64.dll with the same entry points and signatures. The
    /// one difference is the managed FreeDeviceList overload. It passes the list pointer by value
    /// through a private import instead of converting it to a typed pointer, and both forms hand
    /// libusb the same address.
    /// </summary>
    public static class NativeMethods64
    {
        internal const int SuccessCode = 0;

        public const string LibUsbNativeLibrary = "libusb64.dll";

        [DllImport(LibUsbNativeLibrary, EntryPoint = "libusb_init")]
        public static extern Error Init(ref System.IntPtr ctx);

        [DllImport(LibUsbNativeLibrary, EntryPoint = "libusb_exit")]
        public static extern void Exit(System.IntPtr ctx);

        [DllImport(LibUsbNativeLibrary, EntryPoint = "libusb_close")]
        public static extern void Close(System.IntPtr devHandle);

        [DllImport(LibUsbNativeLibrary, EntryPoint = "libusb_unref_device")]
        public static extern void UnrefDevice(System.IntPtr dev);

        /// <summary>
        /// libusb keeps ownership of the returned record, so callers only read it.
        /// </summary>
        [DllImport(LibUsbNativeLibrary, EntryPoint = "libusb_get_version")]
        public static unsafe extern Version* GetVersion();

        /// <summary>
        /// list receives the array base. The return value counts the devices, and a negative value
        /// is an error code.
        /// </summary>
        [DllImport(LibUsbNativeLibrary, EntryPoint = "libusb_get_device_list")]
        public static extern System.IntPtr GetDeviceList(System.IntPtr ctx, out System.IntPtr list);

        [DllImport(LibUsbNativeLibrary, EntryPoint = "libusb_get_device_list")]
        public static unsafe extern System.IntPtr GetDeviceList(LibContext ctx, System.IntPtr** list);

        /// <summary>
        /// A nonzero unrefDevices decrements each listed device's reference once, so devices still
        /// in use need their own reference.
        /// </summary>
        [DllImport(LibUsbNativeLibrary, EntryPoint = "libusb_free_device_list")]
        public static unsafe extern System.IntPtr FreeDeviceList(System.IntPtr* list, int unrefDevices);

        /// <summary>
        /// list is passed on unchanged, so the caller's variable still holds the address after it
        /// is freed.
        /// </summary>
        public static void FreeDeviceList(ref System.IntPtr list, int unrefDevices)
        {
            FreeDeviceListByValue(list, unrefDevices);
        }

        /// <summary>
        /// Uses the same native entry as the pointer overload, because an IntPtr passed by value
        /// marshals as the raw array address.
        /// </summary>
        [DllImport(LibUsbNativeLibrary, EntryPoint = "libusb_free_device_list")]
        private static extern void FreeDeviceListByValue(System.IntPtr list, int unrefDevices);

        [DllImport(LibUsbNativeLibrary, EntryPoint = "libusb_open")]
        public static extern Error Open(LibDevice dev, ref System.IntPtr devHandle);

        /// <summary>
        /// Yields a null handle if no device matches or opening fails.
        /// </summary>
        [DllImport(LibUsbNativeLibrary, EntryPoint = "libusb_open_device_with_vid_pid")]
        public static extern LibDeviceHandle OpenDeviceWithVidPid(LibContext ctx, ushort vendorId, ushort productId);

        [DllImport(LibUsbNativeLibrary, EntryPoint = "libusb_set_configuration")]
        public static extern Error SetConfiguration(LibDeviceHandle devHandle, int configuration);

        [DllImport(LibUsbNativeLibrary, EntryPoint = "libusb_get_device_descriptor")]
        public static unsafe extern Error GetDeviceDescriptor(LibDevice dev, LibDeviceDescriptor* desc);

        /// <summary>
        /// A non-negative result is the string's byte count, not an Error member.
        /// </summary>
        [DllImport(LibUsbNativeLibrary, EntryPoint = "libusb_get_string_descriptor_ascii")]
        public static unsafe extern Error GetStringDescriptorAscii(LibDeviceHandle devHandle, byte descIndex, byte* data, int length);

        /// <summary>
        /// Set the endpoint's top bit for reads from the device. actualLength is filled even on
        /// timeout, and timeout is in milliseconds, with zero meaning no limit.
        /// </summary>
        [DllImport(LibUsbNativeLibrary, EntryPoint = "libusb_bulk_transfer")]
        public static unsafe extern Error BulkTransfer(LibDeviceHandle devHandle, byte endpoint, byte* data,
            int length, ref int actualLength, uint timeout);

        [DllImport(LibUsbNativeLibrary, EntryPoint = "libusb_clear_halt")]
        public static extern Error ClearHalt(LibDeviceHandle devHandle, byte endpoint);

        /// <summary>
        /// Claim the interface before transferring on its endpoints, and release it before closing
        /// the handle.
        /// </summary>
        [DllImport(LibUsbNativeLibrary, EntryPoint = "libusb_claim_interface")]
        public static extern Error ClaimInterface(LibDeviceHandle devHandle, int interfaceNumber);

        [DllImport(LibUsbNativeLibrary, EntryPoint = "libusb_release_interface")]
        public static extern Error ReleaseInterface(LibDeviceHandle devHandle, int interfaceNumber);

        [DllImport(LibUsbNativeLibrary, EntryPoint = "libusb_set_interface_alt_setting")]
        public static extern Error SetInterfaceAltSetting(LibDeviceHandle devHandle, int interfaceNumber, int altSetting);
    }
}
