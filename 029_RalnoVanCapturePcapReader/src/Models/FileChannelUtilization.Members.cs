namespace RalnoVan.Capture.PcapReader.Models
{
    public partial class FileChannelUtilization
    {
        // Names the snapshot reader uses.
        public uint Channel
        {
            get { return ItsChannelNumber; }
        }

        public double Percentutilization
        {
            get { return ItsUtilization; }
        }
    }
}
