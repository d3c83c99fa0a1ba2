using RalnoVan.Leanalytics.Interfaces;
using System;
using System.Linq;

namespace RalnoVan.Leanalytics.Helper.Interfaces
{
    /// <summary>
    /// Collects information about exceptions into an analytics session.
    /// </summary>
    public interface IAnalyticsExceptionLogger
    {
        /// <summary>
        /// Collect pertinent info from myself about this exception
        /// </summary>
        /// <param name="exception"></param>
        /// <param name="session"></param>
        void CollectExceptionInfo(Exception exception, ISession session);
    }
}
