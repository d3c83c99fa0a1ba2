/*
 * JSON model of four network properties that Json.NET reads and writes under their JsonProperty
 * names (security, phy_types, bssids_seen, vendors) rather than under the C# property names.
 */
using Newtonsoft.Json;

namespace RalnoVan.Inssider.Models
{
    // Network info for the UserAction data field
    public class NetworkInfo
    {
        private string _security;
        private string _phyTypes;
        /// <summary>
        /// This is a non-nullable int, so it is written as bssids_seen with a value of 0 when never
        /// set, unlike the three string properties, which stay null until assigned.
        /// </summary>
        private int _bssidCount;
        private string _vendors;

        [JsonProperty("security")]
        public string ItsSecurity
        {
            get { return _security; }
            set { _security = value; }
        }

        [JsonProperty("phy_types")]
        public string ItsPhyTypes
        {
            get { return _phyTypes; }
            set { _phyTypes = value; }
        }

        [JsonProperty("bssids_seen")]
        public int ItsBssidCount
        {
            get { return _bssidCount; }
            set { _bssidCount = value; }
        }

        [JsonProperty("vendors")]
        public string ItsVendors
        {
            get { return _vendors; }
            set { _vendors = value; }
        }
    }
}
