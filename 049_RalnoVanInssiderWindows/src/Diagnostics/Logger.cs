namespace RalnoVan.Inssider.Windows
{
    /// <summary>
    /// The log the capture-program launchers write their failures to (the program's structured log).
    /// </summary>
    internal static class Logger
    {
        internal static void Log(string format, params object[] args)
        {
            LogHelper.Logger.Warning(string.Format(format, args));
        }
    }
}
