using log4net;

namespace RalnoVan.Infrastructure.Logging
{
    /// <summary>
    /// The log shared by services that have no logger of their own.
    /// </summary>
    public static class GlobalLogger
    {
        public static ILog Log { get; set; } = LogManager.GetLogger(typeof(GlobalLogger));
    }
}
