using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Events;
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

        /// <summary>
        /// Follows the band menu: both bands start shown, and the menu keeps one shown, so hiding
        /// a band leaves the other and showing it again gives both.
        /// </summary>
        [ImportingConstructor]
        public ChannelBandProvider(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _itsChannelBand = ChannelBand.Both;
            _eventAggregator.GetEvent<TwoGhzBandToggleEvent>().Subscribe(shown => ItsChannelBand = shown ? ChannelBand.Both : ChannelBand.FiveGhz, true);
            _eventAggregator.GetEvent<FiveGhzBandToggleEvent>().Subscribe(shown => ItsChannelBand = shown ? ChannelBand.Both : ChannelBand.TwoGhz, true);
        }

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
