using Newtonsoft.Json;

namespace RalnoVan.Cloud.Models
{
    /// <summary>
    /// The site map and floor plan the room lies on, which its snapshots carry; not sent.
    /// </summary>
    public partial class Room
    {
        [JsonIgnore] public long? SiteMapId { get; set; }
        [JsonIgnore] public long? FloorPlanId { get; set; }
    }
}
