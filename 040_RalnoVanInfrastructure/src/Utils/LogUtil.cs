using System;
using RalnoVan.Diagnostics;

namespace RalnoVan.Infrastructure.Utils
{
    /// <summary>
    /// Short logging calls for code that reports a failure and carries on.
    /// </summary>
    public static class LogUtil
    {
        public static void Error(string message, Exception exception)
        {
            Log.Error(message, exception);
        }
    }
}
