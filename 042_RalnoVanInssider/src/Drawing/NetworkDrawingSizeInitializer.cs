using System;
using System.Linq;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.Inssider.Enums;

namespace RalnoVan.Inssider.Drawing
{
    /// <summary>
    /// This class determines what the range of the drawing should be for the output based on events.
    /// </summary>
    [Export]
    public partial class NetworkDrawingSizeInitializer
    {
        // The event aggregator where the events are coming from and subscribed to.
        private readonly IEventAggregator _itsEventAggregator;

        // The maximum db level that has been seen by an access point.
        public float ItsMaxDb
        {
            get
            {
                return _itsMaxRssi;
            }
        }

        // The minimum db level that can be shown by the display
        public float ItsMinDb
        {
            get
            {
                // The lower bound is a fixed value from EmbeddedData. Unlike the maximum, it never
                // follows events.
                return EmbeddedData.GetFloat(0);
            }
        }

        private int _itsMaxRssi = EmbeddedData.GetInt(2);

        // The constructor that sets up the subscriptions.
        [ImportingConstructor]
        public NetworkDrawingSizeInitializer(IEventAggregator eventAggregator)
        {
            _itsEventAggregator = eventAggregator;
            InitializeDrawingBounds();
            // The maximum is reset to the same starting value that the field initializer and
            // HandleApListClearedEvent use.
            _itsMaxRssi = EmbeddedData.GetInt(2);
        }

        // Subscribe to the relevant events.
        private void InitializeDrawingBounds()
        {
            _itsEventAggregator.GetEvent<ClearAllDataRequestEvent>().Subscribe(HandleApListClearedEvent);
            _itsEventAggregator.GetEvent<MaxRssiIncreasedEvent>().Subscribe(CheckRssiRange);
        }

        // Handle the AP list being cleared, so that we can set the graph to be the proper size again.
        private void HandleApListClearedEvent(EventArgs e)
        {
            // Clearing the data is the only way the maximum drops back to its starting value.
            _itsMaxRssi = EmbeddedData.GetInt(2);
        }

        // Set the range of the graph based on the object that the event provides.
        private void CheckRssiRange(int rssiValue)
        {
            // The maximum only grows. A reading at or below the current maximum leaves the bound
            // unchanged.
            if (rssiValue > _itsMaxRssi)
            {
                // The margin from EmbeddedData.GetInt(3) is added twice, once inside Ceiling and
                // once after it. Ceiling of an integer sum changes nothing, so the new maximum is
                // rssiValue plus twice that margin.
                _itsMaxRssi = (int)Math.Ceiling((double)(rssiValue + EmbeddedData.GetInt(3))) + EmbeddedData.GetInt(3);
            }
        }

        // Get the max freq mhz for a particular band. This may not be the actual highest frequency that
        // the radio can see on that band regardless of regulatory domain limitations.
        public float GetMaxFreqMhzForBand(ChannelBand band)
        {
            // Max throws InvalidOperationException if the band's range is empty. The same holds
            // for Min below.
            return InssiderDocument.GetYAxisFrequencyRangeForBand(band).Max();
        }

        // Get the min freq mhz for a particular band. This may not be the actual lowest frequency that
        // the radio can see on that band regardless of regulatory domain limitations.
        public float GetMinFreqMhzForBand(ChannelBand band)
        {
            return InssiderDocument.GetYAxisFrequencyRangeForBand(band).Min();
        }

        // Get the min freq mhz for a particular band for a particular YAxisAlignment.
        // The alignment does not change the lower bound of the band.
        public float GetMinFreqMhzForBandAndYAxisAlignment(ChannelBand band, NetworkGraphYAxisAlignmentEnum yAxisAlignment)
        {
            // The alignment argument is not used, so every alignment gives the band's plain
            // minimum.
            return GetMinFreqMhzForBand(band);
        }
    }
}
