/*
 * Top-level JSON wrapper whose payload sits under the data key.
 */
namespace RalnoVan.Capture.PcapReader.Models
{
    public partial class FileJsonModel
    {
        [Newtonsoft.Json.JsonProperty("data")]
        public FileData ItsData { get; set; }
    }
}
