/*
 * Tests two byte arrays for equal content. It returns false at once on unequal lengths, and
 * otherwise runs msvcrt memcmp over the full length.
 */
using System.Runtime.InteropServices;

namespace RalnoVan.WiFi.Windows.Helpers
{
    public static class ByteHelpers
    {
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int memcmp(byte[] b1, byte[] b2, long count);

        public static bool ByteArrayCompare(byte[] b1, byte[] b2)
        {
            // A null array throws at this check.
            if (b1.Length == b2.Length)
            {
                return memcmp(b1, b2, b1.Length) == 0;
            }

            return false;
        }
    }
}
