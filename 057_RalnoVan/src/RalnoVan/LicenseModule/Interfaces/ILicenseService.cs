/*
 * Top-level licence contract: it takes application registration info through Initialize, registers
 * asynchronously or silently with a key, fetches or deactivates the licence, and exposes the
 * current response.
 */
using System.Threading.Tasks;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.LicenseModule.Interfaces
{
    public partial interface ILicenseService
    {
        LicenseResponse ItsCurrentLicenseResponse { get; set; }

        LicenseActivationResponseEnum DeactivateHard();

        LicenseActivationResponseEnum DeactivateIfNotGenuine();

        LicenseResponse GetLicense();

        void Initialize(ApplicationRegistrationInfo registrationInfo);

        Task<LicenseResponse> Register(UserRegistrationInfo info);

        LicenseResponse RegisterSilently(string key);

        [System.Obsolete("Use RegisterSilently instead, returns a LicenseResponse")]
        LicenseResponseEnum SilentRegister(string key);
    }
}
