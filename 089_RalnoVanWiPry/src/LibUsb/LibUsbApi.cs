using System;

namespace RalnoVan.WiPry.LibUsb
{
    /// <summary>
    /// The libusb calls a WiPry device makes. The default goes to the native library through the
    /// NativeMethods / NativeMethods64 P/Invoke classes; a stand-in can take its place (ItsLibUsb).
    /// </summary>
    public interface ILibUsb
    {
        /// <summary>Opens the first device with these ids; IntPtr.Zero when none is attached.</summary>
        IntPtr OpenDeviceWithVidPid(ushort vendorId, ushort productId);
        Error ClaimInterface(IntPtr devHandle, int interfaceNumber);
        Error ReleaseInterface(IntPtr devHandle, int interfaceNumber);
        Error BulkTransfer(IntPtr devHandle, byte endpoint, byte[] data, int length, out int actualLength, uint timeout);
        void Close(IntPtr devHandle);
    }

    public static class LibUsbApi
    {
        /// <summary>The libusb library every WiPry device calls; the native one unless replaced.</summary>
        public static ILibUsb ItsLibUsb { get; set; } = new NativeLibUsb();

        /// <summary>The native libusb: NativeMethods64 in a 64-bit process, NativeMethods otherwise.</summary>
        private sealed class NativeLibUsb : ILibUsb
        {
            private static bool Is64 => IntPtr.Size == 8;

            // libusb is initialised once, before the first call; the context Init writes is the one the calls pass
            // (LibContext releases it with Exit).
            private static readonly Lazy<LibContext> Context = new Lazy<LibContext>(() =>
            {
                var context = IntPtr.Zero;
                if (Is64) NativeMethods64.Init(ref context); else NativeMethods.Init(ref context);
                return LibContext.Create(context);
            });

            // The handles stay owned by the device, which closes them through Close.
            private static LibDeviceHandle Wrap(IntPtr devHandle) => LibDeviceHandle.Create(devHandle, false);

            public IntPtr OpenDeviceWithVidPid(ushort vendorId, ushort productId)
            {
                var handle = Is64
                    ? NativeMethods64.OpenDeviceWithVidPid(Context.Value, vendorId, productId)
                    : NativeMethods.OpenDeviceWithVidPid(Context.Value, vendorId, productId);
                if (handle == null || handle.IsInvalid)
                {
                    return IntPtr.Zero;
                }
                var pointer = handle.DangerousGetHandle();
                handle.SetHandleAsInvalid();
                return pointer;
            }

            public Error ClaimInterface(IntPtr devHandle, int interfaceNumber) =>
                Is64 ? NativeMethods64.ClaimInterface(Wrap(devHandle), interfaceNumber) : NativeMethods.ClaimInterface(Wrap(devHandle), interfaceNumber);

            public Error ReleaseInterface(IntPtr devHandle, int interfaceNumber) =>
                Is64 ? NativeMethods64.ReleaseInterface(Wrap(devHandle), interfaceNumber) : NativeMethods.ReleaseInterface(Wrap(devHandle), interfaceNumber);

            public unsafe Error BulkTransfer(IntPtr devHandle, byte endpoint, byte[] data, int length, out int actualLength, uint timeout)
            {
                int actual = 0;
                Error result;
                fixed (byte* pointer = data)
                {
                    result = Is64
                        ? NativeMethods64.BulkTransfer(Wrap(devHandle), endpoint, pointer, length, ref actual, timeout)
                        : NativeMethods.BulkTransfer(Wrap(devHandle), endpoint, pointer, length, ref actual, timeout);
                }
                actualLength = actual;
                return result;
            }

            public void Close(IntPtr devHandle)
            {
                if (Is64) NativeMethods64.Close(devHandle); else NativeMethods.Close(devHandle);
            }
        }
    }
}
