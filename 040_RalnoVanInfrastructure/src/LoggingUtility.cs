using System;

namespace RalnoVan.Infrastructure
{
    /// <summary>
    /// How an exception is written into a log message.
    /// </summary>
    public static class LoggingUtility
    {
        /// <summary>
        /// The exception's type, message and stack trace, with those of its inner exceptions.
        /// </summary>
        public static string GetDetailErrorMessage(Exception exception)
        {
            return exception.ToString();
        }
    }
}
