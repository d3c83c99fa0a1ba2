namespace RalnoVan.Helper
{
    /// <summary>
    /// Writes a message to the log4net logger named after its source.
    /// </summary>
    public static class Logger
    {
        public static void Info(string message, string source)
        {
            using (var logger = new Diagnostics.Logger(source))
            {
                logger.Info(message);
            }
        }
    }
}
