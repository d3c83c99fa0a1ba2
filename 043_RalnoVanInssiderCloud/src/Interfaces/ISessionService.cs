/*
 * Defines a survey session service. It exposes the current site, its limits, the best bandwidth
 * and the user network activities. It creates sites and rooms, and it takes or removes room
 * snapshots. It sends snapshots asynchronously and finalizes or resets the session. Initialize
 * supplies the cache folder path, the unlimited flag, and the site and room limits.
 */
using System.Threading.Tasks;
using RalnoVan.Inssider.Cloud.Models;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.Inssider.Cloud.Interfaces
{
    public interface ISessionService
    {
        string ItsSiteName { get; }

        long? ItsSiteId { get; }

        SiteInfo ItsCurrentSite { get; set; }

        bool ItsUnlimited { get; }

        int ItsMaxRoomsPerSite { get; }

        bool ItsHasReachedMaxSitesFlag { get; }

        UserNetworkActivities ItsUserNetworkActivities { get; }

        Bandwidth ItsBestBandwidth { get; }

        string ItsAppVersion { get; set; }

        /// <summary>
        /// maxSites and maxRoomsPerSite default to 0 when the caller omits them.
        /// </summary>
        void Initialize( [NotNull] string cacheFolderPath, bool unlimited, int maxSites = 0, int maxRoomsPerSite = 0 );

        RoomSnapshot TakeSnapshot( Room room );

        void RemoveAllSnapshotsOfRoom( Room room );

        Task<bool> SendSnapshots();

        void FinalizeSession();

        void InitializeWithSelectedSite( [CanBeNull] SiteInfo siteInfo );

        Room CreateRoom( string roomName );

        SiteInfo CreateSite( string siteName );

        void SetLocalNetworkDetails( LocalNetworkDetails localNetworkDetails );

        void ResetSite( bool finalize );
    }
}
