using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Services;

namespace RalnoVan.LicenseModule.Services
{
    using License = RalnoVan.LicenseModule.Models.License;
    /// <summary>
    /// It is exported under both the concrete type and the interface, so imports of either contract
    /// resolve to this class.
    /// </summary>
    [Export(typeof(LicenseRefresher))]
    [Export(typeof(ILicenseRefresher))]
    public class LicenseRefresher : ILicenseRefresher
    {
        private readonly Infrastructure.Interfaces.IRegistryIO _registryIO;
        private readonly BaseRegistrationHandler _registrationHandler;
        private readonly Infrastructure.Interfaces.INetworkConnectionService _networkConnectionService;
        private readonly string _licenseRegistryPath;

        /// <summary>
        /// Initializes a new instance of the LicenseRefresher class.
        /// </summary>
        /// <param name="registryIO">Registry I/O service for storing license data.</param>
        /// <param name="registrationHandler">Registration handler for activation and license operations.</param>
        /// <param name="licenseRegistryPath">Registry path for storing license data.</param>
        /// <param name="networkConnectionService">Network connection service for online/offline detection.</param>
        [ImportingConstructor]
        public LicenseRefresher(
            Infrastructure.Interfaces.IRegistryIO registryIO,
            BaseRegistrationHandler registrationHandler,
            [Import("STORED_LICENSE_REGISTRY_PATH")] string licenseRegistryPath,
            [Import(AllowDefault = true)] Infrastructure.Interfaces.INetworkConnectionService networkConnectionService = null)
        {
            _registryIO = registryIO;
            _registrationHandler = registrationHandler;
            _licenseRegistryPath = licenseRegistryPath;
            // When the container supplies no network service, the shared NetworkConnectionService
            // instance is used, so the online checks below never dereference null.
            _networkConnectionService = networkConnectionService ?? NetworkConnectionService.Instance;
        }

        /// <summary>
        /// Attempts to refresh the license if the network is online and the stored registry setting allows it.
        /// </summary>
        /// <param name="license">Current license to potentially refresh.</param>
        /// <returns>Task with refreshed license, or original license if no refresh needed/possible.</returns>
        public virtual async Task<License> TryToRefreshAsync(License license)
        {
            // Only attempt refresh if online
            if (!_networkConnectionService.IsOnline)
            {
                return license;
            }

            // Check if refresh is allowed by the stored registry setting
            var storedValue = _registryIO.ReadFromRegistry(_licenseRegistryPath, StringTableLoader.GetString(13268), RegistryType.LocalMachine);
            // Refresh goes ahead only on an exact, case-sensitive match. A missing value gives no
            // match unless the expected string is also missing, so the original license is
            // returned.
            if (!string.Equals(storedValue, StringTableLoader.GetString(13279)))
            {
                return license;
            }

            // Any value passed in as license is ignored on this path; the result always comes from
            // the registration handler.
            return await PerformRefreshInternalAsync();
        }

        /// <summary>
        /// Forces an immediate license refresh, bypassing the stored registry setting.
        /// </summary>
        /// <param name="license">License to potentially update.</param>
        /// <returns>Task with refreshed license.</returns>
        public async Task<License> ForceRefreshAsync(License license)
        {
            // Only attempt refresh if online (network check still applies)
            if (!_networkConnectionService.IsOnline)
            {
                return license;
            }

            return await PerformRefreshInternalAsync();
        }

        /// <summary>
        /// Forces an immediate, synchronous license refresh, bypassing the stored registry setting.
        /// </summary>
        /// <param name="license">License to potentially update.</param>
        /// <returns>Refreshed license, or the original license when offline.</returns>
        public License ForceRefresh(License license)
        {
            // Only attempt refresh if online (network check still applies)
            if (!_networkConnectionService.IsOnline)
            {
                return license;
            }

            // This runs on the caller's thread and blocks until the handler and the registry write
            // finish.
            return PerformRefresh();
        }

        /// <summary>
        /// Performs the actual license refresh on a background thread without any checks.
        /// </summary>
        private async Task<License> PerformRefreshInternalAsync()
        {
            // Task.Factory.StartNew runs PerformRefresh on the default scheduler, so the blocking
            // handler and registry calls stay off the caller's thread. ConfigureAwait(false) means
            // the continuation does not return to a captured UI context, which keeps a caller that
            // blocks on this task from deadlocking.
            var refreshedLicense = await Task.Factory.StartNew(PerformRefresh).ConfigureAwait(false);
            return refreshedLicense;
        }

        /// <summary>
        /// Performs the actual license refresh using the registration handler.
        /// </summary>
        /// <returns>Refreshed license.</returns>
        private License PerformRefresh()
        {
            // The license is applied before it is checked, so CheckLicense reports the state after
            // the re-apply. If either call throws, the refresh is never recorded in the registry,
            // and the exception reaches the caller (through the task for the async paths).
            _registrationHandler.ApplyLicense();
            var refreshedLicense = _registrationHandler.CheckLicense();

            // Record the refresh in the registry
            _registryIO.WriteToRegistry(_licenseRegistryPath, StringTableLoader.GetString(13271), 
                StringTableLoader.GetString(13273), RegistryType.LocalMachine);
            
            return refreshedLicense;
        }
    }
}
