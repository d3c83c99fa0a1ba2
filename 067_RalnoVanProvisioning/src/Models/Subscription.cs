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
    }
}
