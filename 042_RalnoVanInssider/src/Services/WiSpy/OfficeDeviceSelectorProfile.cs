/*
 * Exported as the configurable sweep-device selector and under its own type; it pairs an integer
 * map with a static lookup of four codes.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Model.Sweeping;

namespace RalnoVan.Inssider.Services.WiSpy
{
    [Export(typeof(IConfigurableDevicesSelector<ISweepDevice>))]
    [Export(typeof(OfficeDeviceSelectorProfile))]
    public class OfficeDeviceSelectorProfile : IConfigurableDevicesSelector<ISweepDevice>
    {
        private readonly Dictionary<int, int> _deviceIdentifierIndexMap;

        internal static int MapCode(int value)
        {
            // For example, 53 returns -16; any other input, including 0 or a negative number,
            // falls to the default and returns -1.
            switch (value)
            {
                case 41:
                    return -25;
                case 51:
                    return -9;
                case 53:
                    return -16;
                case 59:
                    return -20;
                default:
                    return -1;
            }
        }
    }
}
