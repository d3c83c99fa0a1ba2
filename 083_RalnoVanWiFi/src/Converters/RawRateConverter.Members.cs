namespace RalnoVan.WiFi.Converters
{
    public static partial class RawRateConverter
    {
        /// <summary>
        /// The placeholders ConvertToMbs adds for an 802.11n radio and for a rate set with no rate:
        /// the system-error rate, which the scanners filter out of the rate lists.
        /// </summary>
        private const double ExpectedOfMandatoryRates = RalnoVan.WiFi.Native.Constants.INDECATOR_OF_SYSTEM_ERROR;
        private const double ExpectedOfOptionalRates = RalnoVan.WiFi.Native.Constants.INDECATOR_OF_SYSTEM_ERROR;
    }
}
