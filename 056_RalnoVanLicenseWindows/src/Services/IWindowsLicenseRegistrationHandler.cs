/*
 * Declares the license registration contract for Windows: initialize with registration info, start
 * registration with or without a validator, read cached license data, show error dialogs, and
 * check an enterprise key at a registry path.
 */
using RalnoVan.LicenseModule.Models;
using System;
using RalnoVan.LicenseModule.Interfaces;

namespace RalnoVan.License.Windows.Services
{
    public interface IWindowsLicenseRegistrationHandler
    {
        LicenseModule.Models.License ItsCurrentLicense { get; }
        LicenseResponse ItsCurrentLicenseResponse { get; }
        /// <summary>
        /// This is the only settable property, so callers can change the expired state directly.
        /// </summary>
        bool ItsEntitlementExpiredFlag { get; set; }

        void Initialize(ApplicationRegistrationInfo registrationInfo);
        LicenseResponse GetCachedLicenseResponse();
        LicenseModule.Models.License GetCachedLicense();
        void StartRegistrationProcess();
        void StartRegistrationProcess(ILicenseValidator validator);
        void ShowLicensingErrorMessageDialog(string errorMessage);

        /// <summary>
        /// The false argument makes callers get a warning rather than a build error.
        /// </summary>
        [Obsolete("Use TryVerifyEnterpriseKeyFromRegistry instead", false)]
        void LookForEnterpriseKeyInRegistry(string regPath);

        void TryVerifyEnterpriseKeyFromRegistry(string regPath);
    }
}
