using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.Properties;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Inssider.Services;
using RalnoVan.Leanalytics;
using RalnoVan.License.Windows.Services;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Winssider.ViewModels;

namespace RalnoVan.Winssider.Services
{
    /// <summary>
    /// Encapsulates initialization code for this application.
    /// </summary>
    public abstract partial class BaseBootstrapper : Bootstrapper
    {
        /// <summary>
		/// Compose Leanalytics encryption keys
		/// </summary>
        protected abstract void ComposeAnalyticsKeys();

        /// <summary>
		/// Compose the loggers for the application
		/// </summary>
        protected abstract void ComposeLoggers();        
    }
}
