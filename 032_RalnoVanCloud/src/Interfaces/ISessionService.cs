using RalnoVan.Cloud.Models;
using Bandwidth = RalnoVan.Inssider.Cloud.Models.Bandwidth;
using LocalNetworkDetails = RalnoVan.Inssider.Cloud.Models.LocalNetworkDetails;
using RoomSnapshot = RalnoVan.Inssider.Cloud.Models.RoomSnapshot;
using UserNetworkActivities = RalnoVan.Inssider.Cloud.Models.UserNetworkActivities;
using RalnoVan.Infrastructure.Properties;
using System.Threading.Tasks;

namespace RalnoVan.Cloud.Interfaces
{
    public interface ISessionService
    {
        string ItsSiteName { get; }
        long? ItsSiteId { get; }
        SiteInfo ItsCurrentSite { get; set; }
        /// <summary>
        /// Indicates unlimited use, see properties below
        /// </summary>
        bool ItsUnlimited { get; }
        /// <summary>
        /// Max number of rooms allowed per site (chart).
        /// </summary>
        int ItsMaxRoomsPerSite { get; }
        /// <summary>
        /// Set after sending a new site event that is prohibited due to the site limit.
        /// </summary>
        bool ItsHasReachedMaxSitesFlag { get; }
        UserNetworkActivities ItsUserNetworkActivities { get; }
        Bandwidth ItsBestBandwidth { get; }
        string ItsAppVersion { get; set; }
        
        /// <summary>
        /// Provides a way to communicate which of the valid BSSIDs (AccessPoints in NetworkDetails) were seen
        /// for a given DataPoint.
        /// </summary>
        int ItsBssidsSeenForQuery { get; set; }

        /// <summary>
        /// Paired with ItsBssidsSeenForQuery to give the seen count and the scan limit for one
        /// query.
        /// </summary>
        int ItsMaxScansForQuery { get; set; }

        /// <summary>
        /// Initializes the session and provides a folder path to cache session snapshots when the wifi info service call fails.
        /// </summary>
        /// <param name="cacheFolderPath">The path to the folder where cached snapshots will be stored.</param>
        /// <param name="unlimited">Whether or not the user has paid for an unlimited RalnoVan subscription.</param>
        /// <param name="maxSites">Max number of sites.</param>
        /// <param name="maxRoomsPerSite">Max number of rooms per site.</param>
        void Initialize([NotNull] string cacheFolderPath, bool unlimited, int maxSites = 0, int maxRoomsPerSite = 0);

        /// <summary>
        /// Take a snapshot of the network topology AccessPoints along with the local NetworkDetails
        /// </summary>
        RoomSnapshot TakeSnapshot(Room room);
        void RemoveAllSnapshotsOfRoom(Room room);

        /// <summary>
        /// Sends the aggregated snapshots of a Visit.
        /// </summary>
        Task<bool> SendSnapshots();
        /// <summary>
        /// When "Done" is clicked, this method needs to be called
        /// </summary>
        void FinalizeSession();
        /// <summary>
        /// A null site is accepted, leaving no site selected.
        /// </summary>
        void InitializeWithSelectedSite([CanBeNull] SiteInfo siteInfo);
        Room CreateRoom(string roomName);
        SiteInfo CreateSite(string siteName);
        /// <summary>
        /// The flag decides whether the session is finalized before the site is cleared.
        /// </summary>
        void ResetSite(bool finalize);
        void SetLocalNetworkDetails(LocalNetworkDetails localNetworkDetails);
    }
}
