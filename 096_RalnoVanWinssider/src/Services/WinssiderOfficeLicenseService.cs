/*
 * Office licence service that extends WinssiderLicenseService with the licence menu service, the
 * Help menu loader and a trial GUID constant.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Microsoft.Practices.Prism.Regions;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.Inssider.Services;
using RalnoVan.Leanalytics;
using RalnoVan.LicenseModule.Enums;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Leanalytics.Interfaces;
using RalnoVan.Winssider.Services.Menu;

namespace RalnoVan.Winssider.Services
{
    /// <summary>
    /// Also exported as WinssiderLicenseService, so imports of that type, such as the field in
    /// ModuleDefinition, receive this Office class.
    /// </summary>
    [Export]
    [Export(typeof(WinssiderLicenseService))]
    public class WinssiderOfficeLicenseService : WinssiderLicenseService
    {
        [Import]
        private LicenseMenuService _itsLicenseMenuService;
        [Import]
        protected HelpMenuLoaderService _helpMenuLoaderService;

        private const string IS_TRIAL_GUID = "{8BA933FC-2AC3-4846-9DB1-C26B71708954}";
    }
}
