/*
 * Describes one capture adapter by device index, rank and scanner-only flag, passing its name to
 * the base class; every instance starts marked as supporting 802.11ax.
 */
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.Capture.PcapReader.Models
{
    public partial class CyrobexAdapterInfo : BaseAdapterInfo
    {
        #region Constructors

        public CyrobexAdapterInfo(int deviceIndex, string name, int rank, bool scannerOnlyMode = false) : base(name)
        {
            ItsDeviceIndex = deviceIndex;
            ItsRank = rank;
            ItsScannerOnlyMode = scannerOnlyMode;
            ItsSupport80211ax = true;
        }

        #endregion

        #region Properties
        public int ItsDeviceIndex { get; set; }

        /// <summary>
        /// The constructor does not set this, so it keeps its default until assigned.
        /// </summary>
        public Channel ItsChannel { get; set; }

        public int ItsRank { get; set; }

        public bool ItsScannerOnlyMode { get; set; }

        #endregion
    }
}
