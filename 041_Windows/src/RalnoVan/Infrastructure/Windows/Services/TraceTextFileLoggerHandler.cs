using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Reflection;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Services;
using RalnoVan.Infrastructure.Windows.Bootup;

namespace RalnoVan.Infrastructure.Windows.Services
{
    // Class for Logging to a plain text file.

    [Export]
    public partial class TraceTextFileLoggerHandler : LoggerHandler
    {
        /// <summary>
        /// Contract name under which the log file name must be exported for the importing
        /// constructor to resolve.
        /// </summary>
        public const string TRACE_LOG_FILENAME_KEY = "TraceLogFilename";
        private readonly string _appCompany;

        /// <summary>
        /// MEF builds this through the constructor and supplies the file name from the export named
        /// by TRACE_LOG_FILENAME_KEY.
        /// </summary>
        [ImportingConstructor]
        public TraceTextFileLoggerHandler(ApplicationInformationBase appInfoBase,
            [Import(TRACE_LOG_FILENAME_KEY)] string logFilename) : base(logFilename)
        {
            // The company attribute is kept to build the log path later in
            // GetDefaultTraceListener.
            _appCompany = appInfoBase.GetApplicationAttribute<AssemblyCompanyAttribute>().Company;
        }

        /// <summary>
        /// Adds a trace listener to the default output component.
        /// </summary>
        /// <param name="traceListener">Custom trace listener.</param>
        protected override void AddListener(TraceListener traceListener)
        {
            // Registers the base class's _traceListener with the process-wide Trace.Listeners, so
            // every Trace call in the process reaches it.
            Trace.Listeners.Add(_traceListener);
        }

        /// <summary>
        /// Gets the default trace listener for a Windows application.
        /// </summary>
        /// <returns>TraceListener object.</returns>
        protected override TraceListener GetDefaultTraceListener()
        {
            // The path is derived from the company name and this handler's runtime type name.
            return new TraceListenerTextFile(LogPath(_appCompany, GetType().Name));
        }
    }
}
