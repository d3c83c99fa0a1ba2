using System;
using System.Runtime.ConstrainedExecution;
using Microsoft.Win32.SafeHandles;

namespace RalnoVan.WiPry.LibUsb
{
    /// <summary>
    /// SafeHandle containing native Libusb device handle.
    /// </summary>
    public class LibDevice : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Not read or written by anything else in this class; the native handle is the only state
        /// used for equality and release.
        /// </summary>
        private string _serialNumber;

        /// <summary>
        /// Gets or sets the Serial Number.
        /// </summary>
        /// <value>The Serial number of the device.</value>
        public string ItsSerialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LibDevice"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor is needed by P/Invoke marshalling.
        /// </remarks>
        protected LibDevice()
            : base(true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LibDevice"/> class.
        /// </summary>
        /// <param name="ownsHandle">True if the class owns the handle.</param>
        protected LibDevice(bool ownsHandle)
            : base(ownsHandle)
        {
        }

        /// <summary>
        /// Gets an <see cref="LibDevice"/> with an invalid handle.
        /// </summary>
        /// <value>An <see cref="LibDevice"/> corresponding to the handle <see cref="IntPtr.Zero"/>.</value>
        public static LibDevice Zero
        {
            // Passing false for ownsHandle means disposing this wrapper never calls UnrefDevice on
            // the zero pointer; SafeHandleZeroOrMinusOneIsInvalid also reports it as invalid.
            get { return Create(IntPtr.Zero, false); }
        }

        /// <summary>
        /// Creates an <see cref="LibDevice"/> with the specified handle and ownsHandle settings.
        /// </summary>
        /// <param name="unsafeHandle">Unsafe value to store in <see cref="SafeHandle.handle"/>.</param>
        /// <param name="ownsHandle">if set to <c>true</c> the <see cref="LibDevice"/> will own the handle.</param>
        /// <returns>An <see cref="LibDevice"/> with the given handle and ownsHandle settings.</returns>
        public static LibDevice Create(IntPtr unsafeHandle, bool ownsHandle)
        {
            // The handle is attached after construction through SetHandle because the constructors
            // are protected and take no pointer.
            LibDevice wrappedHandle = new LibDevice(ownsHandle);
            wrappedHandle.SetHandle(unsafeHandle);
            return wrappedHandle;
        }

        /// <summary>
        /// Creates an <see cref="LibDevice"/> with the given IntPtr and ownsHandle set to true.
        /// </summary>
        /// <param name="unsafeHandle">Unsafe value to store in <see cref="SafeHandle.handle"/>.</param>
        /// <returns>An <see cref="LibDevice"/> with the given handle and ownsHandle set to true.</returns>
        public static LibDevice Create(IntPtr unsafeHandle)
        {
            // Owning the handle means disposal or finalization will unref the device, so callers
            // must not unref the same pointer themselves.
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
            return string.Format("Libusb Device: {0} Owns={1}", handle, "OWNED");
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

            // An exact type match is required, so a subclass instance never equals a LibDevice
            // even when both wrap the same pointer.
            if (obj.GetType() != typeof(LibDevice))
            {
                return false;
            }

            // Two distinct wrappers around one pointer compare equal, which matters if both own
            // it, since each would release it.
            return ((LibDevice)obj).handle.Equals(handle);
        }

        /// <summary>
        /// Returns a hash based on the memory location of the object.
        /// </summary>
        /// <returns>GetHashCode override.</returns>
        public override int GetHashCode()
        {
            // Hashes on the pointer so the hash agrees with Equals; it changes if the handle is
            // later set to another value.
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
                // The 64-bit or 32-bit import set is chosen by pointer size at run time, so both
                // native builds must expose UnrefDevice.
                NativeMethods64.UnrefDevice(handle);
            }
            else
            {
                NativeMethods.UnrefDevice(handle);
            }

            // Release always reports success, so a failed native unref is never surfaced through
            // the SafeHandle release path.
            return true;
        }

        /// <summary>
        ///  Indicates whether two <see cref="LibDevice"/> structures are equal.
        /// </summary>
        /// <param name="value1">First value.</param>
        /// <param name="value2">Second value.</param>
        /// <returns>A value indicating whether the two <see cref="LibDevice"/> structures are equal.</returns>
        public static bool operator ==(LibDevice value1, LibDevice value2)
        {
            // object.Equals is used instead of == to avoid calling this operator recursively while
            // null-checking.
            if (object.Equals(value1, null) && object.Equals(value2, null))
            {
                return true;
            }
            else if (object.Equals(value1, null) || object.Equals(value2, null))
            {
                return false;
            }

            // Compares the raw pointers only, matching Equals but without its exact-type check.
            return value1.handle == value2.handle;
        }

        /// <summary>
        /// Indicates whether two <see cref="LibDevice"/> structures are not equal.
        /// </summary>
        /// <param name="value1">First value.</param>
        /// <param name="value2">Second value.</param>
        /// <returns>A value indicating whether the two <see cref="LibDevice"/> structures are not equal.</returns>
        public static bool operator !=(LibDevice value1, LibDevice value2)
        {
            // Kept as the exact inverse of the == operator so the two never disagree.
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
