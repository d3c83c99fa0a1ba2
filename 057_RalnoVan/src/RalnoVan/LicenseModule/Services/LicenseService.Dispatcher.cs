using System;
using System.Windows.Threading;
using RalnoVan.LicenseModule.Helpers;
using Application = System.Windows.Application;

namespace RalnoVan.LicenseModule.Services
{
    public partial class LicenseService
    {
        /// <summary>
        /// Raises the licence update through the WPF dispatcher, blocking until it has been delivered
        /// (the Mac build raises it on the main thread: 019 LicenseService.MainThread.cs).
        /// </summary>
        private void PublishOnUIThread(LicenseUpdatedEvent licenseUpdateEvent)
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                new Action(() => licenseUpdateEvent.Publish(ItsCurrentLicenseResponse.License)));
        }
    }
}
