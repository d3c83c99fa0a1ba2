using System.Threading.Tasks;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.LicenseModule.Interfaces
{
    /// <summary>
    /// The calls the license service makes on the interaction service.
    /// </summary>
    public partial interface ILicenseInteractionService
    {
        void SetApplicationName(string applicationName);

        void SetApplicationVersion(string applicationVersion);

        void SetDataFilePath(string dataFilePath);

        /// <summary>
        /// Reads the cached license as it stands now.
        /// </summary>
        LicenseResponse TryToSetLicenseToCorrectValue();

        /// <summary>
        /// Checks that the activation is genuine; deciding to deactivate is left to the caller.
        /// </summary>
        LicenseResponseEnum DeactivateIfNotGenuine();

        Task<LicenseResponse> Register(UserRegistrationInfo info);

        /// <summary>
        /// Registers the key with the licence host alone, without the remote registration steps.
        /// </summary>
        Task<LicenseResponse> RegisterOffline(UserRegistrationInfo info);
    }
}
