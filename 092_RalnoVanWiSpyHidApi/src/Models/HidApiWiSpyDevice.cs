/*
 * Maps an integer to a fixed integer result using a constant switch, as an internal static helper
 * on the HID-based Wi-Spy device class.
 */
using RalnoVan.WiSpy.Models;

using System;

namespace RalnoVan.WiSpy.HidApi.Models
{
    public partial class HidApiWiSpyDevice : WiSpyDevice, IDisposable
    {
        /// <summary>
        /// Reads and writes no state, so the same input always yields the same result.
        /// </summary>
        internal static int DecodeValue(int input)
{
            int value = input;
            // The input is shifted by a constant before matching, so the case labels are offsets
            // from that constant, not raw input values.
            switch (value - ~unchecked(-(-7449081 << 6 ^ -195243149) + 399069779)) {
            case 0:
                return ~(~(-193) >> 5);
            case 3:
                // Inside unchecked, any overflow in the constant arithmetic wraps instead of being
                // a compile-time error.
                return unchecked(-(-252075040 + -95424906) + -347499950);
            case 11:
                return unchecked(-~(-1526129836 ^ -314180476) + -701369687) ^ -511629944;
            case 7:
                return ~unchecked(-(508149771 - -259294561) + 357743818 - -409700525);
            case 1:
                return (int)(-(-400216164) - 195032690 + -205183485);
            case 8:
                return (-670477497 ^ 670474951) >> 6;
            case 14:
                return (int)(-(-370736773 + 488899486) - -118159321) >> 6;
            case 5:
                return unchecked(-~-(-104728404 ^ -104728402));
            // Any other shifted value, including a negative one, gets this single shared result.
            default:
                return (int)(1126281034 + 94075927 - 702765101) ^ -517591861;
            }
        }
    }
}
