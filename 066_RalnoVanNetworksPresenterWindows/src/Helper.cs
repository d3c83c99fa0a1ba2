using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// Band lookups the airtime chart makes from its X values (channel centre frequencies, MHz).
    /// </summary>
    internal static class Helper
    {
        /// <summary>
        /// The band a channel centred at the frequency lies in (6 GHz above 5950 MHz, not 5 GHz).
        /// </summary>
        public static ChannelBand GetUpperBandFromCenterChannel(float centerFrequencyMhz)
        {
            return Channel.BandOfFrequency(centerFrequencyMhz);
        }
    }
}
