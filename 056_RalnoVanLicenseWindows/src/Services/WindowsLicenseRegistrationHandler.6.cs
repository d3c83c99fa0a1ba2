/*
 * Registers the handler with MEF under two interfaces and adds a helper that translates one input
 * code into another value.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using RalnoVan.Infrastructure.Windows.ServiceProxies;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.License.Windows.Services
{
    /// <summary>
    /// Imports of either interface resolve to this class.
    /// </summary>
    [Export(typeof(IWindowsLicenseRegistrationHandler))]
    [Export(typeof(IRegistrationInputHandler))]
    public class WindowsLicenseRegistrationHandler : BaseRegistrationHandler, IWindowsLicenseRegistrationHandler
    {
        internal static int MapCode(int code)
        {
            if (code == 128)
            {
                return -247;
            }
            // Any code other than 128, including zero or negatives, falls through to -1.
            return -1;
        }
    }
}
