/*
 * Maps a fixed set of integer codes to negative integers for the 12-to-13 database upgrade class,
 * using one static switch lookup with no shared state.
 */
using RalnoVan.SweepDeviceBase;
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure;
using RalnoVan.Resources;
using RalnoVan.Model;
using RalnoVan.Model.Interface;

namespace RalnoVan.WiSpyDataStore
{
    public class DatabaseUpgrade12To13 : AbstractDatabaseUpgrade
    {
        /// <summary>
        /// Translates code through a switch in which each listed code has its own negative result,
        /// for example 99 gives -62 and 113 gives -9.
        /// </summary>
        internal static int LookupValue(int code)
        {
            switch (code)
            {
                case 91:
                    return -13;
                case 99:
                    return -62;
                case 95:
                    return -63;
                case 97:
                    return -3;
                case 98:
                    return -55;
                case 100:
                    return -49;
                case 113:
                    return -9;
                case 104:
                    return -23;
                case 112:
                    return -25;
                case 106:
                    return -2;
                case 111:
                    return -10;
                case 110:
                    return -12;
                case 103:
                    return -30;
                case 101:
                    return -1;
                // Code 101 and any unlisted code both yield -1, so a caller cannot tell them apart
                // from the result alone.
                default:
                    return -1;
            }
        }
    }
}
