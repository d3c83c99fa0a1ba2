using Newtonsoft.Json;

namespace RalnoVan.Infrastructure
{
    /// <summary>
    /// JSON text of an object and back, with Newtonsoft.Json's default settings (the bottom
    /// notification's cache file).
    /// </summary>
    public static class JsonExtensions
    {
        public static T FromJson<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static string ToJson(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
