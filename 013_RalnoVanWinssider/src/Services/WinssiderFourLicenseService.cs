/*
 * License service exported both as its own type and as WinssiderLicenseService, so imports of
 * either contract can receive it. It adds an imported help menu loader that subclasses can use.
 */
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Services;
using RalnoVan.Winssider.Services.Menu;
using RalnoVan.LicenseModule.Models;
using RalnoVan.License.Windows.Services;
using RalnoVan.License.Windows.Views;
using RalnoVan.Winssider.ViewModels;

namespace RalnoVan.Winssider.Services
{
    [Export]
    [Export(typeof(WinssiderLicenseService))]
    public class WinssiderFourLicenseService : WinssiderLicenseService
    {
        #region Imported

        [Import]
        protected HelpMenuLoaderService _helpMenuLoaderService;

        #endregion
    }
}
