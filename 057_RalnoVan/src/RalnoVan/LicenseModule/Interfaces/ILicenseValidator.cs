/*
 * Contract that validates user registration info and returns a verification result.
 */
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.LicenseModule.Interfaces
{
    public interface ILicenseValidator
    {
        LicenseVerificationResult Validate(UserRegistrationInfo info);
    }
}
