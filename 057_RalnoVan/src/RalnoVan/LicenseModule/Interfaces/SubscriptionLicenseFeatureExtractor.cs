/*
 * Turns the online license state into a license type and expiration for subscription licenses.
 * ExtractFeatures asks TryToRetrieveTrueDateOnline for a date, and that method passes
 * TryToCaptureValidationState as a callback to the activator's
 * MustSendLicenseStateToServerIfNeeded, then reads the expiration feature's description. A parsed
 * date makes the license Full with that expiration. Anything else makes it Invalid with a default
 * expiration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.LicenseModule.Models;
using RalnoVan.LicenseModule.Services;

namespace RalnoVan.LicenseModule.Interfaces
{
    using License = RalnoVan.LicenseModule.Models.License;
    public class SubscriptionLicenseFeatureExtractor : ILicenseFeatureExtractor
    {
        private static readonly string ExpirationFeatureName = StringTableLoader.GetString(10077);

        /// <summary>
        /// The activator is supplied through MEF composition by the importing constructor and is
        /// shared by both private methods.
        /// </summary>
        private readonly RalnoVanLicenseActivator itsActivator;

        [ImportingConstructor]
        public SubscriptionLicenseFeatureExtractor(RalnoVanLicenseActivator ralnoVanLicenseActivator)
        {
            itsActivator = ralnoVanLicenseActivator;
        }

        /// <summary>
        /// The spec dictionary is not read; the result depends only on the activator.
        /// </summary>
        public License.LicenseTypeEnum ExtractFeatures(Dictionary<string, int> spec,
                                                       out DateTime expiration,
                                                       out LicenseResponseEnum licenseResponseEnum)
        {
            var retrievedDate = TryToRetrieveTrueDateOnline(out licenseResponseEnum);
            if (retrievedDate is DateTime)
            {
                expiration = (DateTime) retrievedDate;
                // A retrieved date overrides the response with Ok, even when the activator
                // reported InvalidLicense.
                licenseResponseEnum = LicenseResponseEnum.Ok;
                return License.LicenseTypeEnum.Full;
            }
            // On failure the response value is whatever the activator returned, so callers can
            // tell why no date was found.
            expiration = default(DateTime);
            return License.LicenseTypeEnum.Invalid;
        }

        private DateTime? TryToRetrieveTrueDateOnline(out LicenseResponseEnum licenseResponseEnum)
        {
            //the result of date should be #/#/#

            //not throwing here. setting to null and letting the calling method decide
            //in this case the license will not load
            var result = string.Empty;
            licenseResponseEnum = itsActivator.MustSendLicenseStateToServerIfNeeded(TryToCaptureValidationState);

            // The expiration feature is read only for Ok or InvalidLicense; any other response
            // leaves result empty and gives null.
            if (licenseResponseEnum == LicenseResponseEnum.Ok ||
                licenseResponseEnum == LicenseResponseEnum.InvalidLicense)
            {
                result = itsActivator.GetExpirationInfoOrLastTime(ExpirationFeatureName).ItsDescription;
            }

            if (string.IsNullOrEmpty(result))
            {
                return null;
            }

            // DateTime.Parse uses the current culture and throws FormatException if the
            // description is not a recognisable date.
            return DateTime.Parse(result);
        }

        /// <summary>
        /// Always reports Ok. When the current state is not Ok, it also asks the activator to
        /// capture the response time.
        /// </summary>
        private LicenseResponseEnum TryToCaptureValidationState()
        {
            var licenseReturnVal = itsActivator.CurrentLicenseState();
            if (licenseReturnVal != LicenseResponseEnum.Ok)
            {
                itsActivator.CaptureResponseTimeIfValid();
            }

            return LicenseResponseEnum.Ok;
        }
    }
}
