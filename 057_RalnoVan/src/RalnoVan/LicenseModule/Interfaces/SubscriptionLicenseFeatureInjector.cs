/*
 * Adds a computed expiration feature to the basic feature list when the remote product details
 * lack one. It scans the remote features: an existing NleFeatureName ends the call unchanged, and
 * the SneFeatureName description becomes a month count. A start date comes from the
 * ReconProductFeatureName entry in the basic list, the months are added, and a new NleFeatureName
 * feature carrying the formatted date is appended. Missing data logs a warning, while unparseable
 * data logs and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.LicenseModule.Interfaces
{
    public class SubscriptionLicenseFeatureInjector : ILicenseFeatureInjector
    {
        private static readonly string ReconProductName = StringTableLoader.GetString(10074);
        private static readonly string NleFeatureName = StringTableLoader.GetString(10007);
        private static readonly string SneFeatureName = StringTableLoader.GetString(8362);
        private static readonly string ReconProductFeatureName = StringTableLoader.GetString(9209);
        private static readonly string CurrentCultureFormat = StringTableLoader.GetString(9164);

        public void InjectFeatures(List<Feature> basicFeatures,
                                   Tuple<string, RemoteDetails> productDetails)
        {
            RemoteDetails productDetailsRemoteDetails = productDetails.Item2;
            // ReconProductName is a sentinel meaning "no month count found"; the check below
            // compares against it.
            string productDetailsItem1 = ReconProductName;
            foreach (Feature feature in productDetailsRemoteDetails.ItsFeatureList)
            {
                if (feature.ItsFeatureName.Equals(NleFeatureName))
                {
                    return;
                }

                // When several entries match, the last one wins, because the loop keeps going.
                if (feature.ItsFeatureName.Equals(SneFeatureName))
                {
                    productDetailsItem1 = feature.ItsDescription;
                }
            }

            // A month-count description that happens to equal ReconProductName is also treated as
            // not found.
            if (productDetailsItem1.Equals(ReconProductName))
            {
                Trace.TraceWarning("{0} EXPECTED a product specific feature, could not find one!",
                                   GetType().Name);
                return;
            }

            // Without a matching basic feature, ReconProductName itself is parsed as the date
            // below.
            string productName = ReconProductName;
            foreach (Feature feature in basicFeatures)
            {
                if (!feature.ItsFeatureName.Equals(ReconProductFeatureName))
                {
                    continue;
                }

                productName = feature.ItsDescription;
                break;
            }

            try
            {
                var months = int.Parse(productDetailsItem1);
                var now = DateTime.Parse(productName);
                // AddMonths clamps the day, so a start on the 31st plus one month ending in a
                // 30-day month gives the 30th.
                var expiration = now.AddMonths(months);
                var malformedProductSpecificFeature = new Feature
                {
                    ItsFeatureName = NleFeatureName,
                    ItsDescription = expiration.ToString(CurrentCultureFormat)
                };
                // The caller's list is changed in place; nothing is returned.
                basicFeatures.Add(malformedProductSpecificFeature);
            }
            catch (Exception e)
            {
                Trace.TraceWarning("License Feature Injector could not parse product expires date, EXTERNAL IMPACT! {0}",
                                   e.ToString());
                // The exception is rethrown after logging, so a bad month count or date stops the
                // caller.
                throw;
            }
        }
    }
}
