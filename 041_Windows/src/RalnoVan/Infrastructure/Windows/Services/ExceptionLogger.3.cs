/*
 * Maps an integer index to a fixed integer through a switch, inside a class exported through MEF
 * as a DebugLoggerHandler; GetConstant keeps no state and can be called in any order.
 */
namespace RalnoVan.Infrastructure.Windows.Services
{
    /// <summary>
    /// MEF registers this type under the DebugLoggerHandler contract, so importers get it typed as
    /// that base class.
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(RalnoVan.Infrastructure.Services.DebugLoggerHandler))]
    public class ExceptionLogger : RalnoVan.Infrastructure.Services.DebugLoggerHandler
    {
        internal static int GetConstant(int index)
        {
            var num = index;
            // The selector subtracts 65 from the index (653957299 - 653957235 + 1), so index 65
            // selects case 0 and index 68 selects case 3.
            switch (num - (653957299 - 653957235 + 1))
            {
                case 3:
                    return -302307272 + -236464311 + 578249323 - 328234882 + 288757014;
                case 0:
                    return (372473644 - 515368491 - 558094998 ^ 605183166) + 232398001;
                case 8:
                    return 445091228 - 445091344;
                case 14:
                    return 683029385 - 683029415;
                case 11:
                    return 767733727 ^ -677577509 ^ 94481637;
                case 9:
                    return (1264630380 - 0 - 645921643) ^ -618708762;
                case 13:
                    return (979108855 - 341828911 - 68562992) ^ -568716940;
                case 4:
                    // Both shifts act on int, so the right shift is arithmetic and keeps the
                    // negative sign.
                    return -60 << 3 >> 5;
                case 15:
                    return -1419758996 + -0 + 213049126 + 557731018 ^ 648978874;
                case 16:
                    return 363627679 - 0 + -278629768 ^ -84997916;
                // Any offset without a case, such as 1, 2, 5 or a negative one, returns this
                // single shared value.
                default:
                    return 402969796 ^ -402969797;
            }
        }
    }
}
