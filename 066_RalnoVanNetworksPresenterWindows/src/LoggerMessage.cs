namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// Log lines of the network presenter: a format filled with its arguments.
    /// </summary>
    internal static class LoggerMessage
    {
        public static string Get(string format, params object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }
    }
}
