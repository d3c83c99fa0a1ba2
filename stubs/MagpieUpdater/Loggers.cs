// Stand-in for MagpieUpdater (not served by any registry here): the loggers the updater reports to.
using MagpieUpdater.Models;

namespace MagpieUpdater.Interfaces
{
    public interface IDebuggingInfoLogger
    {
        void Log(string message);
    }
}

namespace MagpieUpdater.Services
{
    /// <summary>Analytics of update events; the project derives its own and overrides these.</summary>
    public class AnalyticsLogger
    {
        public virtual void LogUserSkipsUpdate(Channel channel)
        {
        }

        public virtual void LogUpdateAvailable(Channel channel)
        {
        }
    }
}
