using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Provisioning.Models
{
    /// <summary>
    /// The subscription of a team.
    /// </summary>
    public class Subscription
    {
        [CanBeNull]
        public string ItsAccessGroupName { get; set; }

        /// <summary>
        /// What the subscription entitles the team to; null grants nothing.
        /// </summary>
        [CanBeNull]
        public Entitlements ItsEntitlements { get; set; }
    }
}
