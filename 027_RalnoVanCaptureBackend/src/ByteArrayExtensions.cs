/*
 * Converts a byte array into a struct by marshaling from the array's pinned address.
 */
using System;
using System.Runtime.InteropServices;

using T = System.Byte;

static class ByteArrayExtensions {
public static T0 ToStruct<T0>(this T[] bytes) where T0 : struct {
    var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
    var result = (T0)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T0));
    // Unpins the array so the garbage collector may move it again.
    handle.Free();
    return      result;
}
}
