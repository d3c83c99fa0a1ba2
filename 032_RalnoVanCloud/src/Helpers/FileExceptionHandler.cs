using System.Diagnostics;

namespace RalnoVan.Cloud.Helpers
{
    /// <summary>
    /// Logs file errors of the session cache, which carries on without the file.
    /// </summary>
    public static class FileExceptionHandler
    {
        public static void LogException(string format, object exception)
        {
            Trace.WriteLine(string.Format(format, exception));
        }
    }
}
