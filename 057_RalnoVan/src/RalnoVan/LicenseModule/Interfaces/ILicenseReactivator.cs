using RalnoVan.LicenseModule.Models;
using System.Threading.Tasks;

namespace RalnoVan.LicenseModule.Interfaces
{
    /// <summary>
    /// Attempts to reactivate a cached license, returning the resulting license.
    /// </summary>
    public interface ILicenseReactivator
    {
        Task<License> TryToReactivateAsync(License cachedLicense);
    }
}
