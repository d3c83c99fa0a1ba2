/*
 * Exported to MEF under both its interface and its concrete type, so either can be imported. These
 * fields hold the services it calls, the application name and a flag recording whether
 * registration was requested.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.License.Windows.Services
{
    /// <summary>
    /// Handles the registration of a user against a local license server
    /// </summary>
    [Export(typeof(IEnterpriseRegistrationHandler))]
    [Export(typeof(EnterpriseRegistrationHandler))]
    public partial class EnterpriseRegistrationHandler : IEnterpriseRegistrationHandler
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ILicenseService _licenseService;
        private readonly string _applicationName;


        private readonly IInternetConnectionChecker _internetConnectionChecker;

        /// <summary>
        /// Unlike the other fields it is not readonly, so it can change after construction.
        /// </summary>
        private bool _registrationRequestedFlag;
    }
}
