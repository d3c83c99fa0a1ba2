/*
 * Decides whether a license is still valid, with a connected license server as a fallback. Verify
 * first swaps an enterprise machine or user license for one re-extracted after registering the
 * enterprise key. It passes on anything that is not a subscription or trial license. An expired
 * subscription or trial license goes to TryLicenseServerVerify, which needs internet access and
 * runs only once per instance. Every failed path calls Reset, which publishes
 * InvalidRegistrationEvent and opens the registration window through the injected handler. That
 * handler must be a WindowsLicenseRegistrationHandler.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using static RalnoVan.LicenseModule.Models.License;

namespace RalnoVan.License.Windows.Services
{
    using License = RalnoVan.LicenseModule.Models.License;

    /// <summary>
    /// Exported under both the interface and the concrete type, so importers of either contract
    /// receive this class.
    /// </summary>
    [Export(typeof(IEnterpriseRegistrationHandler))]
    [Export(typeof(EnterpriseRegistrationHandler))]
    public class EnterpriseRegistrationHandler : IEnterpriseRegistrationHandler
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ILicenseService _licenseService;
        private readonly BaseRegistrationHandler _licenseRegistrationHandler;
        private readonly string _enterpriseKeyRegistryPath;
        private readonly IInternetConnectionChecker _internetConnectionChecker;

        /// <summary>
        /// Set on the first server attempt and never cleared, so each instance contacts the license
        /// server at most once.
        /// </summary>
        private bool _verifyCalled;

        [ImportingConstructor]
        public EnterpriseRegistrationHandler(IEventAggregator eventAggregator,
                                             ILicenseService licenseService,
                                             BaseRegistrationHandler licenseRegistrationHandler,
                                             [Import("ENTERPRISE_REGISTRY_PATH_KEY")] string enterpriseKeyRegistryPath,
                                             [Import(AllowDefault = true)] IInternetConnectionChecker internetConnectionChecker)
        {
            _eventAggregator = eventAggregator;
            _licenseService = licenseService;
            _licenseRegistrationHandler = licenseRegistrationHandler;
            _enterpriseKeyRegistryPath = enterpriseKeyRegistryPath;
            _internetConnectionChecker = internetConnectionChecker;
        }

        /// <summary>
        /// Verifies the specified license with the <see cref="ConnectedLicenseManager" />.  Connected license manager can
        /// revoke a license from a specific user or machine.
        /// </summary>
        /// <param name="license">The license that is to be verified.</param>
        /// <returns>
        /// [<c>true</c>] if the license is valid; otherwise, [<c>false</c>].
        /// </returns>
        private bool TryLicenseServerVerify(License license)
        {
            // The offline check runs before the flag is set, so a later call made once the network
            // is available can still reach the server.
            if (!HasInternetAccess())
            {
                Reset();
                return false;
            }

            // Any later call returns false without contacting the server and without calling
            // Reset.
            if (_verifyCalled)
                return false;

            // attempt to validate using the connected license
            _verifyCalled = true;
            LicenseResponse response = ConnectedLicenseManager.Verify(_licenseService, license.ToLicenseKey());
            // The expiration tested here is the one in the server's response, not the one in the
            // license passed in.
            if (LicenseIsExpired(response.License))
            {
                Reset();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines if the user has internet access.
        /// </summary>
        private bool HasInternetAccess()
        {
            // The checker is imported with AllowDefault, so it may be null; the static helper
            // covers that case.
            return _internetConnectionChecker != null
                ? _internetConnectionChecker.HasInternetAccess(null)
                : InternetConnectionHelper.HasInternetAccess(null);
        }

        /// <summary>
        /// Reports that the license is not valid and shows the registration window.
        /// </summary>
        private void Reset()
        {
            // The registered group name is what the registration window receives as its message
            // text.
            var registeredOrgName = ConnectedLicenseManager.RegisteredGroup;
            Trace.WriteLine(registeredOrgName);

            _eventAggregator.GetEvent<InvalidRegistrationEvent>().Publish("License is not valid.");

            ShowRegistrationWindowWithErrorMessage(registeredOrgName);

            Trace.WriteLine(StringResolver.LookupString(36809));
        }


        /// <summary>
        /// Shows the registration window with error message.
        /// </summary>
        /// <param name="errorMsg">The error MSG.</param>
        protected virtual void ShowRegistrationWindowWithErrorMessage(string errorMsg)
        {
            ((WindowsLicenseRegistrationHandler)_licenseRegistrationHandler).ShowRegisterLicense(errorMsg);
        }

        /// <summary>
        /// Determines whether [is license expired] [the specified license].
        /// </summary>
        /// <param name="license">The license that is to be verified.</param>
        /// <returns>
        ///   <c>true</c> if [is license expired] [the specified license]; otherwise, <c>false</c>.
        /// </returns>
        public bool LicenseIsExpired(License license)
        {
            // A nonzero command-line adjustment replaces the rule below entirely, including its
            // added days. It compares full timestamps instead of dates.
            if (LicenseTimeHelper.HasCommandLineDuration())
                return LicenseTimeHelper.IsExpiredWithOffset(license);

            var utcNow = DateTime.UtcNow;
            var today = utcNow.Date;
            var expiryDate = license.Expiration;
            // Only the UTC date is compared, with a number of days from EmbeddedArrays added to
            // the expiration. With 0 added days and an expiration of the 10th at midnight, the
            // 10th passes and the 11th fails.
            return today > expiryDate.AddDays(EmbeddedArrays.GetDoubleAt(0));
        }

        /// <summary>
        /// Registers the enterprise license key.
        /// </summary>
        protected virtual void RegisterEnterpriseLicenseKey()
        {
            // The injected registry path itself is passed as the enterprise key argument.
            var enterpriseKey = _enterpriseKeyRegistryPath;

            ((WindowsLicenseRegistrationHandler)_licenseRegistrationHandler).RegisterEnterpriseLicenseKey(enterpriseKey);
        }

        /// <summary>
        /// Verifies the specified license.
        /// </summary>
        /// <param name="license">The license that is to be verified.</param>
        /// <returns>
        ///   <c>true</c> if the specified license is valid; otherwise <c>false</c>.
        /// </returns>
        public bool Verify(License license)
        {
            var licenseType = license.Type;
            // After the key is registered, the extracted license replaces the argument, and its
            // type decides the time-limited check below.
            if (licenseType == LicenseTypeEnum.EnterpriseMachine || license.Type == LicenseTypeEnum.EnterpriseUser)
            {
                RegisterEnterpriseLicenseKey();
                license = _licenseRegistrationHandler.ExtractLicense();
            }

            // A valid time-limited license, or any other license type, returns true without
            // contacting the server.
            if (IsTimeLimitedLicenseExpired(license))
                return TryLicenseServerVerify(license);

            return true;
        }

        private bool IsTimeLimitedLicenseExpired(License license)
        {
            var licenseType = license.Type;
            // Only Subscription and Trial licenses have an expiration checked; every other type
            // counts as unexpired.
            if (licenseType == LicenseTypeEnum.Subscription || license.Type == LicenseTypeEnum.Trial)
                return LicenseIsExpired(license);

            return false;
        }
    }
} 
