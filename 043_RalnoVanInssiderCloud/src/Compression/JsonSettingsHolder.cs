/*
 * Holds one Newtonsoft.Json serializer settings object in a static readonly field.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Compression
{
    internal static class JsonSettingsHolder
    {
        public static readonly JsonSerializerSettings JsonSettings;
    }
}
