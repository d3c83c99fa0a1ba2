using System.Diagnostics;

namespace RalnoVan.Cloud.Helpers
{
    public static class DebugHelper
    {
        /// <summary>
        /// Writes to the debug output in debug builds only.
        /// </summary>
        [Conditional("DEBUG")]
        public static void WriteLine(string message)
        {
            Debug.WriteLine(message);
        }
    }
}
