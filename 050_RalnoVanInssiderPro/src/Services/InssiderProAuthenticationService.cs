using System.ComponentModel.Composition;
using RalnoVan.Provisioning.Models;
using RalnoVan.Tonic.Common.Interfaces;

namespace RalnoVan.InssiderPro.Services
{
    /// <summary>
    /// What the signed-in account may use, for the parts that ask (the network details, the adapter status, the
    /// start-up manager): this program's answer is the user its sign-in gave (App.OnStartup through
    /// AuthenticationService), whose paid subscription is its licence. Every answer is no until the sign-in says
    /// the user is signed in and paid.
    /// </summary>
    [Export(typeof(IAuthService))]
    public class InssiderProAuthenticationService : IAuthService
    {
        private readonly User user;

        [ImportingConstructor]
        public InssiderProAuthenticationService(User user)
        {
            this.user = user;
        }

        public User ActiveUser => user;

        public bool IsProUser => IsPaid();

        public bool IsSubscribed => IsLicensePaymentActive();

        public bool ShowPaidFeatures => IsLicensePaymentActive();

        /// <summary>
        /// This program's sign-in keeps no principal (no trial or plan of its own).
        /// </summary>
        public IPrincipal GetCurrentPrincipal()
        {
            return null;
        }

        /// <summary>
        /// A signed-in user whose subscription the sign-in found paid.
        /// </summary>
        public bool IsPaid()
        {
            return user != null && user.IsAuthorizedForProduct(false);
        }

        /// <summary>
        /// The paid subscription is this program's licence.
        /// </summary>
        public bool IsUserLicensed()
        {
            return IsPaid();
        }

        public bool IsLicensePaymentActive()
        {
            return IsPaid();
        }

        public bool IsFeatureEnabled()
        {
            return IsLicensePaymentActive();
        }
    }
}
