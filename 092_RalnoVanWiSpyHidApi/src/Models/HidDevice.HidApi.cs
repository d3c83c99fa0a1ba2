using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using RalnoVan.WiSpy.Configs;

namespace RalnoVan.WiSpy.HidApi.Models
{
    /// <summary>
    /// The hidapi calls a HidDevice makes. The default goes to the native library through the
    /// Native / Native64 P/Invoke classes; a stand-in can take its place (ItsHidApi).
    /// </summary>
    public interface IHidApi
    {
        void hid_close(IntPtr device);
        IntPtr hid_enumerate(ushort vendorId, ushort productId);
        string hid_error(IntPtr device);
        int hid_exit();
        void hid_free_enumeration(IntPtr devs);
        int hid_get_feature_report(IntPtr device, byte[] data, uint length);
        IntPtr hid_open_path(string path);
        int hid_read_timeout(IntPtr device, byte[] data, uint length, int milliseconds);
        int hid_send_feature_report(IntPtr device, byte[] data, int length);
    }

    public partial class HidDevice
    {
        /// <summary>The hidapi library every HidDevice calls; the native one unless replaced.</summary>
        public static IHidApi ItsHidApi { get; set; } = new NativeHidApi();

        // An open device's calls go to the library that opened it, whatever ItsHidApi is by then.
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, IHidApi> s_openedOn = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, IHidApi>();

        private static IHidApi On(IntPtr device) => s_openedOn.TryGetValue(device, out var hidApi) ? hidApi : ItsHidApi;

        private static IntPtr OpenDevice(string path)
        {
            var hidApi = ItsHidApi;
            var device = hidApi.hid_open_path(path);
            if (device != IntPtr.Zero) s_openedOn[device] = hidApi;
            return device;
        }

        private static void CloseDevice(IntPtr device)
        {
            On(device).hid_close(device);
            s_openedOn.TryRemove(device, out _);
        }

        /// <summary>
        /// Lists the attached HID devices that present the given usage (and usage page, 0 for any).
        /// </summary>
        public static List<DeviceIdentifier> GetHidDevices(ushort usage, ushort usagePage)
        {
            var devices = new List<DeviceIdentifier>();
            IntPtr rootPointer = ItsHidApi.hid_enumerate(0, 0);

            for (var nextPointer = rootPointer; nextPointer != IntPtr.Zero; )
            {
                var info = (HidDeviceInfo)Marshal.PtrToStructure(nextPointer, typeof(HidDeviceInfo));
                nextPointer = info.Next;

                if (info.Usage != usage || (usagePage != 0 && info.UsagePage != usagePage))
                {
                    continue;
                }

                var device = new DeviceIdentifier(info.Vid, info.Pid, info.ReleaseNumber, Marshal.PtrToStringAnsi(info.Path))
                {
                    ItsProductString = (Marshal.PtrToStringUni(info.ProductWChar) ?? string.Empty).Trim(),
                    ItsManufacturerString = Marshal.PtrToStringUni(info.ManufacturerWChar),
                    ItsSerialNumber = Marshal.PtrToStringUni(info.SerialNumberWChar)
                };
                if (string.IsNullOrEmpty(device.ItsSerialNumber))
                    device.ItsSerialNumber = "unknown";

                devices.Add(device);
            }

            ItsHidApi.hid_free_enumeration(rootPointer);
            return devices;
        }

        // Inside HidDevice these two names stand before the P/Invoke classes of the same name, so
        // each native call of this class goes to ItsHidApi.
        private static class Native
        {
            public static void hid_close(IntPtr device) => CloseDevice(device);
            public static IntPtr hid_enumerate(ushort vendorId, ushort productId) => ItsHidApi.hid_enumerate(vendorId, productId);
            public static string hid_error(IntPtr device) => On(device).hid_error(device);
            public static int hid_exit() => ItsHidApi.hid_exit();
            public static void hid_free_enumeration(IntPtr devs) => ItsHidApi.hid_free_enumeration(devs);
            public static int hid_get_feature_report(IntPtr device, byte[] data, uint length) => On(device).hid_get_feature_report(device, data, length);
            public static IntPtr hid_open_path(string path) => OpenDevice(path);
            public static int hid_read_timeout(IntPtr device, byte[] data, uint length, int milliseconds) => On(device).hid_read_timeout(device, data, length, milliseconds);
            public static int hid_send_feature_report(IntPtr device, byte[] data, int length) => On(device).hid_send_feature_report(device, data, length);
        }

        private static class Native64
        {
            public static void hid_close(IntPtr device) => Native.hid_close(device);
            public static IntPtr hid_enumerate(ushort vendorId, ushort productId) => Native.hid_enumerate(vendorId, productId);
            public static string hid_error(IntPtr device) => Native.hid_error(device);
            public static int hid_exit() => Native.hid_exit();
            public static void hid_free_enumeration(IntPtr devs) => Native.hid_free_enumeration(devs);
            public static int hid_get_feature_report(IntPtr device, byte[] data, uint length) => Native.hid_get_feature_report(device, data, length);
            public static IntPtr hid_open_path(string path) => Native.hid_open_path(path);
            public static int hid_read_timeout(IntPtr device, byte[] data, uint length, int milliseconds) => Native.hid_read_timeout(device, data, length, milliseconds);
            public static int hid_send_feature_report(IntPtr device, byte[] data, int length) => Native.hid_send_feature_report(device, data, length);
        }

        /// <summary>The native hidapi library: hidapi64.dll in a 64-bit process, hidapi.dll otherwise.</summary>
        private sealed class NativeHidApi : IHidApi
        {
            private static bool Is64 => IntPtr.Size == 8;

            public void hid_close(IntPtr device) { if (Is64) global::RalnoVan.WiSpy.HidApi.Models.Native64.hid_close(device); else global::RalnoVan.WiSpy.HidApi.Models.Native.hid_close(device); }
            public IntPtr hid_enumerate(ushort vendorId, ushort productId) => Is64 ? global::RalnoVan.WiSpy.HidApi.Models.Native64.hid_enumerate(vendorId, productId) : global::RalnoVan.WiSpy.HidApi.Models.Native.hid_enumerate(vendorId, productId);
            public string hid_error(IntPtr device) => Is64 ? global::RalnoVan.WiSpy.HidApi.Models.Native64.hid_error(device) : global::RalnoVan.WiSpy.HidApi.Models.Native.hid_error(device);
            public int hid_exit() => Is64 ? global::RalnoVan.WiSpy.HidApi.Models.Native64.hid_exit() : global::RalnoVan.WiSpy.HidApi.Models.Native.hid_exit();
            public void hid_free_enumeration(IntPtr devs) { if (Is64) global::RalnoVan.WiSpy.HidApi.Models.Native64.hid_free_enumeration(devs); else global::RalnoVan.WiSpy.HidApi.Models.Native.hid_free_enumeration(devs); }
            public int hid_get_feature_report(IntPtr device, byte[] data, uint length) => Is64 ? global::RalnoVan.WiSpy.HidApi.Models.Native64.hid_get_feature_report(device, data, length) : global::RalnoVan.WiSpy.HidApi.Models.Native.hid_get_feature_report(device, data, length);
            public IntPtr hid_open_path(string path) => Is64 ? global::RalnoVan.WiSpy.HidApi.Models.Native64.hid_open_path(path) : global::RalnoVan.WiSpy.HidApi.Models.Native.hid_open_path(path);
            public int hid_read_timeout(IntPtr device, byte[] data, uint length, int milliseconds) => Is64 ? global::RalnoVan.WiSpy.HidApi.Models.Native64.hid_read_timeout(device, data, length, milliseconds) : global::RalnoVan.WiSpy.HidApi.Models.Native.hid_read_timeout(device, data, length, milliseconds);
            public int hid_send_feature_report(IntPtr device, byte[] data, int length) => Is64 ? global::RalnoVan.WiSpy.HidApi.Models.Native64.hid_send_feature_report(device, data, length) : global::RalnoVan.WiSpy.HidApi.Models.Native.hid_send_feature_report(device, data, length);
        }
    }
}
