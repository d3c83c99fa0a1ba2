namespace Chanalyzer
{
    /// <summary>
    /// The program's log settings: the level the command line (--ConfigLogLevel) asks for.
    /// </summary>
    public sealed class LogManager
    {
        public static LogManager Instance { get; } = new LogManager();

        private LogManager()
        {
        }

        /// <summary>
        /// The log level; 0 until the command line sets one (8 per step of ConfigLogLevel).
        /// </summary>
        public int LogLevel { get; set; }
    }
}
