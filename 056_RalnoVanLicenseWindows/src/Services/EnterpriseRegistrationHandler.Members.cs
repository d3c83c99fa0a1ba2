using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Services;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.License.Windows.Services
{
    using License = RalnoVan.LicenseModule.Models.License;

    /// <summary>
    /// A time-limited licence (a subscription or a trial) past its expiry is checked once more with the
    /// licence server, through the licence service; any other licence passes.
    /// </summary>
    public partial class EnterpriseRegistrationHandler
    {
        [ImportingConstructor]
        public EnterpriseRegistrationHandler(IEventAggregator eventAggregator, ILicenseService licenseService,
            [Import(AllowDefault = true)] IInternetConnectionChecker internetConnectionChecker)
        {
            _eventAggregator = eventAggregator;
            _licenseService = licenseService;
            _internetConnectionChecker = internetConnectionChecker;
        }

        public bool Verify(License license)
        {
            if (!IsTimeLimited(license) || !LicenseIsExpired(license))
            {
                return true;
            }

            if (!HasInternetAccess())
            {
                Reset();
                return false;
            }

            // The server is asked once; a later check of an expired licence fails without asking again.
            if (_registrationRequestedFlag)
            {
                return false;
            }

            _registrationRequestedFlag = true;
            if (LicenseIsExpired(_licenseService.GetLicense().License))
            {
                Reset();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Expired after the day its entitlement ends (dates in UTC).
        /// </summary>
        public bool LicenseIsExpired(License license)
        {
            return DateTime.UtcNow.Date > license.ItsEntitlementExpiration.Date;
        }

        private static bool IsTimeLimited(License license)
        {
            return license.Type == License.LicenseTypeEnum.Subscription || license.Type == License.LicenseTypeEnum.Trial;
        }

        private bool HasInternetAccess()
        {
            return _internetConnectionChecker != null
                ? _internetConnectionChecker.IsConnected(null)
                : InternetConnectionChecker.IsConnected(null);
        }

        private void Reset()
        {
            _eventAggregator.GetEvent<InvalidRegistrationEvent>().Publish("License is not valid.");
        }
    }
}
