using System.ComponentModel.Composition;
using RalnoVan.Provisioning.Models;
using RalnoVan.Tonic.Common.Interfaces;

namespace RalnoVan.Monolith.Windows.Services {
    /// <summary>
    /// What the signed-in account may use, as far as this service has signed it in and checked its licence: until it
    /// has, every answer is no.
    /// </summary>
    public partial class RalnoVanAppAuthenticationService : IPartImportsSatisfiedNotification {
        /// <summary>
        /// The signed-in state reaches this service by composition: ProBootstrapper composes the user App.OnStartup's
        /// AuthenticationService built from the stored token (TonicTokenRepository) and that service. The user is
        /// authenticated when that user is signed in; no licence is checked here.
        /// </summary>
        public void OnImportsSatisfied() {
            _isAuthenticated = _user != null && _user.IsLoggedIn();
        }

        public User ActiveUser => _user;

        public bool IsProUser => IsPaid();

        public bool IsSubscribed => IsLicensePaymentActive();

        public bool ShowPaidFeatures => IsLicensePaymentActive();

        public IPrincipal GetCurrentPrincipal() => ItsPrincipal;

        /// <summary>
        /// A signed-in, paid account, signed in through this service.
        /// </summary>
        public bool IsPaid() => _isAuthenticated && _user != null && _user.IsAuthorizedForProduct(false);

        /// <summary>
        /// A licence this service has checked and found valid.
        /// </summary>
        public bool IsUserLicensed() => _isLicenseChecked && ItsLicense != null && ItsLicense.IsValid;

        public bool IsLicensePaymentActive() => IsPaid() || IsUserLicensed();

        public bool IsFeatureEnabled() => IsLicensePaymentActive();
    }
}
