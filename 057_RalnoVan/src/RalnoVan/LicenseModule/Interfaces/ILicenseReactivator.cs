/*
 * Contract for an asynchronous attempt to reactivate a cached licence, which yields a licence.
 */
using RalnoVan.LicenseModule.Models;
using System.Threading.Tasks;

namespace RalnoVan.LicenseModule.Interfaces
{
    using License = RalnoVan.LicenseModule.Models.License;
    public interface ILicenseReactivator
    {
        Task<License> TryToReactivateAsync(License cachedLicense);
    }
}
