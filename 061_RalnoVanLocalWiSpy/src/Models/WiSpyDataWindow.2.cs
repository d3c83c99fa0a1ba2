/*
 * Maps an integer code to a fixed integer result through a static lookup on the sweep-device data
 * window.
 */
namespace RalnoVan.Local.WiSpy.Models
{
    using RalnoVan.SweepDeviceBase;

    public class WiSpyDataWindow : SweepDeviceDataWindow
    {
        internal static int GetCodeValue(int code) {
            int offset = code;
            // The code is shifted by a fixed base before matching, so only differences 0, 2, 3, 7,
            // 8 and 9 get their own results.
            switch (offset - (unchecked(-1093115745 - -147460522 + 573016351 - -703666326) ^ 331027374)) {
            case 2:
                return ~(400 >> 4);
            case 9:
                return ~unchecked(-(-24));
            case 7:
                return unchecked(-~(-(24) >> 2));
            case 8:
                return unchecked(-(-223822846 - -500308829) + 319412736 - 42926764);
            case 0:
                return unchecked(-(-111334201 ^ -21290514 ^ 132517209)) >> 4;
            case 3:
                return unchecked(134554623 - 715359448) ^ 580804825;
            // Any other difference, including 1, 4 to 6 and negative ones, shares this result.
            default:
                return ~unchecked(-(-163032757 ^ -512607034) + 515538277 - 125833176);
            }
        }
    }
}
