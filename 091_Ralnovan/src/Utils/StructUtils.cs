using System.Runtime.InteropServices;

namespace RalnoVan.Utils
{
    /// <summary>
    /// Struct helpers the sweep settings use to send their fixed-layout blocks to a device.
    /// </summary>
    public static class StructUtils
    {
        /// <summary>
        /// Copies a struct into a byte array in its native layout.
        /// </summary>
        public static byte[] StructToBytes(object structRef)
        {
            var size = Marshal.SizeOf(structRef);
            var rawData = new byte[size];
            var buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(structRef, buffer, false);
                Marshal.Copy(buffer, rawData, 0, size);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return rawData;
        }
    }
}
