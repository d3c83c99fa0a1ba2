using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiSpy.Services
{
    public partial class DensityDataProcessor
    {
        /// <summary>
        /// The Mac programs' form: the colour map ends at the locale's highest frequency of the band.
        /// </summary>
        public DensityDataProcessor(IEventAggregator eventAggregator, ChannelBandBoundsProvider boundsProvider, ChannelBand channelBand, IAppSettingsAccessor accessor = null)
            : this(eventAggregator, (uint)channelBand, accessor, boundsProvider.GetMaxFreqMhzForLocale(channelBand))
        {
        }
    }
}
