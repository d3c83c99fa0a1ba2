using System;
using log4net;

namespace RalnoVan.Diagnostics
{
    /// <summary>
    /// A named log4net logger. Made from an owner object it takes the owner's full type name,
    /// from a string it takes that string. Where the messages go is log4net's configuration.
    /// </summary>
    public class Logger : IDisposable
    {
        private static readonly ILog SharedLog = LogManager.GetLogger(typeof(Logger));
        private readonly ILog _log;

        public Logger(string name)
        {
            _log = LogManager.GetLogger(string.IsNullOrEmpty(name) ? typeof(Logger).FullName : name);
        }

        public Logger(object owner)
            : this(owner == null ? null : owner.GetType().FullName)
        {
        }

        /// <summary>
        /// Writes format filled with args at Info level to the shared logger.
        /// </summary>
        public static void Log(string format, params object[] args)
        {
            SharedLog.InfoFormat(format, args);
        }

        /// <summary>
        /// Writes format filled with args at Error level to the shared logger.
        /// </summary>
        public static void Error(string format, params object[] args)
        {
            SharedLog.ErrorFormat(format, args);
        }

        public void Debug(object message)
        {
            _log.Debug(message);
        }

        public void Info(object message)
        {
            _log.Info(message);
        }

        public void Info(object message, Exception exception)
        {
            _log.Info(message, exception);
        }

        public void InfoFormat(string format, params object[] args)
        {
            _log.InfoFormat(format, args);
        }

        public void Warn(object message)
        {
            _log.Warn(message);
        }

        public void Warn(object message, Exception exception)
        {
            _log.Warn(message, exception);
        }

        public void Error(object message)
        {
            _log.Error(message);
        }

        public void Error(object message, Exception exception)
        {
            _log.Error(message, exception);
        }

        public void Fatal(object message, Exception exception)
        {
            _log.Fatal(message, exception);
        }

        /// <summary>
        /// Nothing is held open; log4net owns the appenders.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
