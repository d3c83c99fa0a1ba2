using System.Diagnostics;

namespace RalnoVan.Capture.PcapReader.Services
{
    /// <summary>
    /// Debug-build trace output of the capture readers: errors (e), warnings (w) and plain lines (llog).
    /// </summary>
    public static class DebugLog
    {
        [Conditional("DEBUG")]
        public static void e(string format, params object[] args)
        {
            Debug.WriteLine("E " + string.Format(format, args));
        }

        [Conditional("DEBUG")]
        public static void w(string format, params object[] args)
        {
            Debug.WriteLine("W " + string.Format(format, args));
        }

        [Conditional("DEBUG")]
        public static void llog(string format, params object[] args)
        {
            Debug.WriteLine(string.Format(format, args));
        }
    }
}
