using System.Threading.Tasks;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Cloud.Models;
using System.Threading;

namespace RalnoVan.Cloud.Interfaces
{
    /// <summary>
    /// Holds sessions that could not be sent and retries them in a later run.
    /// </summary>
    public interface ISessionCacheService
    {
        /// <summary>
        /// Must be called before caching or sending, since both need the folder.
        /// </summary>
        void InitializeWithCacheFolderPath([NotNull] string cacheFolderPath);

        /// <summary>
        /// Attempts to send cached snapshot data in a discreet background Task.
        /// </summary>
        /// <returns>True if any cached sessions were sent successfully</returns>
        Task<bool> SendCachedEventsFromPreviousSessionsAsync([CanBeNull] string authToken, [NotNull] CancellationToken cancellationToken);

        /// <summary>
        /// Stores the session in the cache folder so a later run can send it.
        /// </summary>
        void CacheSession([NotNull] Session session);

        /// <summary>
        /// This value cannot be changed.
        /// </summary>
        int ItsCacheSendCancelMinutes { get; }
    }
}
