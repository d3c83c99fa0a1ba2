// Stand-in for Prism 4 (not served by any registry here): the logger the bootstrapper hands to its services.
using System.Diagnostics;

namespace Microsoft.Practices.Prism.Logging
{
    public enum Category
    {
        Debug,
        Exception,
        Info,
        Warn
    }

    public enum Priority
    {
        None,
        High,
        Medium,
        Low
    }

    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }

    /// <summary>The bootstrapper's logger: writes to <see cref="Trace"/>.</summary>
    internal sealed class TraceLogger : ILoggerFacade
    {
        public void Log(string message, Category category, Priority priority)
        {
            Trace.WriteLine(string.Format("{0} ({1}): {2}", category, priority, message));
        }
    }
}
