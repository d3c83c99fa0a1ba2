/*
 * Maps an integer key to a fixed negative constant through one switch; nothing else here holds
 * state or calls out.
 */
using System;
using RalnoVan.Diagnostics;
using RalnoVan.Model.Interface;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.SweepDeviceBase
{
    public class SweepDataElement: SweepData, IDataElement, ITimedData, ICloneable
    {
        /// <summary>
        /// Each listed key returns its own value; any other key falls to the default of -1.
        /// </summary>
        internal static int ResolveConstant(int key)
        {
            int value = key;
            // The offset expression folds to 82, so the cases match keys 82 to 100, e.g. key 89
            // hits case 7 and returns -3.
            switch (value - ~(unchecked(-~unchecked(-84 ^ int.MinValue)) ^ int.MinValue))
            {
                case 7:
                    return ((((-((((3 ^ int.MinValue ^ int.MinValue))))))));
                case 6:
                    return -11;
                case 2:
                    return -9;
                case 3:
                    return -8;
                case 5:
                    return -6;
                case 4:
                    return -2;
                case 8:
                    // Folds to -4.
                    return unchecked((-(~ ~(4) ^ int.MinValue))) ^ int.MinValue;
                case 0:
                    return -15;
                case 1:
                    return -5;
                case 15:
                    return -7;
                case 17:
                    return -58;
                case 18:
                    return -64;
                case 11:
                    return -1;
                case 10:
                    return -59;
                default:
                    // Triple complement of 0 gives -1, the same as case 11.
                    return ~~~(unchecked(-(0)) ^ int.MinValue ^ int.MinValue);
            }
        }
    }
}
