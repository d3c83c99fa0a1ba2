/*
 * Declares the contract for checking an enterprise licence's validity and its expiry as two
 * separate calls.
 */
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.LicenseModule.Interfaces
{
    using License = RalnoVan.LicenseModule.Models.License;
    public interface IEnterpriseRegistrationHandler
    {
        bool Verify(License license);

        bool LicenseIsExpired(License license);
    }
}
