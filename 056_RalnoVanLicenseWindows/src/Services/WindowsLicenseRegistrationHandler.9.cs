/*
 * Exposes the base registration handling through MEF and adds no members of its own.
 */
using System.ComponentModel.Composition;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.License.Windows.Services
{
    /// <summary>
    /// These two exports let imports of either contract resolve to this one type.
    /// </summary>
    [Export(typeof(IWindowsLicenseRegistrationHandler))]
    [Export(typeof(IRegistrationInputHandler))]
    public class WindowsLicenseRegistrationHandler : BaseRegistrationHandler, IWindowsLicenseRegistrationHandler
    {
    }
}
