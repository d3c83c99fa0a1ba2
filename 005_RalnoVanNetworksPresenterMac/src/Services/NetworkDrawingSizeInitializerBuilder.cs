/*
 * Gathers margins, bounds, channel band and Y-axis alignment for the network graph. Build then
 * asks a NetworkDrawingSizeInitializer for the signal range and the frequency range and packs
 * everything into a DrawingSizeInitializer. Build can run repeatedly, and each call makes a new
 * object from the current settings.
 */
using CoreGraphics;

using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.NetworksPresenter.Mac.Services
{
    public class NetworkDrawingSizeInitializerBuilder : IDrawingSizeInitializerBuilder
    {
        private float[] margins;
        private CGRect bounds;
        /// <summary>
        /// Created once per builder and queried only in Build, for the axis ranges.
        /// </summary>
        private readonly NetworkDrawingSizeInitializer networkDrawingSizeInitializer;
        private NetworkGraphYAxisAlignmentEnum yAxisAlignment;
        private ChannelBand channelBand;

        public NetworkDrawingSizeInitializerBuilder()
        {
            networkDrawingSizeInitializer = new NetworkDrawingSizeInitializer();
        }

        public NetworkDrawingSizeInitializerBuilder AddMargins(float[] margins)
        {
            this.margins = margins;
            return this;
        }

        public NetworkDrawingSizeInitializerBuilder AddBounds(CGRect bounds)
        {
            this.bounds = bounds;
            return this;
        }

        public NetworkDrawingSizeInitializerBuilder AddChannelBand(ChannelBand channelBand)
        {
            this.channelBand = channelBand;
            return this;
        }

        public NetworkDrawingSizeInitializerBuilder AddYAxisAlignment(NetworkGraphYAxisAlignmentEnum yAxisAlignment)
        {
            this.yAxisAlignment = yAxisAlignment;
            return this;
        }

        public DrawingSizeInitializer Build()
        {
            float minVertValue = networkDrawingSizeInitializer.GetMinDb();
            float maxVertValue = networkDrawingSizeInitializer.GetMaxDb();
            // The lower frequency edge depends on the alignment as well as the band, while the
            // upper edge depends on the band alone.
            float minHorValue = networkDrawingSizeInitializer.GetMinFreqMhzForBandAndYAxisAlignment(channelBand, yAxisAlignment);
            float maxHorValue = networkDrawingSizeInitializer.GetMaxFreqMhzForLocale(channelBand);
            // Margins must have been set to a four-element array, or the DrawingSizeInitializer
            // constructor throws.
            return new DrawingSizeInitializer(bounds, margins, minVertValue, maxVertValue, minHorValue, maxHorValue);
        }
    }
}
