/*
 * Layout read through the pointer that GetVersion returns. Rc and Describe point to native
 * strings.
 */
using System;

namespace RalnoVan.WiPry.LibUsb
{
    public struct Version
    {
        public ushort Major;
        public ushort Minor;
        public ushort Micro;
        public ushort Nano;
        public IntPtr Rc;
        public IntPtr Describe;
    }
}
