/*
 * Publishes the inherited registration handling to MEF composition through an empty subclass that
 * adds no members of its own.
 */
using RalnoVan.LicenseModule.Exceptions;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using RalnoVan.LicenseModule.Services;
using RalnoVan.LicenseModule.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;

namespace RalnoVan.License.Windows.Services
{
    /// <summary>
    /// The two Export attributes let this class satisfy imports of either interface, and all of its
    /// behavior comes from BaseRegistrationHandler.
    /// </summary>
    [Export(typeof(IRegistrationInputHandler))]
    [Export(typeof(IWindowsLicenseRegistrationHandler))]
    public class WindowsLicenseRegistrationHandler : BaseRegistrationHandler, IWindowsLicenseRegistrationHandler
    {
    }
}
