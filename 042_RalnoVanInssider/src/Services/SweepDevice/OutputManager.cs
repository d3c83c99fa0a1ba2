namespace RalnoVan.Inssider.Services.SweepDevice
{
    /// <summary>
    /// The log 042 SweepDeviceStore writes its warnings and state changes to (the application's log).
    /// </summary>
    public static class OutputManager
    {
        public static void Info(string format, params object[] args)
        {
            RalnoVan.Diagnostics.Log.Info(string.Format(format, args));
        }

        public static void Warning(string format, params object[] args)
        {
            RalnoVan.Diagnostics.Log.Warn(string.Format(format, args), null);
        }
    }
}
