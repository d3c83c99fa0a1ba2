using AppKit;
using RalnoVan.LicenseModule.Helpers;

namespace RalnoVan.LicenseModule.Services
{
    public partial class LicenseService
    {
        /// <summary>
        /// Raises the licence update on the main thread, blocking until it has been delivered (the
        /// Mac build's counterpart of 057 LicenseService.Dispatcher.cs).
        /// </summary>
        private void PublishOnUIThread(LicenseUpdatedEvent licenseUpdateEvent)
        {
            NSApplication.SharedApplication.InvokeOnMainThread(() => licenseUpdateEvent.Publish(ItsCurrentLicenseResponse.License));
        }
    }
}
