using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Threading;
using RalnoVan.Infrastructure.Services;
using RalnoVan.Infrastructure.Windows.Interfaces;

namespace RalnoVan.Infrastructure.Windows.Services
{
    /// <summary>
    /// This class catches any exceptions raised by the application and logs them to a file.
    /// </summary>
    [Export(typeof(ExceptionLogger))]
    [Export(typeof(DebugLoggerHandler))]
    public class ExceptionLogger : DebugLoggerHandler
    {
        /// <summary>
        /// The logging service will get constructed with an exportversion key of "ExceptionLogFilename", and this constant is tied to this handler and can get imported with the key.
        /// </summary>
        public const string LOG_FILENAME_KEY = "ExceptionLogFilename";

        /// <summary>
        /// Constant for the exportversion key and import key for company name.
        /// </summary>
        public const string COMPANY_NAME_KEY = "CompanyNameKey";

        /// <summary>
        /// Constant for the Default company name string.
        /// </summary>
        public const string DEFAULT_COMPANY_NAME = "RalnoVan, LLC";

        private readonly string companyName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionLogger"/> class.
        /// </summary>
        [ImportingConstructor]
        public ExceptionLogger([Import(ExceptionLogger.LOG_FILENAME_KEY)]string logFilename, [Import(ExceptionLogger.COMPANY_NAME_KEY,AllowDefault = true)]string companyName) : base(logFilename)
        {
            // AllowDefault lets the company name import be missing, and then it falls back to the
            // default name.
            this.companyName = companyName ?? ExceptionLogger.DEFAULT_COMPANY_NAME;

            // Hooks the current application's dispatcher, so Application.Current must exist when
            // this is constructed. Dispose removes the handler.
            Application.Current.DispatcherUnhandledException += this.handleDispatchExceptions;
        }

        private void handleDispatchExceptions(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            var qaservice = new QaService();
            // The handler never sets e.Handled, so after the error is posted the exception is
            // still treated as unhandled.
            qaservice.PostTaskQueue(e.Exception, this.companyName, this);
        }

        /// <summary>
        /// Dispose this instance.
        /// </summary>
        /// <param name="isDisposing">Is the instance disposing.</param>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Unsubscribing lets the application's event stop holding a reference to this
                // instance.
                Application.Current.DispatcherUnhandledException -= this.handleDispatchExceptions;
            }

            base.Dispose(isDisposing);
        }
    }
}
