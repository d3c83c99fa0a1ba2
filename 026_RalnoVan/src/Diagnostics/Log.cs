using System;
using log4net;

namespace RalnoVan.Diagnostics
{
    /// <summary>
    /// Application-wide log4net shortcuts: D, I and F write format filled with args at Debug,
    /// Info and Fatal level.
    /// </summary>
    public static class Log
    {
        private static readonly ILog AppLog = LogManager.GetLogger("RalnoVan");

        public static void D(string format, params object[] args)
        {
            AppLog.DebugFormat(format, args);
        }

        public static void I(string format, params object[] args)
        {
            AppLog.InfoFormat(format, args);
        }

        public static void F(string format, params object[] args)
        {
            AppLog.FatalFormat(format, args);
        }

        public static void Debug(object message)
        {
            AppLog.Debug(message);
        }

        public static void Verbose(object message)
        {
            AppLog.Logger.Log(typeof(Log), log4net.Core.Level.Verbose, message, null);
        }

        public static void Info(object message)
        {
            AppLog.Info(message);
        }

        public static void Warn(object message, Exception exception)
        {
            AppLog.Warn(message, exception);
        }

        public static void Error(object message, Exception exception)
        {
            AppLog.Error(message, exception);
        }

        public static void Error(string format, params string[] args)
        {
            if (args.Length == 0)
            {
                AppLog.Error(format);
            }
            else
            {
                AppLog.ErrorFormat(format, args);
            }
        }

        public static void Fatal(object message, Exception exception)
        {
            AppLog.Fatal(message, exception);
        }
    }
}
