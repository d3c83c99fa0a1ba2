/*
 * Converts between pixel positions inside a drawing rectangle and radio quantities: frequency in
 * MHz, signal in dBm or RSSI, and sweep steps. The scales come from the frequency, amplitude and
 * config descriptors assigned through the three properties, which should be set before any method
 * is used. Only PixelAtMhz, GetPixelsPerMhz and GetPixelsPerDbm return 0 when a descriptor they
 * read is null; the other methods dereference the descriptors directly. Position methods build on
 * the per-MHz, per-dBm and per-RSSI scale factors.
 */
using System;
using System.Drawing;
using RalnoVan.Controller;
using RalnoVan.Interface;
using RalnoVan.WiFi.Converters;
using RalnoVan.WiFi.Helpers;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.View.DataContext;

namespace RalnoVan.Services
{
    public class CanvasPixelsCalculator : ICanvasPixelsCalculator
    {
        public FrequencyDescriptor ItsFrequencyDescriptor { get; set; }
        public AmplitudeDefinition ItsAmplitudeDefinition { get; set; }
        public ConfigDataDefinition ItsConfigDataDefinition { get; set; }

        public float PixelAtMhz(Rectangle rect, float freq)
        {
            /* The +1 is so leftmost channels will have a discernible width and the interferer graph code won’t have to do weird things
               with the fact that the leftmost rectangle will be negative width otherwise without the +1.*/

            if (ItsFrequencyDescriptor == null)
                return 0;

            // Example: with min 2400 and max 2500 MHz and a rect at Left 10, Width 202, the scale
            // is 200/100 = 2, so 2450 MHz lands at 10 + 1 + 50*2 = 61.
            return rect.Left + 1 + (freq - ItsFrequencyDescriptor.ItsMinFrequencyMhz) *
                   GetPixelsPerMhz(rect);
        }

        public float GetPixelsPerMhz(Rectangle rect)
        {
            if (ItsFrequencyDescriptor == null)
                return 0.0f;

            // The two pixels removed here pair with the +1 in PixelAtMhz, so the full frequency
            // span runs from Left+1 to Right-1.
            return ((rect.Width - 2) /
                    (ItsFrequencyDescriptor.ItsMaxFrequencyMhz - ItsFrequencyDescriptor.ItsMinFrequencyMhz));
        }

        public float GetPixelsPerDbm(Rectangle rect)
        {
            if (ItsAmplitudeDefinition == null || ItsConfigDataDefinition == null) return 0;
            // The whole height spans from the config noise floor up to the maximum dBm, with no
            // border pixels reserved, unlike the RSSI scale.
            return (rect.Height / (ItsAmplitudeDefinition.ItsMaxDbm - ItsConfigDataDefinition.ItsNoiseFloorDbm));
        }

        public float GetPixelsPerRssi(Rectangle rect)
        {
            // Two pixels are reserved so PixelAtRssi stays inside the rect; e.g. Height 102, max
            // RSSI 100 and floor 0 give 1 px per unit.
            return (float)(rect.Height - 2) / (float)(ItsAmplitudeDefinition.ItsMaxRssi - ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi);
        }

        public float GetPixelsPerStep(Rectangle rect)
        {
            // Readings minus one is the number of gaps between readings, so the first and last
            // readings sit on the edges; e.g. 101 readings on 500 px give 5 px per step.
            return (float)rect.Width / (float)(ItsConfigDataDefinition.ItsDeviceModelReadingsPerSweep - 1);
        }

        public float MhzAtRelativePixel(Rectangle rect, int pixel)
        {
            // The pixel is an offset from the rect's left edge; e.g. at 2 px per MHz with min
            // 2400, pixel 100 gives 2450.
            return ((float)(ItsFrequencyDescriptor.ItsMinFrequencyMhz + (pixel / GetPixelsPerMhz(rect))));
        }

        public float CalcNetworkHeightInPixels(Rectangle rect, int signal)
        {
            // Yields a Y coordinate measured up from the bottom; e.g. floor -95, signal -65, 2
            // px/dBm and Bottom 300 give 300 - 30*2 = 240. Because of Math.Abs, a signal below the
            // floor is also drawn above the bottom.
            return (float)rect.Bottom - (Math.Abs(ItsConfigDataDefinition.ItsNoiseFloorDbm - signal) * GetPixelsPerDbm(rect));
        }

        public float PixelAtRssi(Rectangle rect, float rssi)
        {
            // Continuing the Height 102 example, the floor RSSI maps to Top+101 (the bottom row)
            // and RSSI 100 maps to Top+1.
            return rect.Height - 1 -
                   (rssi - ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi) * GetPixelsPerRssi(rect) + rect.Top;
        }

        public bool BssidIsFullyInView(IAccessPoint bssid)
        {
            // True only when both channel edges lie within the range. For example, center 2437
            // with width 20 spans 2427 to 2447. Edges exactly on a bound still count as in view.
            float centerFreq = ChannelConverter.ChannelToCenterFrequencyMhz(bssid.ItsPhyTypeSettings);
            float halfWidth = ChannelConverter.ChannelToChannelWidthMhz(bssid.ItsPhyTypeSettings)/2;
            bool lowerBoundsCheck = (centerFreq - halfWidth) < ItsFrequencyDescriptor.ItsMinFrequencyMhz;
            bool upperBoundsCheck = (centerFreq + halfWidth) > ItsFrequencyDescriptor.ItsMaxFrequencyMhz;
            return !(lowerBoundsCheck || upperBoundsCheck);
        }
    }
}
