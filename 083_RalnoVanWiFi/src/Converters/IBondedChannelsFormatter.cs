namespace RalnoVan.WiFi.Converters
{
    /// <summary>
    /// Formats the channels to display for a bonded channel.
    /// </summary>
    public interface IBondedChannelsFormatter
    {
        /// <summary>
        /// Format the primary and secondary channel into a displaystring.
        /// </summary>
        string FormatChannels(uint primaryChannel, uint secondaryChannel);
    }
}
