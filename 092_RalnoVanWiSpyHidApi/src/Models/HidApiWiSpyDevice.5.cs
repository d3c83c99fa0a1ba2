/*
 * Maps an integer code to a negative result: 99 gives -54, 106 gives -13, and any other code gives
 * -1.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.WiSpy.Models;
using Version = System.Version;

namespace RalnoVan.WiSpy.HidApi.Models
{
    public class HidApiWiSpyDevice : WiSpyDevice
    {
        internal static int GetCodeValue(int code)
        {
            int value = code;
            if (value != 99)
            {
                // Cases are offsets from 104, so case 2 matches code 106; case 0 (code 104)
                // returns the same -1 as default.
                switch (value - 104)
                {

                    case 0:
                        return -1;

                    case 2:
                        return -13;

                    default:
                        return -1;
                }
            }
            return -54;

        }
    }
}
