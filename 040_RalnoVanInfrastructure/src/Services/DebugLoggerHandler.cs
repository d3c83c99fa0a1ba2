/*
 * Specialises LoggerHandler to send trace output through Debug.Listeners, supplying a
 * DefaultTraceListener when the base asks for a default listener.
 */
namespace RalnoVan.Infrastructure.Services
{
    using System.Diagnostics;

    public class DebugLoggerHandler : LoggerHandler
    {
        public DebugLoggerHandler(
            string
                logFilename)
            : base(logFilename)
        {
        }

        protected override void AddListener(TraceListener traceListener) => Debug.Listeners.Add(_traceListener);

        protected override TraceListener GetDefaultTraceListener() => new DefaultTraceListener();
    }
}
