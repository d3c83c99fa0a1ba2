namespace RalnoVan.Tonic.Common.Models
{
    /// <summary>
    /// One entry of the recent capture files list: the name shown and the full path it opens.
    /// </summary>
    public class CaptureFileInfo
    {
        public string FileName { get; set; }

        public string FilePath { get; set; }
    }
}
