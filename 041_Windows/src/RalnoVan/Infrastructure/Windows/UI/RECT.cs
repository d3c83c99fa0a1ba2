/*
 * Sequential-layout rectangle of four 32-bit edges in Win32 RECT field order (left, top, right,
 * bottom), so it marshals directly to native window structures.
 */
using System;
using System.Runtime.InteropServices;

namespace RalnoVan.Infrastructure.Windows.UI
{
    /// <summary>Win32 RECT</summary>
    [StructLayout(LayoutKind.Sequential)]
    [Serializable]
    public struct RECT
    {
        public int Left;
        public int Top;
        /// <summary>
        /// Right and Bottom are edge coordinates, not width and height: a box 100 wide starting at
        /// Left 10 has Right 110.
        /// </summary>
        public int Right;
        public int Bottom;

        public RECT(int left, int top, int right, int bottom)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }
    }
}
