using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFi.Core.Models
{
    public partial class ChannelDetails : IChannelDetails
    {
        public uint ChannelNumber
        {
            get { return ItsChannelNumber; }
        }

        public double ItsObservedUtilization { get; private set; }

        public bool IsUtilization24Ghz { get; set; }

        public void ObservedUtil(double percentUtilization)
        {
            ItsObservedUtilization = percentUtilization;
        }
    }
}
