using RalnoVan.UnilyticsLogger.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalnoVan.Inssider.Mac.Services
{
    /// <summary>
    /// Logger that records nothing; every member returns at once.
    /// </summary>
    public class FakeUnilyticsLogger : IUnilyticsLogger
    {        
        /// <summary>
        /// Returns a null Task rather than a completed one, so a caller that awaits this gets a
        /// NullReferenceException.
        /// </summary>
        public Task<bool> LogAppStoppedAsync(bool withError, IEnumerable<IAppDataCollector> collectors = null)
        {
            return null;
        }

        public Task LogAsync(string eventType, Dictionary<string, string> eventProperties = null, Dictionary<string, string> userProperties = null)
        {
            return null;
        }

        public void Use(IUnilyticsLoggerClient client, Dictionary<string, string> extraSessionData = null)
        {
        }
    }
}
