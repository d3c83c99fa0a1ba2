using System;
using System.Diagnostics;
using RalnoVan.Leanalytics.Interfaces;

namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// The analytics logger each platform exports. It holds no session of its own until one is
    /// given, and an exception is only written to the local trace.
    /// </summary>
    public abstract partial class BaseLeanalyticsLogger : ILeanalyticsLogger
    {
        public ISession ItsSession { get; protected set; }

        public virtual void LogException(Exception exception)
        {
            if (exception != null)
            {
                Trace.TraceError("{0}", exception);
                CollectExceptionInfo(exception);
            }
        }

        /// <summary>
        /// Puts the exception into the session where a platform's half collects it (the Mac build's:
        /// 003 BaseLeanalyticsLogger.Mac.cs).
        /// </summary>
        partial void CollectExceptionInfo(Exception exception);

        public void Dispose()
        {
            ItsSession?.Dispose();
            ItsSession = null;
        }
    }
}
