/*
 * Contract for deriving a licence type from a specification of string-keyed integer features.
 */
using System;
using System.Collections.Generic;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.LicenseModule.Interfaces
{
    using License = RalnoVan.LicenseModule.Models.License;
    public interface ILicenseFeatureExtractor
    {
        /// <summary>
        /// The expiry date and an outcome code come back through the out parameters alongside the
        /// returned type.
        /// </summary>
        License.LicenseTypeEnum ExtractFeatures(Dictionary<string, int> spec, out DateTime expiration, out LicenseResponseEnum licenseResponseEnum);
    }
}
