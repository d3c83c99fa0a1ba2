/*
 * Exported to MEF both as its own type and as IAuthService, it gathers by import the services for
 * proxy setup, licensing (registration, reactivation, refresh and activation), events, analytics
 * and the registry, together with the authentication service and the user, and it exposes the
 * license, the user and the principal.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.License.Windows.Services;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using RalnoVan.LicenseModule.Services;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using IRegistryIO = RalnoVan.Infrastructure.Interfaces.IRegistryIO;

namespace RalnoVan.Monolith.Windows.Services {
    [Export(typeof(RalnoVanAppAuthenticationService))]
    [Export(typeof(IAuthService))]
    public partial class RalnoVanAppAuthenticationService : IAuthService {
        private const string APPLICATION_NAME = "RalnoVan App";
        private const string TURBO_ACTIVATE_DAT_FILE = "TurboActivateRalnoVanApp.dat";
        private const string TURBO_ACTIVATE_VERSION_GUID = "<TURBOACTIVATE_VERSION_GUID>";
        private bool _isInitialized;
        private bool _isAuthenticated;

        /// <summary>
        /// Lazy, so the proxy service is built only when Value is first read, not during
        /// composition.
        /// </summary>
        [Import]
        protected Lazy<IProxyConfigurationService> _proxyConfigurationService;
        [Import]
        internal IAppInfoBase appInfo;
        [Import]
        internal IEventAggregator eventAggregator;
        [Import]
        internal IUnilyticsLogger unilyticsLogger;
        [Import]
        internal IWindowsLicenseRegistrationHandler windowsRegistrationHandler;
        [Import]
        internal IRegistryIO registryIO;
        [Import]
        internal IEnterpriseRegistrationHandler enterpriseRegistrationHandler;
        [Import]
        internal ILicenseReactivator licenseReactivator;
        [Import]
        internal ILicenseRefresher licenseRefresher;
        [Import]
        internal RalnoVanLicenseActivator licenseActivator;
        /// <summary>
        /// Filled from the export that carries this contract name; composition fails if no such
        /// string export exists.
        /// </summary>
        [Import("STORED_LICENSE_REGISTRY_PATH")]
        private string _storedLicenseRegistryPath;
        private ApplicationRegistrationInfo _registrationInfo;
        /// <summary>
        /// Both imports ask for concrete types, so the container must export
        /// AuthenticationService&lt;User&gt; and User themselves, not only interfaces.
        /// </summary>
        [Import]
        private AuthenticationService<User> _authenticationService;
        [Import]
        private User _user;
        private bool _isLicenseChecked;
        private RalnoVan.LicenseModule.Models.License _license;

        public RalnoVan.LicenseModule.Models.License ItsLicense {
            get { return _license; }
            private set { _license = value; }
        }

        public User ItsUser => _user;

        /// <summary>
        /// Get-only, so it can be assigned only in a constructor or initializer.
        /// </summary>
        public IPrincipal ItsPrincipal { get; }
    }
}
