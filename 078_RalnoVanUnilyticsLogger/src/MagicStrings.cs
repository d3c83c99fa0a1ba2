/*
 * Holds shared constant strings: two deprecated key names, the Amplitude HTTP API endpoint, names
 * for app and connectivity events, and the key under which an event's type is stored.
 */
using System;

namespace RalnoVan.UnilyticsLogger;

public static class MagicStrings
{
    /// <summary>
    /// Any use of this constant raises a build warning with this message.
    /// </summary>
    [Obsolete("This is ambiguous and unnecessary. Avoid composing and injecting it. See EyePA's bootstrapper class on how to use Unilytics module without this key.")]
    public const string API_URL = "API_URL";

    [Obsolete("This is ambiguous and unnecessary. Avoid composing and injecting it. See EyePA's bootstrapper class on how to use Unilytics module without this key.")]
    public const string API_KEY = "API_KEY";

    public const string AMPLITUDE_API_URL = "https://api.amplitude.com/httpapi";

    public const string APP_STARTED_EVENT = "app_started";

    public const string APP_STOPPED_EVENT = "app_stopped";

    /// <summary>
    /// This is a key name, not an event, unlike the other constants ending in _EVENT.
    /// </summary>
    public const string EVENT_TYPE_KEY = "event_type";

    public const string INTERNET_AVAILABLE_EVENT = "internet_available";
}
