/*
 * Sequential-layout pair of 32-bit coordinates in Win32 POINT field order, so it can be passed to
 * or filled by native calls.
 */
using System;
using System.Runtime.InteropServices;

namespace RalnoVan.Infrastructure.Windows.UI
{
    /// <summary>
    /// Win32 POINT
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [Serializable]
    public struct POINT
    {
        public int X;
        public int Y;

        public POINT(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }
    }
}
