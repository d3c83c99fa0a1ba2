using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Winssider.Services
{
    using License = RalnoVan.LicenseModule.Models.License;

    public partial class WinssiderLicenseService
    {
        /// <summary>
        /// An invalid licence ends the program: the shell's bootstrapper shuts the application
        /// down on this request.
        /// </summary>
        protected override void HandleInvalidLicense(License license)
        {
            Console.Error.WriteLine("Application shutting down because of invalid license. License type: {0}",
                license == null ? "none" : license.ItsLicenseType.ToString());
            ItsEventAggregator.GetEvent<ApplicationShutdownRequestEvent>().Publish(EventArgs.Empty);
        }
    }
}
