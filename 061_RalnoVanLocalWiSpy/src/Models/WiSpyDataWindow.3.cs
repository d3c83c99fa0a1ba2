/*
 * Defines a sweep-device data window that adds nothing to its base construction and offers a
 * static translation of integer codes into negative values.
 */
using System.ComponentModel.Composition;
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure;
using RalnoVan.Local;
using RalnoVan.Local.WiSpy;
using RalnoVan.Local.WiSpy.Models;
using RalnoVan.Model.Models;
using RalnoVan.Resources;
using RalnoVan.SweepDeviceBase;
using RalnoVan.WiSpy;

namespace RalnoVan.Local.WiSpy.Models
{
    public class WiSpyDataWindow : SweepDeviceDataWindow
    {
        public WiSpyDataWindow()
            : base()
        {

        }

        /// <summary>
        /// Only 6, 7, 8, 10 and 11 get their own results: for example, 8 returns -9, while 9 or any
        /// other input falls through to -1.
        /// </summary>
        internal static int MapCode(int code)
        {
            switch (code)
            {
                case 6:
                    return -10;
                case 7:
                    return -3;
                case 8:
                    return -9;
                case 10:
                    return -11;
                case 11:
                    return -14;
                default:
                    return -1;
            }
        }
    }
}
