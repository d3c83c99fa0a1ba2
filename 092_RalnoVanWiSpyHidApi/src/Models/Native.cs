/*
 * Declares the hidapi.dll exports that HidDevice calls when IntPtr.Size is 4; Native64 mirrors
 * them against hidapi64.dll for 64-bit processes. Every call passes the opaque device handle
 * returned by hid_open_path or hid_open, and that handle stays valid until hid_close.
 */
using System;
using System.Runtime.InteropServices;

namespace RalnoVan.WiSpy.HidApi.Models
{
    /// <summary>
    /// Native object for calling into the library hidapi.dll for 32-bit processes
    /// </summary>
    public class Native
    {
        /// <summary>
        /// Releases the native handle; HidDevice clears its stored pointer right afterwards so the
        /// freed handle is not used again.
        /// </summary>
        [DllImport("hidapi.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void hid_close(IntPtr device);

        /// <summary>
        /// Returns the head of a native linked list of device-info nodes, or zero when nothing
        /// matches; HidDevice follows each node's Next pointer and must pass this same head to
        /// hid_free_enumeration.
        /// </summary>
        [DllImport("hidapi.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr hid_enumerate(ushort vendorId, ushort productId);

        /// <summary>
        /// Copies the native error text into a managed string so callers never handle the raw
        /// pointer; the native buffer is not freed here.
        /// </summary>
        public static string hid_error(IntPtr device)
        {
            return Marshal.PtrToStringAuto(hid_error_ptr(device));
        }

        /// <summary>
        /// EntryPoint binds this private import to the native hid_error export, leaving the public
        /// name free for the string-returning wrapper above.
        /// </summary>
        [DllImport("hidapi.dll", EntryPoint = "hid_error", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr hid_error_ptr(IntPtr device);

        [DllImport("hidapi.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int hid_exit();

        [DllImport("hidapi.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void hid_free_enumeration(IntPtr devs);

        /// <summary>
        /// The [Out] array is filled in place; its first byte must already hold the report ID,
        /// which is why HidDevice copies the caller's buffer in before calling.
        /// </summary>
        [DllImport("hidapi.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int hid_get_feature_report(IntPtr device, [Out, MarshalAs(UnmanagedType.LPArray)] byte[] data, uint length);

        [DllImport("hidapi.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int hid_init();

        /// <summary>
        /// The serial is passed as a wide string, unlike the narrow path in hid_open_path.
        /// </summary>
        [DllImport("hidapi.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr hid_open(ushort vid, ushort pid, [MarshalAs(UnmanagedType.LPWStr)] string serial);

        /// <summary>
        /// The path is marshalled as a narrow string, matching the PtrToStringAnsi read of the
        /// enumerated path; a zero return means the open failed, which CanBeOpened relies on.
        /// </summary>
        [DllImport("hidapi.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr hid_open_path([In, MarshalAs(UnmanagedType.LPStr)] String path);

        [DllImport("hidapi.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int hid_read(IntPtr device, [Out, MarshalAs(UnmanagedType.LPArray)] byte[] data, uint length);

        /// <summary>
        /// The milliseconds argument bounds how long the call waits; the return is the byte count
        /// read or a negative value on error.
        /// </summary>
        [DllImport("hidapi.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int hid_read_timeout(IntPtr device, [Out, MarshalAs(UnmanagedType.LPArray)] byte[] data, uint length, Int32 milliseconds);

        /// <summary>
        /// The length here is a signed Int32, so HidDevice can pass buffer.Length without a cast.
        /// </summary>
        [DllImport("hidapi.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int hid_send_feature_report(IntPtr device, [In] byte[] data, Int32 length);

        /// <summary>
        /// The bool is marshalled as a 4-byte Win32 BOOL, the library's int nonblock.
        /// </summary>
        [DllImport("hidapi.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int hid_set_nonblocking(IntPtr device, [In, MarshalAs(UnmanagedType.Bool)] bool nonblock);

        /// <summary>
        /// The data array is passed in only, so nothing written by the native side comes back.
        /// </summary>
        [DllImport("hidapi.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int hid_write(IntPtr device, [In, MarshalAs(UnmanagedType.LPArray)] byte[] data, uint length);
    }
}
