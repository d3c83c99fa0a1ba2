using RalnoVan.LicenseModule.Models;
using RalnoVan.LicenseModule.Services;

namespace RalnoVan.LicenseModule
{
    /// <summary>
    /// The two licence-host steps the interaction service runs through the activator.
    /// </summary>
    internal static class TurboActivateHelper
    {
        /// <summary>
        /// Activates the given key. Without a key nothing is sent to the licence host and the key
        /// is reported invalid.
        /// </summary>
        internal static LicenseResponseEnum ActivateBaseLicense(RalnoVanLicenseActivator activator, string productKey)
        {
            if (string.IsNullOrWhiteSpace(productKey))
            {
                return LicenseResponseEnum.InvalidProductKey;
            }

            return activator.ActivateWithProductKey(productKey);
        }

        internal static LicenseResponseEnum CheckGenuineLicense(RalnoVanLicenseActivator activator)
        {
            return activator.DoGenuineCheck();
        }
    }
}
