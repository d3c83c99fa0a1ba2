using RalnoVan.LicenseModule.Models;

namespace RalnoVan.LicenseModule.Common
{
    /// <summary>
    /// Turns the cached license response into the license the registration handler shows.
    /// </summary>
    public static class LicenseHelper
    {
        /// <summary>
        /// The license the response carries; null when there is no response.
        /// </summary>
        public static Models.License CreateLicenseFromCachedLicenseResponse(LicenseResponse response)
        {
            return response == null ? null : response.License;
        }
    }
}
