/*
 * Exposes BaseRegistrationHandler's inherited behavior through MEF; the class adds no members.
 */
using System.ComponentModel.Composition;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.License.Windows.Services
{
    /// <summary>
    /// With both exports, MEF imports of either interface contract resolve to this type.
    /// </summary>
    [Export(typeof(IWindowsLicenseRegistrationHandler))]
    [Export(typeof(IRegistrationInputHandler))]
    public class WindowsLicenseRegistrationHandler : BaseRegistrationHandler, IWindowsLicenseRegistrationHandler
    {
    }
}
