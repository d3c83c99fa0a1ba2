/*
 * Copies a struct's fields out of a byte array by pinning the array and marshaling from its
 * address.
 */
using System.Runtime.InteropServices;

internal static class ByteArrayExtensions
{
    public static T0 ReadStruct<T0>(this byte[] bytes) where T0 : struct
    {
        GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
        // The array must hold at least the marshaled size of T0 bytes.
        T0 result = (T0)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T0));
        handle.Free();
        return result;
    }
}
