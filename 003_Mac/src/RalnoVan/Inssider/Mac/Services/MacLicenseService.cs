/*
 * Adds macOS behaviour to the shared license service: a Register menu entry that starts
 * registration, app termination on an invalid license, and extra steps after verification. A
 * verified license is handed to the About window and announced with LicenseVerifiedEvent, which
 * BaseUIComposer answers by resetting the app state.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using AppKit;
using Foundation;
using RalnoVan.Inssider.Mac.Controllers;
using RalnoVan.Inssider.Mac.Services.Menu;
using RalnoVan.Inssider.Services;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Models;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.Inssider.Mac.Services
{
	using License = RalnoVan.LicenseModule.Models.License;
    [Export]
    public class MacLicenseService : InssiderLicenseService
    {
        [Import]
        private ApplicationMenuService _applicationMenuService;
        [Import]
        private Lazy<AboutWindowController> _aboutWindowController;

        [SuppressMessage("Microsoft.Design", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "IDisposable is handled elsewhere.")]
        public override void Verify() {
            // The Register entry is in place before base.Verify runs.
            _applicationMenuService.AddRegisterMenuItem(RegisterMenuHandler);

            base.Verify();
        }

        protected void CancelRegistrationEventHandler(License license) {
            // Library and Score license types count as invalid here and end the app; every other
            // type goes through the verified path.
            if (license.ItsLicenseType == License.LicenseTypeEnum.Library || license.ItsLicenseType == License.LicenseTypeEnum.Score) {
                HandleInvalidLicense(license);
            }
            else
                PostVerifyLicense(license);
        }

		private void RegisterMenuHandler()
		{
            _licenseRegistrationHandler.StartRegistrationProcess();
		}

		protected override void HandleInvalidLicense(License license) {
            string message = $"Application shutting down because of invalid license. License type: {license.ItsLicenseType}";
            // The reason, including the license type, goes to standard error before the
            // application is asked to terminate.
            Console.Error.WriteLine(message);
            NSApplication.SharedApplication.Terminate(new NSObject());
        }

        protected override void PostVerifyLicense(License license) {
            // Reading Value builds the About window controller on first use if it does not exist
            // yet.
            _aboutWindowController.Value.ItsLicense = license;

            base.PostVerifyLicense(license);
            // The UI composer returns the app state panel from an awaited registration.
            ItsEventAggregator.GetEvent<LicenseVerifiedEvent>().Publish(license);
        }

        protected bool DeactivationRequested() {
            // BoolForKey returns false when no "deactivate" default is stored.
            return NSUserDefaults.StandardUserDefaults.BoolForKey("deactivate");
        }
    }
}
