using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Cloud.Services
{
    public partial class SessionCacheService
    {
        /// <summary>
        /// Points the cache at one session: the session is named by its cache folder.
        /// </summary>
        public void InitializeSession([NotNull] string sessionId)
        {
            InitializeWithCacheFolderPath(sessionId);
        }
    }
}
