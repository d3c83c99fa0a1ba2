using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Provisioning.Models
{
    /// <summary>
    /// The signed-in user, or a guest when no valid token was found. Built by
    /// <see cref="RalnoVan.Provisioning.Services.UserFactory{T}"/>.
    /// </summary>
    public class User
    {
        /// <summary>
        /// The raw token the user was built from; null for a guest.
        /// </summary>
        [CanBeNull]
        public string ItsToken { get; internal set; }

        /// <summary>
        /// True only for a user built from a validated token.
        /// </summary>
        public virtual bool ItsAuthenticatedFlag => !string.IsNullOrEmpty(ItsToken);

        /// <summary>
        /// True for a guest: a user built without a validated token.
        /// </summary>
        public bool ItsGuestFlag => !ItsAuthenticatedFlag;

        [CanBeNull]
        public string ItsEmail { get; internal set; }

        /// <summary>
        /// The name the start-up manager reads <see cref="ItsEmail"/> under.
        /// </summary>
        [CanBeNull]
        public string Email => ItsEmail;

        /// <summary>
        /// The user's name, from the token's "name" claim; null for a guest or a token without one.
        /// </summary>
        [CanBeNull]
        public string ItsFullName { get; internal set; }

        /// <summary>
        /// The name the profile menu reads <see cref="ItsFullName"/> under.
        /// </summary>
        [CanBeNull]
        public string FullName => ItsFullName;

        /// <summary>
        /// Whether the user may restart the program as administrator from the profile menu; false
        /// until the sign-in says so (nothing does here).
        /// </summary>
        public bool IsSuperUser { get; internal set; }

        /// <summary>
        /// The teams the user belongs to; empty for a guest.
        /// </summary>
        [NotNull]
        public Team[] Teams { get; internal set; } = new Team[0];

        [CanBeNull]
        public Team ItsSelectedTeam { get; set; }

        /// <summary>
        /// The name the profile menu reads <see cref="ItsSelectedTeam"/> under.
        /// </summary>
        [CanBeNull]
        public Team Team => ItsSelectedTeam;

        /// <summary>
        /// True for a user with a paid subscription; false for a guest and until the sign-in says so.
        /// </summary>
        public bool ItsPaidUserFlag { get; internal set; }

        /// <summary>
        /// True for a user on a trial (the main window's title then says so); nothing sets it yet.
        /// </summary>
        public bool ItsInTrialFlag { get; internal set; }

        /// <summary>
        /// True when the user's teams include at least one.
        /// </summary>
        public bool ItsSupportsTeams => Teams.Length > 0;

        /// <summary>
        /// True only for a signed-in user with a paid subscription; a guest or an unpaid user is
        /// never authorized. Every caller passes false for the flag, and nothing shows what true
        /// would add, so it grants nothing more.
        /// </summary>
        public bool IsAuthorizedForProduct(bool flag)
        {
            return ItsAuthenticatedFlag && ItsPaidUserFlag;
        }

        public bool IsLoggedIn()
        {
            return ItsAuthenticatedFlag;
        }

        /// <summary>
        /// The credential the cloud calls send for this user; null for a guest.
        /// </summary>
        [CanBeNull]
        public string GetUserCookie()
        {
            return ItsToken;
        }

        /// <summary>
        /// The credential the site-snapshot calls send for this user (its token); null for a guest.
        /// </summary>
        [CanBeNull]
        public string ItsLambdaPayload => ItsToken;

        /// <summary>
        /// True only for a signed-in, paid user whose selected team's subscription holds a
        /// snapshot entitlement; a guest or a team without one never has the location service.
        /// </summary>
        public bool IsLocationServiceEnabled =>
            ItsAuthenticatedFlag && ItsPaidUserFlag && ItsSelectedTeam?.ItsSubscription?.ItsEntitlements?.ItsSnapShotEntitlement != null;
    }
}
