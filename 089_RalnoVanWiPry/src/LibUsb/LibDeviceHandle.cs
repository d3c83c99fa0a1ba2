using System;
using System.Runtime.ConstrainedExecution;
using Microsoft.Win32.SafeHandles;

namespace RalnoVan.WiPry.LibUsb
{
    /// <summary>
    /// SafeHandle containing native Libusb device handle.
    /// </summary>
    public class LibDeviceHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Records the stack at construction so the place that created a handle can be found while
        /// debugging; nothing in this class reads it.
        /// </summary>
        private string _trace;

        /// <summary>
        /// Initializes a new instance of the <see cref="LibDeviceHandle"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor is needed by P/Invoke marshalling.
        /// </remarks>
        protected LibDeviceHandle()
            : base(true)
        {
            _trace = Environment.StackTrace;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LibDeviceHandle"/> class.
        /// </summary>
        /// <param name="ownsHandle">True if the class owns the handle.</param>
        protected LibDeviceHandle(bool ownsHandle)
            : base(ownsHandle)
        {
            _trace = Environment.StackTrace;
        }

        /// <summary>
        /// Gets an <see cref="LibDeviceHandle"/> with an invalid handle.
        /// </summary>
        /// <value>An <see cref="LibDeviceHandle"/> corresponding to the handle <see cref="IntPtr.Zero"/>.</value>
        public static LibDeviceHandle Zero
        {
            // Unlike LibDevice.Zero this owns the zero pointer, but SafeHandle skips ReleaseHandle
            // for an invalid handle, so Close is not called on it.
            get { return Create(IntPtr.Zero); }
        }

        /// <summary>
        /// Creates an <see cref="LibDeviceHandle"/> with the specified handle and ownsHandle settings.
        /// </summary>
        /// <param name="unsafeHandle">Unsafe value to store in <see cref="SafeHandle.handle" />.</param>
        /// <param name="ownsHandle">if set to <c>true</c> the <see cref="LibDeviceHandle"/> will own the handle.</param>
        /// <returns>An <see cref="LibDeviceHandle"/> with the given handle and ownsHandle settings.</returns>
        public static LibDeviceHandle Create(IntPtr unsafeHandle, bool ownsHandle)
        {
            // SetHandle runs after the base constructor so the marshalling constructor and this
            // factory share one setup path.
            LibDeviceHandle wrappedHandle = new LibDeviceHandle(ownsHandle);
            wrappedHandle.SetHandle(unsafeHandle);
            return wrappedHandle;
        }

        /// <summary>
        /// Creates an <see cref="LibDeviceHandle"/> with the given IntPtr and ownsHandle set to true.
        /// </summary>
        /// <param name="unsafeHandle">Unsafe value to store in <see cref="SafeHandle.handle" />.</param>
        /// <returns>An <see cref="LibDeviceHandle"/> with the given handle and ownsHandle set to true.</returns>
        public static LibDeviceHandle Create(IntPtr unsafeHandle)
        {
            // Owning the handle means disposal or finalization calls Close on the device handle,
            // so it must not be closed elsewhere as well.
            return Create(unsafeHandle, true);
        }

        /// <summary>
        /// Provide a string representation for an object.
        /// </summary>
        /// <returns>ToString override.</returns>
        public override string ToString()
        {
            // The Owns field always prints the literal text rather than the ownsHandle value given
            // at creation.
            return string.Format("Libusb DeviceHandle: {0} Owns={1}", handle, "OWNED");
        }

        /// <summary>
        /// Returns a value whether the specified object references the same memory location.
        /// </summary>
        /// <param name="obj">Object to compare.</param>
        /// <returns>Equals override.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // An exact type match is required, so subclasses never compare equal through this
            // override.
            if (obj.GetType() != typeof(LibDeviceHandle))
            {
                return false;
            }

            // Equality is by native pointer, so two wrappers of one opened handle are equal even
            // though each may try to close it.
            return ((LibDeviceHandle)obj).handle.Equals(handle);
        }

        /// <summary>
        /// Returns a hash based on the memory location of the object.
        /// </summary>
        /// <returns>GetHashCode override.</returns>
        public override int GetHashCode()
        {
            return handle.GetHashCode();
        }

        /// <summary>
        /// Release the handle.
        /// </summary>
        /// <returns>ReleaseHandle override.</returns>
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        protected override bool ReleaseHandle()
        {
            // This handles whether the app is 32-bit or 64-bit
            if (IntPtr.Size == 8)
            {
                // Both the 64-bit and 32-bit import sets must provide Close, chosen by the process
                // pointer size.
                NativeMethods64.Close(handle);
            }
            else
            {
                NativeMethods.Close(handle);
            }

            // Always reports success, so a failure inside the native close is not reported back to
            // SafeHandle.
            return true;
        }

        /// <summary>
        ///  Indicates whether two <see cref="LibDeviceHandle"/> structures are equal.
        /// </summary>
        /// <param name="value1">First value.</param>
        /// <param name="value2">Second value.</param>
        /// <returns>A value indicating whether the two <see cref="LibDeviceHandle"/> structures are equal.</returns>
        public static bool operator ==(LibDeviceHandle value1, LibDeviceHandle value2)
        {
            // object.Equals avoids re-entering this operator while checking for null.
            if (object.Equals(value1, null) && object.Equals(value2, null))
            {
                return true;
            }
            else if (object.Equals(value1, null) || object.Equals(value2, null))
            {
                return false;
            }

            return value1.handle == value2.handle;
        }

        /// <summary>
        /// Indicates whether two <see cref="LibDeviceHandle"/> structures are not equal.
        /// </summary>
        /// <param name="value1">First value.</param>
        /// <param name="value2">Second value.</param>
        /// <returns>A value indicating whether the two <see cref="LibDeviceHandle"/> structures are not equal.</returns>
        public static bool operator !=(LibDeviceHandle value1, LibDeviceHandle value2)
        {
            // Mirrors the == operator exactly so the pair stays consistent.
            if (object.Equals(value1, null) && object.Equals(value2, null))
            {
                return false;
            }
            else if (object.Equals(value1, null) || object.Equals(value2, null))
            {
                return true;
            }

            return value1.handle != value2.handle;
        }
    }
}
