/*
 * Translates an integer code into a negative result code through a fixed lookup table.
 */
using System;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.WiSpy.HidApi.Models
{
    public class HidApiWiSpyDevice : WiSpyDevice, IDisposable
    {
        internal static int ResolveCode(int code)
        {
            switch (code)
            {
                case 87:
                    return -14;
                case 88:
                    return -6;
                case 89:
                    return -1;
                case 91:
                    return -16;
                case 94:
                    return -8;
                case 95:
                    return -4;
                // Any unlisted code yields -1, the same as 89 above, so a -1 result cannot
                // identify which input produced it.
                default:
                    return -1;
            }
        }
    }
}
