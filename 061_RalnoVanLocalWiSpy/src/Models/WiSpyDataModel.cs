/*
 * Adds, on top of the sweep device data model, a static lookup that turns integer codes into fixed
 * negative values.
 */
using RalnoVan.Local.WiSpy.Interface;
using RalnoVan.SweepDeviceBase;

namespace RalnoVan.Local.WiSpy.Models
{
    public class WiSpyDataModel : SweepDeviceDataModel, IWiSpyComponent {
        internal static int MapCode(int code) {
            switch (code) {
                case 35:
                    return -21;
                case 47:
                    return -28;
                // Any code besides 35 or 47 yields -1, including zero and negatives.
                default:
                    return -1;
            }
        }
    }
}
