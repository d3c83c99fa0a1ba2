/*
 * Window code-behind that adds a static helper mapping an integer key to a fixed integer result
 * through a switch.
 */
using RalnoVan.License.Windows.ViewModels;
using RalnoVan.LicenseModule.Models;
using System.Windows;
using System.Runtime.CompilerServices;
namespace RalnoVan.License.Windows.Views
{
    public partial class SendFeedbackWindow : Window
    {
        internal static int ResolveValue(int value)
        {
            int key = (value);
            // The key is shifted by a constant offset before matching, so each case label is
            // compared against that difference rather than against the raw input.
            switch (key - ~~unchecked(-(-(-577644377) ^ 1438316714 ^ -2010439641)))
            {
                case 5:
                    // unchecked lets these constant expressions wrap on overflow instead of
                    // failing to compile.
                    return unchecked(-~(~1113938424 ^ 1940018639 ^ 835128371));
                case 11:
                    return unchecked(-(-(-(-(-(26))))));
                case 2:
                    return ~unchecked(-(-(-(-(-318318088) ^ 1065179147)))) ^ -763657733;
                case 9:
                    return unchecked(-(-(-(~-935063756 ^ 1700606100)))) ^ 1390854238;
                case 6:
                    return ~unchecked(-(-(~115717511 ^ -115717510)));
                case 0:
                    return ~(unchecked(-(-(1156582356))) ^ 1156582364);
                case 13:
                    return unchecked(-(~~1842474784 ^ 1880544334 ^ 499596150));
                case 15:
                    return unchecked(-(-(-(-~-(951545098 ^ -951545098)))));
                case 17:
                    return ~(~unchecked(-(-~-537177966)) ^ -537177960);
                case 3:
                    return ~~(~1341922097 ^ 1327454402 ^ -1725918221 ^ -1715220475);
                // Any difference that no case label matches, including negative or very large
                // keys, returns this same fallback value.
                default:
                    return unchecked(-~(~~-21244606 ^ 409007948)) ^ 421846512;
            }
        }
    }
}
