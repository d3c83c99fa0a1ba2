using RalnoVan.LicenseModule.Models;
using RalnoVan.LicenseModule.Services;

namespace RalnoVan.LicenseModule
{
    /// <summary>
    /// Values shared by the license services.
    /// </summary>
    internal static class Globals
    {
        /// <summary>
        /// Name of the switch-count entry in a feature map; the value is hidden, so this is an
        /// opaque key of its own.
        /// </summary>
        internal static string TurboIntValues { get { return "TurboIntValues"; } }

        /// <summary>
        /// With no product key cached there is no license to read: the answer is no license,
        /// key not found.
        /// </summary>
        internal static LicenseResponse LicenseResponseFromCachedEmailAndProductKey(RalnoVanLicenseActivator activator)
        {
            return LicenseResponse.NoLicense(LicenseResponseEnum.ProductKeyNotFound);
        }
    }
}
