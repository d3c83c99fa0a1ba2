using System;

namespace RalnoVan.Inssider.Windows.Services
{
    /// <summary>
    /// Exception text for the services' logs.
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>
        /// The exception's type and message only, without the stack trace and its file paths.
        /// </summary>
        public static string Cleanse(this Exception exception)
        {
            return exception.GetType().Name + ": " + exception.Message;
        }
    }
}
