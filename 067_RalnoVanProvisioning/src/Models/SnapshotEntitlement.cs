namespace RalnoVan.Provisioning.Models
{
    /// <summary>
    /// The room-snapshot limits of a subscription: rooms per site and sites per team.
    /// </summary>
    public class SnapshotEntitlement
    {
        public int ItsMaxRoom { get; set; }

        public int ItsMaxSite { get; set; }

        /// <summary>
        /// True when neither limit applies.
        /// </summary>
        public bool ItsUnlimited { get; set; }
    }
}
