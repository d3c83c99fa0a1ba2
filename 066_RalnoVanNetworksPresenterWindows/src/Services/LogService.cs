using log4net;

namespace RalnoVan.NetworksPresenter.Windows.Services
{
    /// <summary>
    /// The networks presenter's log: Debug writes the message as given, Error fills format with args.
    /// </summary>
    public static class LogService
    {
        private static readonly ILog PresenterLog = LogManager.GetLogger("RalnoVan.NetworksPresenter");

        public static void Debug(string message)
        {
            PresenterLog.Debug(message);
        }

        public static void Error(string format, params object[] args)
        {
            PresenterLog.ErrorFormat(format, args);
        }
    }
}
