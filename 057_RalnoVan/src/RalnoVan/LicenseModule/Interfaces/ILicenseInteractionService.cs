/*
 * Contract combining asynchronous registration and trial-extension calls with synchronous
 * cached-licence and genuineness checks, plus settable app version and data-file name properties.
 */
using RalnoVan.LicenseModule.Models;
using System.Threading.Tasks;

namespace RalnoVan.LicenseModule.Interfaces
{
    public partial interface ILicenseInteractionService
    {
        Task<LicenseResponse> PerformRemoteRegistrationAsync(UserRegistrationInfo userRegistrationInfo);

        LicenseResponse GetCachedLicense();

        LicenseResponseEnum CheckGenuineLicense();

        string ItsAppVersionGuid { get; set; }
        int ItsAppVersionId { get; set; }
        string ItsDatFileName { get; set; }

        Task<LicenseResponse> PerformOnlineTrialExtensionAsync(UserRegistrationInfo info);
    }
}
