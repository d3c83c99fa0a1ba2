using System;
using System.Diagnostics;

namespace RalnoVan.Winssider.Services
{
    /// <summary>
    /// Argument checks that trace their message before they throw.
    /// </summary>
    internal static class LogAndThrow
    {
        public static void IfNull(object value, string message)
        {
            if (value == null)
            {
                Trace.TraceError(message);
                throw new ArgumentNullException(nameof(value), message);
            }
        }
    }
}
