/*
 * Help menu loader that MEF gives the application information, the About, feedback and
 * help-overlay view models, and the menu service. It is exported both as itself and as
 * IMenuLoaderService, so it joins the set of menu loaders and WinssiderOfficeLicenseService can
 * also import it by its own type.
 */
using System.ComponentModel.Composition;
using System.Windows.Automation;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Winssider.ViewModels;
using RalnoVan.Leanalytics;
using RalnoVan.Infrastructure.Windows.Bootup;

namespace RalnoVan.Winssider.Services.Menu
{
    [Export(typeof(HelpMenuLoaderService))]
    [Export(typeof(IMenuLoaderService))]
    public partial class HelpMenuLoaderService : IMenuLoaderService
    {
        [Import]
        private ApplicationInformationBase _itsApplicationInformationBase;
        [Import]
        private AboutWindowViewModel _itsAboutWindowViewModel;
        [Import]
        private CustomerFeedbackViewModel _itsCustomerFeedbackViewModel;


        [Import]
        protected IMenuService _menuService;
        [Import]
        private HelpOverlayViewModel _itsHelpOverlayViewModel;
    }
}
