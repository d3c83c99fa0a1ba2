/*
 * Extension methods on a possibly null License answer the app's licensing questions: feature
 * access, update rights, whether the app may run, and the state of MetaCare coverage. Every method
 * checks for a null license first and gives a fixed answer for it, mostly false. The MetaCare
 * checks compare MetaCareExpiration with the current time or with the calling assembly's compiled
 * date. IsFull is built on Is, and MetaCareNeedsToBeAlerted uses IsFull, so all three share one
 * idea of which types count as a full license.
 */
using System;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.LicenseModule.Helpers
{
    using License = RalnoVan.LicenseModule.Models.License;
    public static class LicenseExtensions
    {
        public static bool SupportsFeature([CanBeNull] this License license, string featureKey)
        {
            if (license != null)
            {
                // A None license type skips the lookup and reports every feature as supported; any
                // other type, including Invalid and Trial, must have the key in Features.
                if (license.LicenseType != License.LicenseTypeEnum.None)
                {
                    return license.Features.ContainsKey(featureKey);
                }

                return true;
            }

            return false;
        }

        public static bool AllowsAppUpdates([CanBeNull] this License license)
        {
            if (license == null ||
                license.LicenseType == License.LicenseTypeEnum.None)
            {
                return false;
            }

            // Only None and Trial are refused, so Invalid and the Enterprise types all allow
            // updates.
            return license.LicenseType != License.LicenseTypeEnum.Trial;
        }

        public static bool MetaCareExpired([CanBeNull] this License license, DateTime dateTime)
        {
            if (license != null)
            {
                // The comparison is strict: at the exact expiration instant coverage is not yet
                // expired. A null license counts as expired.
                return dateTime > license.MetaCareExpiration;
            }

            return true;
        }

        public static bool MetaCareNeedsToBeAlerted([CanBeNull] this License license)
        {
            if (license == null || !license.IsFull())
            {
                return false;
            }

            var difference = license.MetaCareExpiration - DateTime.Now;
            // Already-expired coverage gives a negative difference, which also passes: expiring in
            // 1.5 days gives 1.5 and expired 10 days ago gives -10, both true, while 2.5 days
            // gives false.
            return difference.TotalDays <= 2;
        }

        public static bool IsMetaCareEntitled([CanBeNull] this License license)
        {
            // GetCallingAssembly names the assembly whose method called this one, so the build
            // date checked belongs to the caller and not to this helper.
            var callingAssembly = System.Reflection.Assembly.GetCallingAssembly();
            if (license != null && callingAssembly != null && callingAssembly.GetName() != null)
            {
                var compiledDate = callingAssembly.GetName().GetCompiledDate();
                // A build made any time before expiration, or up to 31 days after it, is entitled;
                // a build made 40 days after expiration gives 40 and is refused.
                return (compiledDate - license.MetaCareExpiration).TotalDays <= 31;
            }

            return false;
        }

        public static double MetaCareDaysRemaining([CanBeNull] this License license)
        {
            if (license != null)
            {
                var difference = license.MetaCareExpiration - DateTime.Now;
                // Goes negative once coverage has expired; a null license reports 31 days.
                return difference.TotalDays;
            }

            return 31;
        }

        public static bool CanUseApp([CanBeNull] this License license,
                                     [NotNull] IEnterpriseRegistrationHandler handler)
        {
            if (license == null)
            {
                return false;
            }

            var licenseType = license.LicenseType;

            // Only Enterprise types consult the handler; Trial needs days left, and Full or
            // ValidNoGraceBase rely on IsValid.
            switch (licenseType)
            {
                case License.LicenseTypeEnum.None:
                case License.LicenseTypeEnum.Invalid:
                    return false;
                case License.LicenseTypeEnum.Trial:
                    return license.ExpirationDaysRemaining > 0;
                case License.LicenseTypeEnum.Full:
                case License.LicenseTypeEnum.ValidNoGraceBase:
                    return license.IsValid;
                case License.LicenseTypeEnum.Enterprise:
                case License.LicenseTypeEnum.ValidNoGraceEnterprise:
                    return handler.Verify(license);
                default:
                    // Any enum value not listed above throws instead of silently allowing or
                    // denying use.
                    throw new Exception();
            }
        }

        public static bool Is([CanBeNull] this License license,
                              License.LicenseTypeEnum licenseType)
        {
            if (license != null)
            {
                return license.LicenseType == licenseType;
            }

            return false;
        }

        public static bool IsFull([CanBeNull] this License license)
        {
            if (license != null)
            {
                // ValidNoGraceBase counts as full together with Full, and MetaCareNeedsToBeAlerted
                // relies on this pair.
                return license.Is(License.LicenseTypeEnum.Full)
                    || license.Is(License.LicenseTypeEnum.ValidNoGraceBase);
            }

            return false;
        }
    }
}
