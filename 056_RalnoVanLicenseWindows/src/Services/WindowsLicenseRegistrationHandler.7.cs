/*
 * Makes a subclass of BaseRegistrationHandler available to MEF with no members of its own, so all
 * its behavior comes from the base class.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.License.Windows.Services
{
    /// <summary>
    /// The two exports let imports of either interface resolve to this class.
    /// </summary>
    [Export(typeof(IWindowsLicenseRegistrationHandler))]
    [Export(typeof(IRegistrationInputHandler))]
    public class WindowsLicenseRegistrationHandler : BaseRegistrationHandler, IWindowsLicenseRegistrationHandler
    {
    }
}
