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
        /// Returns a completed Task, so a caller that awaits this continues at once; nothing was
        /// logged, so its result is false.
        /// </summary>
        public Task<bool> LogAppStoppedAsync(bool withError, IEnumerable<IAppDataCollector> collectors = null)
        {
            return Task.FromResult(false);
        }

        public Task LogAsync(string eventType, Dictionary<string, string> eventProperties = null, Dictionary<string, string> userProperties = null)
        {
            return Task.CompletedTask;
        }

        public void Use(IUnilyticsLoggerClient client, Dictionary<string, string> extraSessionData = null)
        {
        }
    }
}
