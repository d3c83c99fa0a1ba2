using System;
using System.Runtime.InteropServices;

namespace RalnoVan.WiPry.Helper
{
    /// <summary>
    /// Helper utility functions.
    /// </summary>
    public static partial class Utils
    {
        /// <summary>
        /// One million.
        /// </summary>
        private const int MILLION = 1_000_000; // exactly 1.0 million.

        /// <summary>
        /// How many bits in a byte.
        /// </summary>
        private const int BITS_PER_BYTE = 8;

        /// <summary>
        /// Number of bits to shift.
        /// </summary>
        private const int BITS_TO_SHIFT = 3 * BITS_PER_BYTE;

        /// <summary>
        /// Mask for high.
        /// </summary>
        private const uint MASK_HIGH = 0xff;

        /// <summary>
        /// Mask for low.
        /// </summary>
        private const uint MASK_LOW = 0xff00;

        /// <summary>
        /// Convert 32 bit value from Sweep Device to Big Endian format.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <returns>32 bit value in Big Endian format.</returns>
        public static uint ConvertUintLittleToBigEndian(uint value)
        {
            // Reverses all four bytes, e.g. 0x11223344 becomes 0x44332211; applying it twice
            // returns the input.
            return ((value & MASK_HIGH) << BITS_TO_SHIFT) |
                ((value & MASK_LOW) << BITS_PER_BYTE) |
                ((value >> BITS_PER_BYTE) & MASK_LOW) |
                ((value >> BITS_TO_SHIFT) & MASK_HIGH);
        }

        /// <summary>
        /// Convert 16 bit value from Sweep Device to Big Endian format.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <returns>16 bit value in Big Endian format.</returns>
        public static ushort ConvertUshortLittleToBigEndian(ushort value)
        {
            // The shift is done in int and then truncated, so the high byte moves down and the low
            // byte up, e.g. 0x1234 becomes 0x3412.
            return (ushort)((value << BITS_PER_BYTE) | (value >> BITS_PER_BYTE));
        }

        /// <summary>
        /// Convert a float value from Little to Big Endian or the revese.
        /// </summary>
        /// <param name="value">value to convert.</param>
        /// <returns>A converted Endian value.</returns>
        public static unsafe float ConvertFloatEndianness(float value)
        {
            // Reinterprets the float's bits in place so the swap changes byte order only and never
            // changes the value through numeric conversion.
            uint* integralValue = (uint*)&value;
            *integralValue = ConvertUintLittleToBigEndian(*integralValue);
            return value;
        }

        /// <summary>
        /// Helper function to get the structure size.
        /// </summary>
        /// <typeparam name="T">A structure.</typeparam>
        /// <returns>The size of the Structure T.</returns>
        public static int GetStructureSize<T>()
            where T : struct
        {
            return Marshal.SizeOf<T>();
        }

        /// <summary>
        /// Helper function to convert a Structure to a byte array, for Sending over WiPry Sweep USB.
        /// </summary>
        /// <typeparam name="T">Must be a structure.</typeparam>
        /// <param name="value">A structure T to make into a byte array.</param>
        /// <returns>A byte array created from the structure T.</returns>
        public static byte[] ConvertStructureToBytes<T>(T value)
            where T : struct
        {
            // The marshalled size can differ from the managed size, so the buffer follows the
            // struct's declared layout.
            int byteSize = Marshal.SizeOf(typeof(T));
            IntPtr structurePtr = IntPtr.Zero;
            byte[] byteArray = new byte[byteSize];
            try
            {
                structurePtr = Marshal.AllocHGlobal(byteSize);
                // false skips freeing old contents because the memory was just allocated and holds
                // no prior structure.
                Marshal.StructureToPtr(value, structurePtr, false);
                Marshal.Copy(structurePtr, byteArray, 0, byteSize);
            }
            finally
            {
                // Runs even if marshalling throws; the pointer is still zero if allocation itself
                // failed.
                Marshal.FreeHGlobal(structurePtr);
            }

            return byteArray;
        }

        /// <summary>
        /// Gets the channel stride.
        /// </summary>
        /// <param name="stepSizeKhz">stepSize measured in KHz.</param>
        /// <returns>The channel stride.</returns>
        public static int GetChannelStride(float stepSizeKhz)
        {
            // Gives the smallest power of two at least the step size, e.g. 3 kHz gives 4 and 8
            // gives 8; any step of 1 kHz or less, including zero or negative, gives 1.
            int ret = 1;
            for (; stepSizeKhz > 1; ret *= 2, stepSizeKhz /= 2)
            {
                // no-op.
            }

            return ret;
        }

        /// <summary>
        /// Generates a integral representation of a magnitude and stride combination to
        /// most accurately represent a given channel size. May represent a Hz value that
        /// is lower than the expected channel-size.
        /// </summary>
        /// <param name="expectedChannelSizeHz">Minimum size of the channel before rounding, in Hz.</param>
        /// <returns>A float representation of the Hz.</returns>
        public static float NormalizeChannelSize(float expectedChannelSizeHz)
        {
            // Work with the channel-size in kHz from here on in.
            int kHzChannelSize = (int)Math.Round(expectedChannelSizeHz / 1000.0);

            // The channel-size is at least one kHz.
            int channelSize = kHzChannelSize;
            if (channelSize < 1)
            {
                channelSize = 1;
            }

            // Find the smallest exponent for which the magnitude fits into a byte.
            int exponent = 0;
            // The hardware stores one less than the size, so a magnitude byte of 0 to 255 stands
            // for 1 to 256.
            int magnitude = channelSize - 1;
            while (magnitude > MASK_HIGH)
            {
                exponent++;
                // Integer division rounds down, so the result can fall below the requested size,
                // e.g. 1000 kHz gives exponent 2, magnitude 249 and 1000 kHz; 1001 kHz gives 1000
                // kHz.
                magnitude = (channelSize / (1 << exponent)) - 1;
            }

            // Move the part of the exponent beyond the supported range into a stride.
            int stride = 1;
            while (exponent > 15)
            {
                // The stride stops at 256 but the exponent still decreases, so beyond that the
                // result is smaller than the request.
                if (stride < 256)
                {
                    stride <<= 1;
                }

                exponent--;
            }

            // Converts back to Hz, e.g. magnitude 249, exponent 2 and stride 1 give 1000 * 250 * 4
            // = 1,000,000 Hz.
            return (float)(1000.0 * (1 + magnitude) * (1 << exponent) * stride);
        }
    }
}
