using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using RalnoVan.WiFi.Core.Services;

namespace RalnoVan.Winssider.Helpers
{
    public partial class SignalThresholdValidator
    {
        /// <summary>
        /// The highest channel number of the Wi-Fi channel sets (2.4, 5 and 6 GHz).
        /// </summary>
        private static readonly uint HighestChannel = WiFiChannelSetBuilder.AllWiFiChannels.Max(c => c.ItsChannelNumber);

        /// <summary>
        /// A channel entry is valid from channel 1 up to the highest known channel; an entry that is no
        /// whole number, or below 1, is too low.
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            long channel;
            if (value == null || !long.TryParse(value.ToString(), NumberStyles.Integer, cultureInfo, out channel) || channel < 1)
                return ItsInvalidChannelTooLow;

            return channel > HighestChannel ? ItsInvalidChannelTooHigh : ValidationResult.ValidResult;
        }
    }
}
