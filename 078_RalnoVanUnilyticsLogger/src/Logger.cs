using RalnoVan.Diagnostics;

namespace RalnoVan.UnilyticsLogger
{
    /// <summary>
    /// The log the analytics services write their failures to (the application log).
    /// </summary>
    internal static class Logger
    {
        public static void Err(string format, params object[] args)
        {
            Log.Error((object)string.Format(format, args), null);
        }
    }
}
