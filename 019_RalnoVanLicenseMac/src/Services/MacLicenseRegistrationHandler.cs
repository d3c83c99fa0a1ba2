/*
 * Provides the macOS registration handler, which composition exports under three contract types:
 * the input-handler interface, the base handler and this class itself. Its constructor only passes
 * its imported services to the base class, and the registration window controller arrives as an
 * imported field. Starting registration publishes the awaiting event, then blocks in a modal
 * session on that controller's window.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using AppKit;
using RalnoVan.Infrastructure.Models;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Models;
using RalnoVan.License.Mac.Views;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Services;

namespace RalnoVan.License.Mac.Services
{
    [Export(typeof(IRegistrationInputHandler))]
    [Export(typeof(BaseRegistrationHandler))]
    [Export(typeof(MacLicenseRegistrationHandler))]
    public class MacLicenseRegistrationHandler : BaseRegistrationHandler
    {
        [Import]
        private RegistrationWindowController _Controller;


        [ImportingConstructor]
        public MacLicenseRegistrationHandler(
               IEventAggregator eventAggregator,
               IAppSettingsAccessor settingsAccessor,
               ILicenseService licenseService,
               RalnoVanLicenseActivator ralnoVanLicenseActivator)
        : base(eventAggregator,
              settingsAccessor,
              licenseService, ralnoVanLicenseActivator)
        {
        }

        /// <summary>
        /// Registration is awaited while its window runs (its closing ends the modal session), as
        /// the Windows handler announces before it shows its window.
        /// </summary>
        public override void StartRegistrationProcess()
        {
            _eventAggregator.GetEvent<RegistrationAwaitingEvent>().Publish(System.EventArgs.Empty);
            // Blocks the caller until StopModal is called, which the window controller does when
            // the window closes.
            NSApplication.SharedApplication.RunModalForWindow(_Controller.Window);
        }
    }
}
