using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Provisioning.Models
{
    /// <summary>
    /// A team of the user; sites and sessions belong to its organization.
    /// </summary>
    public class Team
    {
        [CanBeNull]
        public string ItsTeamId { get; set; }

        public uint ItsOrganizationId { get; set; }

        [CanBeNull]
        public string ItsName { get; set; }

        /// <summary>
        /// The name the profile menu reads <see cref="ItsName"/> under.
        /// </summary>
        [CanBeNull]
        public string Name => ItsName;

        [CanBeNull]
        public Subscription ItsSubscription { get; set; }

        /// <summary>
        /// The id the cloud calls send for this team.
        /// </summary>
        public uint GetId()
        {
            return ItsOrganizationId;
        }

        /// <summary>
        /// The name the snapshot session reads <see cref="GetId"/> by.
        /// </summary>
        public uint ItsId => GetId();
    }
}
