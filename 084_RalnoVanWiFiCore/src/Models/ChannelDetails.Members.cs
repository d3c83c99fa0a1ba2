using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFi.Core.Models
{
    public partial class ChannelDetails : IChannelDetails
    {
    }
}
