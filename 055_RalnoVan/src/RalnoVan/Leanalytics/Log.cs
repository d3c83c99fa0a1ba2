using Microsoft.Practices.ServiceLocation;
using RalnoVan.Leanalytics.Interfaces;

namespace RalnoVan.Leanalytics
{
    /// <summary>
    /// The program's analytics logger for a class that is not composed with it.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// The logger the program's container exports, asked from the service locator its bootstrapper set.
        /// </summary>
        public static ILeanalyticsLogger GetLeanalyticsLogger()
        {
            return ServiceLocator.Current.GetInstance<ILeanalyticsLogger>();
        }
    }
}
