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

    /// <summary>
    /// The name the capture backend sends an event under (027 AdapterRankProviderService's unknown adapters).
    /// </summary>
    public static Task SendMessage(this IUnilyticsLogger logger, string eventType,
        Dictionary<string, string> eventProperties, Dictionary<string, string> userProperties)
    {
        return logger.LogAsync(eventType, eventProperties, userProperties);
    }

    /// <summary>
    /// Sends attributes of the user as an event under the given label: the user properties go
    /// with the event's own user properties, over the session's.
    /// </summary>
    public static Task SetCustomAttributes(this IUnilyticsLogger logger, string label,
        Dictionary<string, string> eventProperties, Dictionary<string, string> userAttributes)
    {
        return logger.LogAsync(label, eventProperties, userAttributes);
    }

    /// <summary>
    /// The name the capture-program launchers (049 LaunchEyePaService) log their events under.
    /// </summary>
    public static Task SendTelemetry(this IUnilyticsLogger logger, string eventType, Dictionary<string, string> eventProperties)
    {
        return logger.LogAsync(eventType, eventProperties, null);
    }
}
