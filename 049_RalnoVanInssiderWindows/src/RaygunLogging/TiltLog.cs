namespace RalnoVan.RaygunLogging
{
    /// <summary>
    /// The log the Windows services write their warnings to: the program's log4net log.
    /// </summary>
    public static class TiltLog
    {
        private static readonly log4net.ILog ItsLog = log4net.LogManager.GetLogger(typeof(TiltLog));

        public static void Warning(string format, params object[] args)
        {
            ItsLog.WarnFormat(format, args);
        }
    }
}
