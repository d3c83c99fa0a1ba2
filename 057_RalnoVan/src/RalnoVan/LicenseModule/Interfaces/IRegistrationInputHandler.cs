/*
 * Contract for a registration front end: it is initialised with application info, starts
 * registration, reads the cached licence and handles an expired genuine grace period.
 */
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.LicenseModule.Interfaces
{
    using License = RalnoVan.LicenseModule.Models.License;
    public interface IRegistrationInputHandler
    {
        License GetCachedLicense();

        void Initialize(ApplicationRegistrationInfo registrationInfo);

        void StartRegistrationProcess();

        void ProcessGenuineGracePeriodExpired();
    }
}
