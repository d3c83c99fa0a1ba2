using System;
using System.Runtime.ConstrainedExecution;
using Microsoft.Win32.SafeHandles;

namespace RalnoVan.WiPry.LibUsb
{
    /// <summary>
    /// SafeHandle containing native Libusb context.
    /// </summary>
    public class LibContext : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Holds the creation stack for debugging where a context came from; nothing in this class
        /// reads it.
        /// </summary>
        private string _trace;

        /// <summary>
        /// Initializes a new instance of the <see cref="LibContext"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor is needed by P/Invoke marshalling.
        /// </remarks>
        protected LibContext()
            : base(true)
        {
            _trace = Environment.StackTrace;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LibContext"/> class.
        /// </summary>
        /// <param name="ownsHandle">True if the class owns the handle.</param>
        protected LibContext(bool ownsHandle)
            : base(ownsHandle)
        {
            _trace = Environment.StackTrace;
        }

        /// <summary>
        /// Gets an <see cref="LibContext"/> with an invalid handle.
        /// </summary>
        /// <value>An <see cref="LibContext"/> corresponding to the handle <see cref="IntPtr.Zero"/>.</value>
        public static LibContext Zero
        {
            // The zero pointer is invalid for this base class, so ReleaseHandle is not run and
            // Exit is never called on it.
            get { return Create(IntPtr.Zero); }
        }

        /// <summary>
        /// Creates an <see cref="LibContext"/> with the specified handle and ownsHandle settings.
        /// </summary>
        /// <param name="unsafeHandle">Unsafe value to store in <see cref="SafeHandle.handle" />.</param>
        /// <param name="ownsHandle">if set to <c>true</c> the <see cref="LibContext"/> will own the handle.</param>
        /// <returns>An <see cref="LibContext"/> with the given handle and ownsHandle settings.</returns>
        public static LibContext Create(IntPtr unsafeHandle, bool ownsHandle)
        {
            // Handle is assigned after construction because the constructors are protected and do
            // not accept a pointer.
            LibContext wrappedHandle = new LibContext(ownsHandle);
            wrappedHandle.SetHandle(unsafeHandle);
            return wrappedHandle;
        }

        /// <summary>
        /// Creates an <see cref="LibContext"/> with the given IntPtr and ownsHandle set to true.
        /// </summary>
        /// <param name="unsafeHandle">Unsafe value to store in <see cref="SafeHandle.handle" />.</param>
        /// <returns>An <see cref="LibContext"/> with the given handle and ownsHandle set to true.</returns>
        public static LibContext Create(IntPtr unsafeHandle)
        {
            // An owned context has Exit called when it is disposed or finalized, so handles opened
            // under it should be released first.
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
            return string.Format("Libusb Context: {0} Owns={1}", handle, "OWNED");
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

            // Exact type match means subclasses are never equal to a LibContext.
            if (obj.GetType() != typeof(LibContext))
            {
                return false;
            }

            // Equality and hashing both follow the native pointer value.
            return ((LibContext)obj).handle.Equals(handle);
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
                // Both import sets must expose Exit, picked by the process pointer size.
                NativeMethods64.Exit(handle);
            }
            else
            {
                NativeMethods.Exit(handle);
            }

            // Always reports success even if the native exit fails.
            return true;
        }

        /// <summary>
        ///  Indicates whether two <see cref="LibContext"/> structures are equal.
        /// </summary>
        /// <param name="value1">First value.</param>
        /// <param name="value2">Second value.</param>
        /// <returns>A value indicating whether the two <see cref="LibContext"/> structures are equal.</returns>
        public static bool operator ==(LibContext value1, LibContext value2)
        {
            // object.Equals avoids recursion into this operator during null checks.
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
        /// Indicates whether two <see cref="LibContext"/> structures are not equal.
        /// </summary>
        /// <param name="value1">First value.</param>
        /// <param name="value2">Second value.</param>
        /// <returns>A value indicating whether the two <see cref="LibContext"/> structures are not equal.</returns>
        public static bool operator !=(LibContext value1, LibContext value2)
        {
            // Kept as the exact inverse of the == operator.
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
