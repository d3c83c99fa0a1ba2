namespace RalnoVan.Controller
{
    public partial class SweepDeviceDensityDataProcessor
    {
        /// <summary>
        /// The primary processor tallies the active session, the other one the inactive session.
        /// </summary>
        public bool IsPrimary { get => ItsActiveFlag; set => ItsActiveFlag = value; }
    }
}
