/*
 * Bit flags for data points, where the low three bits also have named combinations.
 */
namespace App.Loading
{
    using System;

    [Flags]
    internal enum DataPointFlags
    {
        /// <summary>
        /// ORing 1 through 6 gives 7, so Mask covers bits 0 to 2 only, and Flag4 to Flag7 fall
        /// outside it.
        /// </summary>
        Mask = Flag0 | Flag1 | Flags01 | Flag2 | Flags02 | Flags12,

        None = 0,

        Flag0 = 1,

        Flag1 = 2,

        Flags01 = 3,

        Flag2 = 4,

        Flags02 = 5,

        Flags12 = 6,

        Flag4 = 16,

        Flag5 = 32,

        Flag6 = 64,

        Flag7 = 128
    }
}
