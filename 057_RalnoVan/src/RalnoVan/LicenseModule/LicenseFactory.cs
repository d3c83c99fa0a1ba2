using RalnoVan.LicenseModule.Models;

namespace RalnoVan.LicenseModule
{
    using License = RalnoVan.LicenseModule.Models.License;
    /// <summary>
    /// Makes the license a read starts from before anything is known of it.
    /// </summary>
    internal static class LicenseFactory
    {
        /// <summary>
        /// A license of type None with no features, dates or registration.
        /// </summary>
        internal static License GetNewLicense()
        {
            return License.NoLicense();
        }
    }
}
