/*
 * Extends the sweep device data window with one static lookup that maps an integer to a fixed
 * integer result.
 */
namespace RalnoVan.Local.WiSpy.Models
{
    using RalnoVan.SweepDeviceBase;

    public class WiSpyDataWindow : SweepDeviceDataWindow
    {
        internal static int kj(int value)
        {
            int code = value;
            // Subtracting 50 means only inputs 50 to 63 can match a case; for example 63 becomes
            // 13 and returns -115.
            switch (code - 50)
            {
                case 13:
                    return -115;
                case 5:
                    return -116;
                case 7:
                    return -127;
                case 6:
                    return -1;
                case 0:
                    return -120;
                case 12:
                    return -6;
                case 10:
                    return -5;
                case 11:
                    return -126;
            }

            // Any other input falls through to -1, the same result that case 6 (input 56) gives.
            return -1;
        }
    }
}
