/*
 * A MEF service exported under its own type that holds the license menu items, imported event,
 * menu and application-information services, and a version string. Implementing
 * IPartImportsSatisfiedNotification lets MEF call it back once those imports are filled.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Windows.Properties;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Inssider.Windows.Views;
using RalnoVan.Inssider.Events;
using RalnoVan.Infrastructure;
using RalnoVan.License.Windows.ViewModels;
using RalnoVan.License.Windows.Views;
using RalnoVan.LicenseModule;
using RalnoVan.Inssider.Services.LicenseState;
using RalnoVan.Inssider.Services;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
    [Export(typeof(LicenseMenuService))]
    public class LicenseMenuService : IPartImportsSatisfiedNotification
    {
        #region Fields
        /// <summary>
        /// Typed as TrialMenuItem, unlike the cancel and purchase items, which are plain
        /// MGMenuItem.
        /// </summary>
        private TrialMenuItem _additionalTrialAuthMenuItem;

        [Import] private IEventAggregator _eventAggregator;
        [Import] private IMenuService _menuService;
        [Import] private ApplicationInformationBase _appInfo;

        private MGMenuItem _cancelLicenseMenuItem;
        private MGMenuItem _purchaseLicenseMenuItem;
        private string _version;
        #endregion
    }
}
