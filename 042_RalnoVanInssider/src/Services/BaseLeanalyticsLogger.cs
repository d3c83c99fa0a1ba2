using System;
using System.Diagnostics;
using RalnoVan.Leanalytics.Interfaces;

namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// The analytics logger each platform exports. It holds no session of its own until one is
    /// given, and an exception is only written to the local trace.
    /// </summary>
    public abstract class BaseLeanalyticsLogger : ILeanalyticsLogger
    {
        public ISession ItsSession { get; protected set; }

        public virtual void LogException(Exception exception)
        {
            if (exception != null)
            {
                Trace.TraceError("{0}", exception);
            }
        }

        public void Dispose()
        {
            ItsSession?.Dispose();
            ItsSession = null;
        }
    }
}
