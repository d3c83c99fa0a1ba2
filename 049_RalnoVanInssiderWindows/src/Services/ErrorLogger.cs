using System.Diagnostics;

namespace RalnoVan.Inssider.Windows.Services
{
    /// <summary>
    /// Writes an error line to the program's trace log.
    /// </summary>
    public static class ErrorLogger
    {
        public static void Log(string format, params object[] args)
        {
            Trace.TraceError(format, args);
        }
    }
}
