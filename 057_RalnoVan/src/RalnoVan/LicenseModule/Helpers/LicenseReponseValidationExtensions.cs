/*
 * Decides from a server LicenseResponse whether the trial request and buy-now options are valid.
 * Both methods read License.LicenseType, so a non-null response must carry a non-null License.
 */
using System;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.LicenseModule.Helpers
{
    using License = RalnoVan.LicenseModule.Models.License;
    public static class LicenseReponseValidationExtensions
    {
        public static bool RequestingATrialIsValid(this LicenseResponse licenseResponse,
                                                   [CanBeNull] Uri requestATrialUri)
        {
            // With no response, the answer depends only on whether a trial URI exists.
            var isValid = requestATrialUri != null;
            if (licenseResponse != null)
            {
                var trialKeyReceived = licenseResponse.License.LicenseType == License.LicenseTypeEnum.Trial;
                var alreadyHaveTrial = licenseResponse.License.LicenseType == License.LicenseTypeEnum.Invalid;
                if (isValid)
                {
                    // A response marked Invalid is treated like a received trial key, so either
                    // outcome counts as valid when a trial URI exists.
                    return trialKeyReceived || alreadyHaveTrial;
                }

                return false;
            }

            return isValid;
        }

        public static bool BuyNowIsValid(this LicenseResponse licenseResponse)
        {
            if (licenseResponse != null)
            {
                // Buy-now is valid only when the response license type is None; a null response
                // gives false.
                return licenseResponse.License.LicenseType == License.LicenseTypeEnum.None;
            }

            return false;
        }
    }
}
