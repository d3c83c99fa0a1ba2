using System.Collections.Generic;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using RalnoVan.LicenseModule.Services;

namespace RalnoVan.LicenseModule
{
    using License = RalnoVan.LicenseModule.Models.License;
    /// <summary>
    /// Reads the cached license through the activator and sets its feature list.
    /// </summary>
    internal static class Functions
    {
        internal static LicenseResponse GetCachedFeatures(RalnoVanLicenseActivator activator, string cachedProductKey, ILicenseFeatureExtractor featureExtractor)
        {
            return activator.GetCachedLicense(cachedProductKey, featureExtractor);
        }

        internal static void UpdateWithCurrentFeatures(License license, List<string> features)
        {
            license.ItsFeatures = features;
        }
    }
}
