using RalnoVan.LicenseModule.Models;

namespace RalnoVan.LicenseModule.Interfaces
{
    /// <summary>
    /// The calls the registration handler makes on the license service.
    /// </summary>
    public partial interface ILicenseService
    {
        ApplicationRegistrationInfo RegistrationInfo { get; set; }

        /// <summary>
        /// The outcome of a genuine check against the licence host.
        /// </summary>
        LicenseActivationResponseEnum GetLicenseActivationResponseEnum();

        /// <summary>
        /// Reads the license the registration window shows.
        /// </summary>
        LicenseResponse SetCustomerInformationForUI();
    }
}
