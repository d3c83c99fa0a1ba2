/*
 * Contract for refreshing a licence: an asynchronous attempt, plus a forced refresh offered both
 * asynchronously and synchronously.
 */
using RalnoVan.LicenseModule.Models;
using System.Threading.Tasks;

namespace RalnoVan.LicenseModule.Interfaces
{
    using License = RalnoVan.LicenseModule.Models.License;
    public interface ILicenseRefresher
    {
        Task<License> TryToRefreshAsync(License license);

        Task<License> ForceRefreshAsync(License license);

        License ForceRefresh(License license);
    }
}
