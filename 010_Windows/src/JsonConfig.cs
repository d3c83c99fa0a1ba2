using Newtonsoft.Json;

/// <summary>
/// Shared Json.NET settings.
/// </summary>
internal static class JsonConfig
{
    public static readonly JsonSerializerSettings SerializerSettings;
}
