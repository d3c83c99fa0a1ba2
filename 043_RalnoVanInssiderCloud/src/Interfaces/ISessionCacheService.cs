/*
 * Defines how finished sessions are cached under a folder and how cached events from earlier
 * sessions are sent later. Sending takes an optional auth token and a cancellation token, and
 * returns a bool result.
 */
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Inssider.Cloud.Models;
using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Inssider.Cloud.Interfaces
{
    public interface ISessionCacheService
    {
        void InitializeWithCacheFolderPath([NotNull] string cacheFolderPath);
        Task<bool> SendCachedEventsFromPreviousSessionsAsync([CanBeNull] string authToken, [NotNull] CancellationToken cancellationToken);

        void CacheSession([NotNull] Session session);

        int ItsCacheSendCancelMinutes { get; }
    }
}
