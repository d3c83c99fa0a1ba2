using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Provisioning.Models
{
    /// <summary>
    /// What a team's subscription entitles it to; null parts grant nothing.
    /// </summary>
    public class Entitlements
    {
        /// <summary>
        /// The room-snapshot limits; null when the subscription holds no snapshot entitlement.
        /// </summary>
        [CanBeNull]
        public SnapshotEntitlement ItsSnapShotEntitlement { get; set; }
    }
}
