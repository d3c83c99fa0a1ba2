/*
 * Exports a class as a Prism MEF module by passing its module type to the base attribute, and adds
 * a static integer code lookup.
 */
using System;

using Microsoft.Practices.Prism.MefExtensions.Modularity;

namespace RalnoVan.Infrastructure.Windows.Bootup
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class RalnoVanModuleAttribute : ModuleExportAttribute
    {
        public RalnoVanModuleAttribute(Type moduleType)
            : base(moduleType)
        {
        }

        internal static int MapCode(int value)
        {
            // Offsets are taken from 118, so 122 maps to -20, and any input other than 118, 120,
            // 121, 122 or 126 returns -1.
            switch (value - 118)
            {
                case 4:
                    return -20;
                case 3:
                    return -13;
                case 2:
                    return 16;
                case 8:
                    return -10;
                case 0:
                    return -19;
                default:
                    return -1;
            }
        }
    }
}
