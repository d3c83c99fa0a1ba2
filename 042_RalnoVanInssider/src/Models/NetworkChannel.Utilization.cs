namespace RalnoVan.Inssider.Models
{
    /// <summary>
    /// The channel's airtime figures as fractions (0.25 is a quarter), shown with "P1" by the Mac
    /// channel table and summary; null where the channel provider had no reading for them.
    /// </summary>
    public partial class NetworkChannel
    {
        public double? ItsSpectrumUtilization
        {
            get; set;
        }

        public double? ItsWiFiUtilization
        {
            get; set;
        }

        public double? ItsBeaconOverhead
        {
            get; set;
        }
    }
}
