/*
 * Office extension of the radio-groups menu loader that adds vendor and ad hoc grouping items and
 * keeps a count of ad hoc networks. Unlike its base, it is exported as IMenuLoaderService, so this
 * subclass is the one found among the menu loaders.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Services;
using RalnoVan.Leanalytics;
using RalnoVan.WiFi.Enums;
using RalnoVan.Winssider.Resources;
using RalnoVan.Winssider.Services;
using RalnoVan.Infrastructure;
using RalnoVan.WiFiFrontend.ViewModels;
using RalnoVan.WiFiFrontend.Enums;

namespace RalnoVan.Winssider.Services.Menu
{
    [Export(typeof(IMenuLoaderService))]
    [Export(typeof(OfficeRadioGroupsMenuLoaderService))]
    public partial class OfficeRadioGroupsMenuLoaderService : BaseRadioGroupsMenuLoaderService
    {
        private MGMenuItem _itsGroupByVendorMenuItem;
        private MGMenuItem _itsGroupByAdHocMenuItem;
        private int _itsCountAdHocNetworks;
    }
}
