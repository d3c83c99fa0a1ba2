namespace RalnoVan.Inssider.Office.Interfaces
{
    using RalnoVan.WiFi.Enums;

    /// <summary>
    /// Provides the channel band the implementer works with.
    /// </summary>
    public interface IChannelBandProvider
    {
        /// <summary>
        /// Select the int property provider's channel band.
        /// </summary>
        ChannelBand ItsChannelBand { get; }
    }
}
