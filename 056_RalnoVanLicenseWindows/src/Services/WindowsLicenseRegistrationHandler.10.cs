/*
 * Exposes a registration handler to MEF composition under IWindowsLicenseRegistrationHandler,
 * inheriting its behaviour from BaseRegistrationHandler, and adds a static lookup that turns an
 * integer into a fixed small signed result.
 */
using System.ComponentModel.Composition;

using RalnoVan.License.Windows.Views;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.License.Windows.Services
{
    /// <summary>
    /// The export contract is the interface type, so importers must ask for
    /// IWindowsLicenseRegistrationHandler rather than this concrete class.
    /// </summary>
    [Export(typeof(IWindowsLicenseRegistrationHandler))]
    public class WindowsLicenseRegistrationHandler : BaseRegistrationHandler, IWindowsLicenseRegistrationHandler
    {
        #region Constructors

        #endregion

        internal static int MapCode(int value)
        {
            // The key is the input minus one constant, then XORed with another; only the thirteen
            // keys listed below map to specific results.
            switch ((value - 394303580) ^ 394303497)
            {
                case 13:
                    return -64;
                case 7:
                    return -60;
                case 1:
                    return -18;
                case 2:
                    return 24;
                case 11:
                    return -59;
                case 0:
                    return -49;
                case 5:
                    return -54;
                case 12:
                    return -15;
                case 21:
                    return -61;
                case 6:
                    return -63;
                case 17:
                    return -6;
                case 14:
                    return -2;
                case 8:
                    return -57;
                // Every other key falls through to -1.
                default:
                    return -1;
            }
        }
    }
}
