using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalnoVan.UnilyticsLogger.Interfaces;

/// <summary>
/// The name the Windows services log events under.
/// </summary>
public static class UnilyticsLoggerExtensions
{
    public static Task LogEvent(this IUnilyticsLogger logger, string eventType,
        Dictionary<string, string> eventProperties = null, Dictionary<string, string> userProperties = null)
    {
        return logger.LogAsync(eventType, eventProperties, userProperties);
    }
}
