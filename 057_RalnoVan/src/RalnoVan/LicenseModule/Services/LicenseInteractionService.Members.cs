using System.Threading.Tasks;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.LicenseModule.Services
{
    /// <summary>
    /// The license service's calls, each joined to the member of this service that does the work.
    /// </summary>
    public partial class LicenseInteractionService
    {
        public void SetApplicationName(string applicationName)
        {
            _ralnovanLicenseActivator.ProductName = applicationName;
        }

        public void SetApplicationVersion(string applicationVersion)
        {
            ItsAppVersionGuid = applicationVersion;
        }

        public void SetDataFilePath(string dataFilePath)
        {
            ItsDatFileName = dataFilePath;
        }

        public LicenseResponse TryToSetLicenseToCorrectValue()
        {
            return GetCachedLicense();
        }

        public LicenseResponseEnum DeactivateIfNotGenuine()
        {
            return CheckGenuineLicense();
        }

        public Task<LicenseResponse> Register(UserRegistrationInfo info)
        {
            return PerformRemoteRegistrationAsync(info);
        }

        /// <summary>
        /// The key is activated on a pool thread; the answer pairs the host's outcome with the
        /// cached license read afterwards.
        /// </summary>
        public async Task<LicenseResponse> RegisterOffline(UserRegistrationInfo info)
        {
            LicenseResponseEnum licenseResponse = await Task.Factory.StartNew(() =>
            {
                _ralnovanLicenseActivator.SetCachedEmailAndUserDataValue(ItsAppVersionGuid, ItsDatFileName);
                return ActivateBaseLicense(info.ProductKey);
            });

            return new LicenseResponse(licenseResponse, GetCachedLicense().License);
        }
    }
}
