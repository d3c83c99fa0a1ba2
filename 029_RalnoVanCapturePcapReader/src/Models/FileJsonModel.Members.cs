using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalnoVan.Capture.PcapReader.Models
{
    public partial class FileJsonModel
    {
        /// <summary>
        /// The file content under the name the snapshot reader uses.
        /// </summary>
        [JsonIgnore]
        public FileData FileData
        {
            get { return ItsData; }
        }

        [JsonProperty("summary")]
        public FileSummary Summary { get; set; }

        /// <summary>
        /// Maps the address of every BSSID the file's access points list to its SSID, so that
        /// neighbour reports (which carry no SSID) can be named.
        /// </summary>
        public static Dictionary<ulong, string> MakeNmiDict(FileData data)
        {
            var names = new Dictionary<ulong, string>();
            foreach (FileAccessPoint accessPoint in data?.Accesspoints ?? new List<FileAccessPoint>())
            {
                foreach (FileRadio radio in accessPoint.Rawchannels)
                {
                    foreach (FileBssid bssid in radio.Bssids)
                    {
                        names[bssid.Mac.Value] = bssid.Ssid;
                    }
                }
            }
            return names;
        }
    }
}
