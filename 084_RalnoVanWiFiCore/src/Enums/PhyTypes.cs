/*
 * Combinable bit flags with one bit per PHY type from B to Be, and Unknown as zero.
 */
using System;

namespace RalnoVan.WiFi.Core.Enums
{
    [Flags]
    public enum PhyTypes
    {
        Unknown = 0,
        B = 1 << 0,
        A = 1 << 1,
        G = 1 << 2,
        N = 1 << 3,
        Ac = 1 << 4,
        Ax = 1 << 5,
        Be = 1 << 6,
        /// <summary>
        /// These aliases reuse existing bits, so testing Ht or N gives the same answer.
        /// </summary>
        Ht = N, Vht = Ac, He = Ax, Eht = Be,
        PhyTypeUnknown = Unknown, PhyTypeB = B, PhyTypeA = A, PhyTypeG = G, PhyTypeN = N, PhyTypeAC = Ac, PhyTypeAX = Ax,
    }
}
