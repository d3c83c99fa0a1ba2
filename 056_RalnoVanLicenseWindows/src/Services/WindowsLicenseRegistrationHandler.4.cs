/*
 * Publishes the inherited BaseRegistrationHandler behaviour to MEF, adding no members of its own.
 */
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using System.ComponentModel.Composition;
using System.Windows;

namespace RalnoVan.License.Windows.Services
{
    /// <summary>
    /// Both exports name this one type, so importers of either interface receive it.
    /// </summary>
    [Export(typeof(IRegistrationInputHandler))]
    [Export(typeof(IWindowsLicenseRegistrationHandler))]
    public class WindowsLicenseRegistrationHandler : BaseRegistrationHandler, IWindowsLicenseRegistrationHandler
    {
    }
}
