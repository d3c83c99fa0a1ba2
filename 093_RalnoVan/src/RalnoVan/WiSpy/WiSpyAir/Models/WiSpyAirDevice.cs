/*
 * Declares static bindings to entry points in a native library that the runtime loads at the first
 * call, plus a sequential-layout class of six floats. Each binding except open takes a
 * pointer-sized device value of the same nint type that open returns, so callers pass that value
 * on to later calls. The methods keep no state of their own, and the class enforces no order of
 * calls.
 */
namespace RalnoVan.WiSpy.WiSpyAir.Models
{
    public class WiSpyAirDevice
    {
        private nint handle;

        /// <summary>
        /// Cdecl makes the caller pop the arguments. SetLastError=true makes the runtime save the
        /// native error code right after the call, so Marshal.GetLastWin32Error can read it. With
        /// CharSet.Auto and ExactSpelling=false, the runtime may also probe for A- or W-suffixed
        /// entry-point names.
        /// </summary>
        [global::System.Runtime.InteropServices.DllImport("RalnovanSPxApi.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = global::System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = false, SetLastError = true)]
        public static extern nint open();

        /// <summary>
        /// MarshalAs I1 reads the result as a one-byte boolean. Without it, bool defaults to a
        /// four-byte Win32 BOOL, and stray upper bytes could turn a false result into true.
        /// </summary>
        [global::System.Runtime.InteropServices.DllImport("RalnovanSPxApi.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = global::System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = false, SetLastError = true)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
        public static extern bool isDeviceAccessible(nint device);

        [global::System.Runtime.InteropServices.DllImport("RalnovanSPxApi.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = global::System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = false, SetLastError = true)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
        public static extern bool releaseDevice(nint device);

        [global::System.Runtime.InteropServices.DllImport("RalnovanSPxApi.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = global::System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = false, SetLastError = true)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
        public static extern bool isDeviceConnecting(nint device);

        [global::System.Runtime.InteropServices.DllImport("RalnovanSPxApi.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = global::System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = false, SetLastError = true)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
        public static extern bool isDeviceConnected(nint device);

        /// <summary>
        /// The byte array is blittable, so it is pinned and passed as a pointer to its first
        /// element, and native writes land in it directly. No length goes with it, so the caller
        /// sizes the array. getDeviceName works the same way.
        /// </summary>
        [global::System.Runtime.InteropServices.DllImport("RalnovanSPxApi.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = global::System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = false, SetLastError = true)]
        public static extern int getDeviceSerialNumber(nint device, byte[] buf);

        [global::System.Runtime.InteropServices.DllImport("RalnovanSPxApi.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = global::System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = false, SetLastError = true)]
        public static extern int getDeviceName(nint device, byte[] buf);

        /// <summary>
        /// Unlike the other bindings, this one omits SetLastError, so Marshal.GetLastWin32Error
        /// afterwards holds no code saved by this call. The nint comes back raw, with no
        /// marshaling.
        /// </summary>
        [global::System.Runtime.InteropServices.DllImport("RalnovanSPxApi.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern nint getDeviceParameters(nint device);

        [global::System.Runtime.InteropServices.DllImport("RalnovanSPxApi.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = global::System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = false, SetLastError = true)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
        public static extern bool startRSSIData(nint device, byte dataType, byte shouldZoom, ushort startIndex, ushort width);

        [global::System.Runtime.InteropServices.DllImport("RalnovanSPxApi.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = global::System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = false, SetLastError = true)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
        public static extern bool stopRSSIData(nint device);

        /// <summary>
        /// float[] is blittable, so it is pinned rather than copied, and Out skips copying its
        /// contents in. The ushort arguments and result are limited to 0..65535.
        /// </summary>
        [global::System.Runtime.InteropServices.DllImport("RalnovanSPxApi.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = global::System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = false, SetLastError = true)]
        public static extern ushort readRSSIData(nint device, byte dataType, [global::System.Runtime.InteropServices.Out, global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPArray)] float[] data, ushort startIndex, ushort length);

        [global::System.Runtime.InteropServices.DllImport("RalnovanSPxApi.dll", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, CharSet = global::System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = false, SetLastError = true)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.I1)]
        public static extern bool isReadyToStartRssiData(nint device);

        /// <summary>
        /// Sequential layout keeps the six 4-byte floats in declaration order with no padding, 24
        /// bytes in all, so a field's offset is its position times four; for example,
        /// fiveGHZNoiseFloorinDBm is at 20. Reordering or retyping the fields shifts these offsets.
        /// </summary>
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
        public class AirDeviceParamaters
        {
            public float twoGHZMinFrequencyinHz;
            public float twoGHZMaxFrequencyinHz;
            public float fiveGHZMinFrequencyinHz;
            public float fiveGHZMaxFrequencyinHz;
            public float twoGHZNoiseFloorinDBm;
            public float fiveGHZNoiseFloorinDBm;
        }
    }
}
