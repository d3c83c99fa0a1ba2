using System;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.LicenseModule.Common
{
    /// <summary>
    /// The licence calls the registration handler makes on the settings and the network service.
    /// </summary>
    public static class LicenseSettingsExtensions
    {
        /// <summary>
        /// The grace information from the check-days and grace-length settings, each read under the
        /// name of its <see cref="AppSettingsKey"/>; an unset setting reads as 0.
        /// </summary>
        public static LicenseGraceInfo GetLicenseGraceInformation(this IAppSettingsAccessor sa, uint checkDaysKey, uint graceLengthKey)
        {
            uint checkDays = sa.ReadDefaultSetting<uint>(((AppSettingsKey)checkDaysKey).ToString());
            uint graceDays = sa.ReadDefaultSetting<uint>(((AppSettingsKey)graceLengthKey).ToString());
            return new LicenseGraceInfo(sa, checkDays, graceDays);
        }

#pragma warning disable 618
        public static bool IsInternetAvailable(this INetworkConnectionService service)
        {
            return service.IsInternetConnectionAvailable();
        }
#pragma warning restore 618

        /// <summary>
        /// Checks the connection every <paramref name="frequency"/>; the reason only names the caller in the log.
        /// </summary>
        public static void StartMonitoring(this INetworkConnectionService service, TimeSpan frequency, string reason)
        {
            Logger.Info("StartMonitoring {0} every {1}", reason, frequency);
            service.StartAsync(frequency);
        }

        public static void StopMonitoring(this INetworkConnectionService service)
        {
            service.Stop();
        }
    }
}
