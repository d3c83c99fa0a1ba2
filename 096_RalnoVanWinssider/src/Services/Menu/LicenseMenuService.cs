/*
 * Licence menu service holding the trial days-left item, the Help and support-data items and a
 * licence-type string. It is exported only under its own type, so WinssiderOfficeLicenseService
 * imports it by that type. MEF calls OnImportsSatisfied once its imports are set.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Services;
using RalnoVan.LicenseModule.Enums;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Leanalytics;

namespace RalnoVan.Winssider.Services.Menu
{
    [Export(typeof(LicenseMenuService))]
    public partial class LicenseMenuService : IPartImportsSatisfiedNotification
    {
        private TrialMenuItem _itsDaysLeftMenuItem;

        [Import]
        private IEventAggregator _itsEventAggregator;
        [Import]
        private IMenuService _MenuService;
        private MGMenuItem _itsHelpMenuItem;
        private MGMenuItem _itsSupportDataMenuItem;
        private string _itsLicenseTypeString;


    }
}
