using System.Linq;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Inssider.Services;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.InssiderPro
{
    /// <summary>
    /// Chooses what App.OnStartup runs for the user the stored token gives: the product's bootstrapper only
    /// for a signed-in user with a paid subscription; otherwise null, and App shows the sign-in window
    /// (AuthenticationBootstrapper). A guest never gets the product.
    /// </summary>
    public static class ProProductSelector
    {
        /// <summary>
        /// Makes the first of the user's teams that holds a subscription the selected team, unless one is
        /// selected already. A guest has no teams, so nothing is selected for it.
        /// </summary>
        public static void SelectInssiderTeam([CanBeNull] User user)
        {
            if (user == null || user.ItsGuestFlag || user.ItsSelectedTeam != null)
                return;

            user.ItsSelectedTeam = user.Teams.FirstOrDefault(team => team.ItsSubscription != null);
        }

        /// <summary>
        /// The subscription tier the main screen places its views by (UserSubscriptionTier): Paid for a signed-in user
        /// whom the sign-in gives a paid subscription, else Free.
        /// </summary>
        public static void SetSubscriptionTier([CanBeNull] User user)
        {
            bool paid = user != null && !user.ItsGuestFlag && user.ItsPaidUserFlag;
            UserSubscriptionTier.ItsTier = (int)(paid ? SubscriptionTier.Paid : SubscriptionTier.Free);
        }

        /// <summary>
        /// The product's bootstrapper for a signed-in, paid user whose trial has not ended, with the sign-in
        /// service that gave the user; null for a guest, an unpaid user or an ended trial (the sign-in gate
        /// then decides).
        /// </summary>
        [CanBeNull]
        public static Bootstrapper AuthorizedProduct([NotNull] AuthenticationService<User> authService, [CanBeNull] User user, bool trialEnded)
        {
            if (user == null || user.ItsGuestFlag || !user.ItsPaidUserFlag || trialEnded)
                return null;

            return new ProBootstrapper(authService, user);
        }
    }
}
