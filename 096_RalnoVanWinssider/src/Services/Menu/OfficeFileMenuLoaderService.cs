/*
 * Office File-menu loader. It is exported both as itself and as IMenuLoaderService, so it joins
 * the menu loaders and can also be imported by its type.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Services;
using RalnoVan.Leanalytics.Interfaces;
using RalnoVan.LicenseModule.Enums;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Winssider.Resources;
using RalnoVan.Winssider.Services;

namespace RalnoVan.Winssider.Services.Menu
{
    [Export(typeof(OfficeFileMenuLoaderService))]
    [Export(typeof(IMenuLoaderService))]
    public partial class OfficeFileMenuLoaderService : IMenuLoaderService
    {
        [Import]
        private IMenuService _itsMenuService;
        /// <summary>
        /// Readonly and not imported, so it can only be set in a constructor.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
    }
}
