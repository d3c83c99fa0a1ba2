/*
 * Registers a registration handler with MEF under two contracts, adding no members of its own to
 * what BaseRegistrationHandler provides.
 */
using System.ComponentModel.Composition;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.License.Windows.Services
{
    /// <summary>
    /// Both Export attributes let an import of either interface be satisfied by this class.
    /// </summary>
    [Export(typeof(IRegistrationInputHandler))]
    [Export(typeof(IWindowsLicenseRegistrationHandler))]
    public class WindowsLicenseRegistrationHandler : BaseRegistrationHandler, IWindowsLicenseRegistrationHandler
    {
    }
}
