using Serilog;

namespace RalnoVan.Inssider.Windows.Logs
{
    /// <summary>
    /// The older name of the program's structured log (<see cref="LogHelper"/>), as the discovery services call it.
    /// </summary>
    internal static class Logs
    {
        internal static void Error(string message)
        {
            Log.Logger.Error(message);
        }

        internal static void Debug(string message)
        {
            Log.Logger.Debug(message);
        }
    }
}
