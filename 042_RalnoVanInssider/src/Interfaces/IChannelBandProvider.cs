/*
 * Read-only contract reporting a single channel band; callers cannot change it.
 */
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.Inssider.Interfaces
{
    public interface IChannelBandProvider
    {
        ChannelBand ItsChannelBand { get; }
    }
}
