using RalnoVan.Provisioning.Models;

namespace RalnoVan.Tonic.Common.Interfaces
{
    /// <summary>
    /// What the signed-in account may use. The answers come from the program's sign-in and licence
    /// service; this interface decides nothing.
    /// </summary>
    public interface IAuthService
    {
        bool IsProUser { get; }

        bool IsSubscribed { get; }

        bool ShowPaidFeatures { get; }

        /// <summary>
        /// The signed-in user, or a guest.
        /// </summary>
        User ActiveUser { get; }

        IPrincipal GetCurrentPrincipal();

        bool IsFeatureEnabled();

        bool IsLicensePaymentActive();

        bool IsPaid();

        bool IsUserLicensed();
    }
}
