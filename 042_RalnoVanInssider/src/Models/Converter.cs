using Newtonsoft.Json;

namespace RalnoVan.Inssider.Models
{
    /// <summary>
    /// The one set of JSON settings that UserActionsReport reads and writes with.
    /// </summary>
    public static class Converter
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings();
    }
}
