/*
 * Maps an integer to a fixed integer result through a constant lookup. This part of the class adds
 * only one static helper, which keeps no state and needs no call order.
 */
using RalnoVan.WiSpy.Models;
using System;

namespace RalnoVan.WiSpy.HidApi.Models
{
    public class HidApiWiSpyDevice : WiSpyDevice, IDisposable
    {
        /// <summary>
        /// Subtracts a fixed offset from value and picks a constant expression by the difference.
        /// </summary>
        internal static int GetCode(int value)
        {
            int code = (int)value;
            switch (code - (-2512859 + 2512949))
            {
                case 2:
                    return (int)((-1769422313 + 376824453 + 536298524 ^ -538343125) - 320628067) >> 4;
                case 4:
                    return (int)(+380359202 - 587127634) ^ 206768424;
                case 9:
                    return (int)(425762597 + 118218757 + -543981411);
                case 8:
                    return (int)((~(-234389919 + 127668570) + 476455643 ^ 118843978) - 634911064);
                case 11:
                    return (int)(-394067385 + 394067321);
                case 0:
                    return (int)(-300438449 + 300438417) >> 4;
                case 3:
                    return (int)~(-((-406763690 ^ 523303106) + 118374505));
                case 1:
                    return (int)(-366476007 + 366475948);
                // Any difference outside the eight listed cases lands here, so every int input
                // yields a result.
                default:
                    return (int)(377089464 + 296491893) ^ -673581358;
            }
        }

    }
}
