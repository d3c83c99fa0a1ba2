using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// Where the data being shown comes from: a live scanner or a file, and which kind of scanner.
    /// </summary>
    public class DataSourceInfo
    {
        public bool IsLive { get; set; }

        public ScannerTypes ScannerType { get; set; }

        /// <summary>
        /// The file read, when the source is a file.
        /// </summary>
        public string FileName { get; set; }
    }
}
