using System.Globalization;
using Newtonsoft.Json;

namespace RalnoVan.Cloud.Models
{
    /// <summary>
    /// Where a site made on this machine lies, and its map, as the snapshot screen records them
    /// when it creates the site: the position is sent as the site's coordinates ("latitude,longitude").
    /// </summary>
    public partial class SiteInfo
    {
        private double _latitude;
        private double _longitude;

        [JsonIgnore]
        public double latitude
        {
            get => _latitude;
            set { _latitude = value; UpdateCoordinates(); }
        }

        [JsonIgnore]
        public double longitude
        {
            get => _longitude;
            set { _longitude = value; UpdateCoordinates(); }
        }

        [JsonIgnore]
        public object mapImage { get; set; }

        [JsonIgnore]
        public string mapFile { get; set; }

        private void UpdateCoordinates()
        {
            ItsSiteCoordinates = string.Format(CultureInfo.InvariantCulture, "{0},{1}", _latitude, _longitude);
        }
    }
}
