using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Cloud.Services;

namespace RalnoVan.Cloud.WindowsTools
{
    /// <summary>
    /// The crash post-processor's one step: the sessions cached for the crashed session are sent
    /// on through the cache, tagged with the crash id.
    /// </summary>
    public static class PostProcessService
    {
        /// <summary>
        /// True when every cached session went through; false when one was kept or the wait for
        /// another upload run was cancelled.
        /// </summary>
        public static Task<bool> ProcessACrashAsync(SessionCacheService cacheService, string crashId, CancellationToken cancellationToken)
        {
            return cacheService.SendCachedEventsFromPreviousSessionsAsync(crashId, cancellationToken);
        }
    }
}
