using System;
using System.Collections.Generic;

namespace RalnoVan.Infrastructure.Interfaces
{
    /// <summary>
    /// Disposable, so it should be disposed when the logger is no longer needed.
    /// </summary>
    public interface IAnalyticsLogger : IDisposable
    {
        /// <summary>
        /// An IAnalyticsLogger is enabled if a key-pair was successfully pulled from the configuration file on contstruction.
        /// This allows us to indicate whether the calls to LogEvent() can succeed or not
        /// </summary>
        bool ItsEnabledFlag { get; }

        /// <summary>
        /// Logs the specified pairs of string=>value.
        /// Because all the data is sent in a nice string array, it is best to follow the List of paramters here: http://www.analyticsbreakdown.com/google-analytics-parameters/
        /// Also, there must be at least 4 pairs. Other Required fields are v, tid, cid, and t.
        /// Please refer to https://developers.google.com/analytics/devguides/collection/protocol/v1/parameters
        /// * v = protocol version
        /// * tid = tracking ID
        /// * cid = clientID
        /// * t = hit type
        /// For example, many times the "Au" param will be set to one of those values below:
        /// * Analytics.ApplicationName
        /// * Analytics.ApplicationVersion
        /// * Analytics.ApplicationTags
        /// * Analytics.Category
        /// * Analytics.DataSetTitle
        /// </summary>
        /// <param name="dataPairs">Data pairs - a dictionary since that data structure lends itself nicely
        /// to key-value pairs. This is a format that is consistent with implementations of IAdapter</param>
        void LogEvent(Dictionary<string, object> dataPairs, string[] tags = null);

        /// <summary>
        /// Log an exception
        /// </summary>
        void LogException(Exception exception);
    }
}
