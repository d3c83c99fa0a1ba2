namespace RalnoVan.Inssider.Utility
{
    /// <summary>
    /// The debug log the capture-program launchers write to (the application's log4net log).
    /// </summary>
    public static class Log
    {
        public static void Debug(string format, params object[] args)
        {
            RalnoVan.Diagnostics.Log.Debug(string.Format(format, args));
        }
    }
}
