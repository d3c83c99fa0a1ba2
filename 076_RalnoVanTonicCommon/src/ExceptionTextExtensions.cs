using System;

namespace RalnoVan.Tonic.Common
{
    /// <summary>
    /// The text the logs give an exception.
    /// </summary>
    public static class ExceptionTextExtensions
    {
        /// <summary>
        /// The exception's type, message and stack trace, with those of its inner exceptions.
        /// </summary>
        public static string ToCompleteString(this Exception exception)
        {
            return exception.ToString();
        }
    }
}
