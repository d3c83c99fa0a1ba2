using System;
using System.Runtime.InteropServices;

namespace RalnoVan.WiSpy.Extensions
{
    /// <summary>General helper methods for objects</summary>
    public static class ObjectExtensions
    {
        /// <summary>Converts a passed in object to byte array. Needed for driver</summary>
        /// <param name="input">object to convert</param>
        /// <returns>byte array of the object</returns>
        public static byte[] ToByteArray(this object input)
        {
            // Marshal.SizeOf throws for null and for types with no marshalable layout.
            var size = Marshal.SizeOf(input);
            var buffer = new byte[size];
            var ptr = Marshal.AllocHGlobal(size);

            // The byte layout follows the type's StructLayout and marshaling attributes, not its
            // managed field order.
            Marshal.StructureToPtr(input, ptr, false);
            Marshal.Copy(ptr, buffer, 0, size);
            Marshal.FreeHGlobal(ptr);

            return buffer;
        }
        /// <summary>Converts a byte array to an object. Needed for driver</summary>
        /// <typeparam name="T">The type of object to convert to</typeparam>
        /// <param name="bytes">input byte array</param>
        /// <returns>converted object</returns>
        public static T ToStruct<T>(this byte[] bytes) where T : struct
        {
            // Pinning keeps the GC from moving the array while it is read; the array should hold
            // at least Marshal.SizeOf of T bytes.
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            T stuff = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            handle.Free();

            return stuff;
        }

        /// <summary>Determines if the given object is null and throws an error if it is</summary>
        /// <param name="obj">object to check if it is null</param>
        /// <param name="arg">what to log if there is an error</param>
        public static void ThrowIfNull(this object obj, string arg)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(arg);
            }
        }

        /// <summary>Determines if the given object is uninitialized and throws an error if it is</summary>
        /// <param name="obj">object to check if it is null</param>
        /// <param name="arg">what to log if it is uninitialized</param>
        public static void ThrowIfUninitialized<T>(this T obj, string arg)
        {
            // For a struct, a value equal to default(T) counts as uninitialized, e.g. 0 for an
            // int.
            if (obj.Equals(default(T)))
            {
                throw new ArgumentNullException(arg);
            }
        }
    }
}
