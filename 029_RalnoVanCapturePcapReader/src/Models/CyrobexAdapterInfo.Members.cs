namespace RalnoVan.Capture.PcapReader.Models
{
    public partial class CyrobexAdapterInfo
    {
        /// <summary>
        /// Whether the adapter captures 802.11ax (HE) frames.
        /// </summary>
        public bool ItsSupport80211ax { get; set; }
    }
}
