using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.WiFi.Enums;
using System.ComponentModel.Composition;

namespace RalnoVan.Inssider.Office.Services
{
    /// <summary>
    /// Exported under both the concrete type and the interface, so both kinds of import can resolve
    /// it.
    /// </summary>
    [Export(typeof(ChannelBandProvider))]
    [Export(typeof(IChannelBandProvider))]
    public class ChannelBandProvider : IChannelBandProvider
    {
        private readonly IEventAggregator _eventAggregator;
        private ChannelBand _itsChannelBand;

        public ChannelBand ItsChannelBand
        {
            get
            {
                return _itsChannelBand;
            }
            private set
            {
                // Assigning the current band is a no-op; the field changes only when the band
                // differs.
                if (value != _itsChannelBand)
                {
                    _itsChannelBand = value;
                }
            }
        }
    }
}
