/*
 * Declares the same hidapi entry points as Native, bound to hidapi64.dll, and HidDevice calls
 * these whenever IntPtr.Size is 8. Keeping both classes member-for-member identical matters, since
 * each HidDevice method picks one class or the other by pointer size.
 */
using System;
using System.Runtime.InteropServices;

namespace RalnoVan.WiSpy.HidApi.Models
{
    /// <summary>
    /// Native object for calling into the library hidapi64.dll for 64-bit processes
    /// </summary>
    public class Native64
    {
        /// <summary>
        /// Frees the handle opened by hid_open_path or hid_open; CanBeOpened also uses it to close
        /// its temporary probe handle.
        /// </summary>
        [DllImport("hidapi64.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void hid_close(IntPtr device);

        /// <summary>
        /// A pointer to the first enumeration node comes back, zero if no device matched, and the
        /// whole list stays native until hid_free_enumeration receives that first pointer.
        /// </summary>
        [DllImport("hidapi64.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr hid_enumerate(ushort vendorId, ushort productId);

        /// <summary>
        /// Converts the native error pointer to a managed string for the caller.
        /// </summary>
        public static string hid_error(IntPtr device)
        {
            return Marshal.PtrToStringAuto(hid_error_ptr(device));
        }

        /// <summary>
        /// The native export is named hid_error; renaming the import lets the public hid_error
        /// above wrap it.
        /// </summary>
        [DllImport("hidapi64.dll", EntryPoint = "hid_error", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr hid_error_ptr(IntPtr device);

        [DllImport("hidapi64.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int hid_exit();

        [DllImport("hidapi64.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void hid_free_enumeration(IntPtr devs);

        /// <summary>
        /// The buffer is written by the native side; the caller sets its first byte to the wanted
        /// report ID.
        /// </summary>
        [DllImport("hidapi64.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int hid_get_feature_report(IntPtr device, [Out, MarshalAs(UnmanagedType.LPArray)] byte[] data, uint length);

        [DllImport("hidapi64.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int hid_init();

        /// <summary>
        /// Opens a device by vendor and product ID, with the serial marshalled as a wide string.
        /// </summary>
        [DllImport("hidapi64.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr hid_open(UInt16 vid, UInt16 pid, [MarshalAs(UnmanagedType.LPWStr)] string serial);

        /// <summary>
        /// A zero result signals failure; HidDevice stores the returned handle as its open state.
        /// </summary>
        [DllImport("hidapi64.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr hid_open_path([In, MarshalAs(UnmanagedType.LPStr)] String path);

        [DllImport("hidapi64.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int hid_read(IntPtr device, [Out, MarshalAs(UnmanagedType.LPArray)] byte[] data, uint length);

        /// <summary>
        /// Blocks up to the given milliseconds and returns the number of bytes read, or a negative
        /// value on error.
        /// </summary>
        [DllImport("hidapi64.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int hid_read_timeout(IntPtr device, [Out, MarshalAs(UnmanagedType.LPArray)] byte[] data, uint length, Int32 milliseconds);

        /// <summary>
        /// Takes a signed Int32 length, unlike the uint lengths of the other transfer calls.
        /// </summary>
        [DllImport("hidapi64.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int hid_send_feature_report(IntPtr device, [In] byte[] data, Int32 length);

        /// <summary>
        /// Marshalled as the library's 4-byte int, 1 for true and 0 for false.
        /// </summary>
        [DllImport("hidapi64.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int hid_set_nonblocking(IntPtr device, [In, MarshalAs(UnmanagedType.Bool)] bool nonblock);

        /// <summary>
        /// Sends the array to the device, in-only; the return value is passed straight back.
        /// </summary>
        [DllImport("hidapi64.dll", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int hid_write(IntPtr device, [In, MarshalAs(UnmanagedType.LPArray)] byte[] data, uint length);
    }
}
