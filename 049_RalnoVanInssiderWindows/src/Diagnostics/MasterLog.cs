namespace RalnoVan.Inssider.Windows
{
    /// <summary>
    /// The log the bottom notification writes its cache-file problems to (the program's structured log).
    /// </summary>
    internal static class MasterLog
    {
        internal static void Warn(string message)
        {
            LogHelper.Logger.Warning(message);
        }

        internal static void WarnFormat(string format, params object[] args)
        {
            LogHelper.Logger.Warning(string.Format(format, args));
        }
    }
}
