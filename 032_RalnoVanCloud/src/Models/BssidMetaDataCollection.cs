/*
 * Wraps a list of BssidMetaData so that Newtonsoft.Json writes it as an object whose
 * "ap_device_infos" array holds the entries.
 */
using RalnoVan.WiFi.Core.Interfaces;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RalnoVan.Cloud.Models
{
    public class BssidMetaDataCollection
    {
        private List<BssidMetaData> _bssidMetaDatas;
        [JsonProperty(PropertyName = "ap_device_infos")]
        public List<BssidMetaData> ItsBssidMetaDatas { get { return _bssidMetaDatas; } set { _bssidMetaDatas = value; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="BssidMetaDataCollection"/> class.
        /// </summary>
        public BssidMetaDataCollection()
        {
            // Starting with an empty list lets callers add entries at once, without first checking
            // for null.
            ItsBssidMetaDatas = new List<BssidMetaData>();
        }
    }
}
