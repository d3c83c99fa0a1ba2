/*
 * Turns a DrawableInterfererIdentifier's RSSI line into pixel points, and uses those points to
 * place a device-finder frequency range around the cursor. GetDrawableIdentifier trims the line to
 * the span whose values rise above a threshold, then maps it to pixels using the height and width
 * factors taken from the identifier's view rectangle.
 * FocusDeviceFinderOnCurrentInterfererIdentifierLocation turns that drawn width back into
 * megahertz on ItsRangeDescriptor and publishes a RangeSelectorEvent. All three public properties
 * must be set before these methods run, because every step reads them without null checks.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using RalnoVan.Controller;
using RalnoVan.Enum;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.View;

namespace RalnoVan.Helper
{
    public class DensityViewHelper
    {
        private readonly IEventAggregator _eventAggregator;
        public DrawableInterfererIdentifier ItsInterfererIdentifier { get; set; }
        public FrequencyRangeSelectorDescriptor ItsRangeDescriptor { get; set; }
        public SweepDeviceSessionInfo ItsSweepDeviceSessionInfo { get; set; }
        public DensityViewHelper(IEventAggregator ea)
        {
            _eventAggregator = ea;
        }
        /// <summary>
        /// Gets the scaled, drawable interferer identifier. This Identifier's points represent actual pixel 
        /// values that can be drawn immediately. This method assumes that ItsRssiWaveforms may not not be as large as 
        /// the desired viewing window. Lost data can happen here as well.
        /// </summary>
        /// <returns>A drawable interferer identifier</returns>
        public PointF[] GetDrawableIdentifier()
        {
            #region Draw Identifier
            // This is the pixel-scaled data ceiling minus ItsHeight. It is added to every RSSI
            // value before vertical scaling.
            var yValueTranslation = ConvertDbmValueToPixelScaledValue(ItsInterfererIdentifier.ItsDensityMapDefinition.ItsDataCeilingDbm) - ItsInterfererIdentifier.ItsHeight; // vertical offset
            var ysZoom = (ItsInterfererIdentifier.ItsYAxisDescriptor.ItsMaxValue - ItsInterfererIdentifier.ItsConfigDataDefinition.ItsNoiseFloorDbm) * 2.0f; // vertical scale expansion
            // An RSSI value counts as part of the identifier only when it is greater than this
            // threshold. The two loops below look for the first and last such values.
            var hfraise = ItsInterfererIdentifier.ItsHeight - ysZoom; // A shortcut for subsequent math operations

            //Identifiers don't have constant size so this ensures the correct location begining
            int lind = 0; // Left Index - the left side of a frequency range in the identifier (pixel representation)
            int rind = ItsInterfererIdentifier.ItsRssiLine.Length - 1; // Right side of the above

            // Expand Acceptable Range:
            while (lind <= rind)
            {
                // This finds the first index above the threshold and then steps back one, so a
                // sample of lead-in is kept. If no value qualifies, lind ends at the array length.
                if (ItsInterfererIdentifier.ItsRssiLine[lind] > hfraise)
                {
                    lind = lind > 0 ? lind - 1 : 0;
                    break;
                }
                lind++; //Increment the left acceptable index
            }
            while (rind >= 0)
            {
                // This scans from the right in the same way and steps one index outward, but never
                // past the last index. If no value qualifies, rind ends at -1 and len becomes 0.
                // Example: for [0,0,5,7,0,0] with threshold 3, lind=1, rind=4, len=4.
                if (ItsInterfererIdentifier.ItsRssiLine[rind] > hfraise)
                {
                    rind++;// Increment the right acceptable index
                    if (rind == ItsInterfererIdentifier.ItsRssiLine.Length)
                    {
                        //pixel out of graph range
                        rind--;
                    }
                    break;
                }
                rind--;
            }

            // Calculate Bounds of identifier range
            int len = Math.Max(0, rind - lind + 1);

            // Now we get the vertical translation factors
            var ht = GetViewHeightFactor();
            // Pixels per MHz times ItsFreqRes gives the horizontal pixel step between samples.
            // Example: a width of 402, a 100 MHz window and ItsFreqRes 0.5 give (400/100)*0.5 = 2,
            // so sample 3 lands at x = 7.
            var wd = GetViewWidthFactor() * ItsInterfererIdentifier.ItsFreqRes;

            // The array is empty when len is 0, and the caller treats that as nothing to focus. A
            // null ItsRssiLine throws NullReferenceException earlier in this method.
            PointF[] identifier = new PointF[len];
            // Get drawable identifier
            for (int x = 0; x < len; ++x)
            {
                // Scale the x value
                var tmpX = x * wd + 1.0f;
                // Scale the y value
                var tmpY = (ItsInterfererIdentifier.ItsRssiLine[x + lind] + yValueTranslation) * ht + 1;
                // ItsScale multiplies the whole y value, including the +1 margin, but x is never
                // scaled.
                identifier[x] = new PointF(tmpX, tmpY * ItsInterfererIdentifier.ItsScale);
            }
            // Return the resulting list
            return identifier;
            #endregion
        }

        /// <summary>
        /// Focuses the device finder. Moves the left and right frequency dots in the context of the given interferer identifier.
        /// </summary>
        /// <param name="location"> Location of the current cursor. Will start a device finder event at the location of the given point.</param>
        public void FocusDeviceFinderOnCurrentInterfererIdentifierLocation(Point location)
        {
            PointF[] drawableIdentifier;
            try
            {
                // A NullReferenceException from any unset identifier part is logged and ends the
                // call, and the range descriptor stays unchanged.
                drawableIdentifier = GetDrawableIdentifier();
            }
            catch (NullReferenceException ex)
            {
                Trace.TraceError(ex.StackTrace);
                return;
            }
            if (drawableIdentifier.Length == 0)
            {
                return;
            }
            // The last point has the largest x, so it stands for the drawn width of the
            // identifier.
            PointF peak = drawableIdentifier.Last();  // cast to int - we lose precision here.
            // Compute the offset from the preferred center.
            int offset = (int)peak.X / 2;
            // The cast to int happens before dividing by 2, so the halving is integer division.
            // Example: peak.X 41.7 gives offset 20, so with the cursor at 200 the fixed edge maps
            // from pixel 220 and the free edge from pixel 180.
            ItsRangeDescriptor.ItsFixedSelectedMhz = ConvertViewPixelToMhz(location.X + offset);
            ItsRangeDescriptor.ItsFreeSelectedMhz = ConvertViewPixelToMhz(location.X - offset);
            // The flag and both frequencies are set before publishing, so subscribers that handle
            // DeviceFinder mode see the new range.
            ItsRangeDescriptor.ItsFrequencyGripDragStateFlag = true;

            _eventAggregator.GetEvent<RangeSelectorEvent>().Publish(RangeSelectorModeEnum.DeviceFinder);
        }

        /// <summary>
        /// Given a delta, the scale of the Identifier will change
        /// </summary>
        /// <param name="delta">The int to change the scale by</param>
        public void UpdateIdentifierScale(float delta)
        {
            // A positive delta shrinks the scale and a negative one grows it. The result is kept
            // within 0.1 to 100. Example: scale 1 with delta 120 gives 0.88, and delta -120 gives
            // 1.12.
            float newScale = ItsInterfererIdentifier.ItsScale - delta / 1000;
            newScale = newScale < 0.1f ? 0.1f : newScale;
            newScale = newScale > 100f ? 100f : newScale;
            ItsInterfererIdentifier.ItsScale = newScale;
        }

        #region Helper Methods

        /// <summary>
        /// Given a Pixel location, cooresponding to the ItsGraph image, return the cooresponding MHz value.
        /// </summary>
        /// <param name="pixel">The location of the pixel.</param>              
        /// <returns>MHz value.</returns>
        private float ConvertViewPixelToMhz(int pixel)
        {
            var densityViewContext = ItsInterfererIdentifier.ItsViewContext.ItsRectangle;
            var configDataDef = ItsInterfererIdentifier.ItsConfigDataDefinition;
            if (configDataDef == null)
            {
                return 0f;
            }
            // This reverses the width factor, measuring from the rectangle's Left edge and
            // counting from the device model's minimum frequency. Example: Left 10, pixel 110 and
            // 4 px/MHz give the minimum + 25 MHz. A null config gives 0.
            return configDataDef.ItsDeviceModelMinFrequencyMhz + (pixel - densityViewContext.Left) / GetViewWidthFactor();
        }

        /// <summary>
        /// Gets the scaling factor which, when multiplied against the value of an RSSI,
        /// produces a proper mapped height for a pixel along the y-axis.
        /// </summary>
        /// <returns>A project-relevant value corresponding to the pixel height parameter.</returns>
        private float GetViewHeightFactor()
        {
            var densityViewContext = ItsInterfererIdentifier.ItsViewContext.ItsRectangle;
            // Data dimension given in "-20 dBm = ceiling" by default, but if user wants to see more data, expand to data ceiling
            var dataCeilingDBM = ItsInterfererIdentifier.ItsDensityMapDefinition.ItsDataCeilingRssi;
            var noiseFloorDBM = ItsInterfererIdentifier.ItsConfigDataDefinition.ItsDeviceModelNoiseFloorRssi;

            // Two pixels are taken off so the +1 offset on each drawn coordinate stays inside the
            // view. If the ceiling equals the noise floor, the float division gives infinity.
            return (densityViewContext.Height - 2) / (float)(dataCeilingDBM - noiseFloorDBM);
        }

        /// <summary>
        /// Gets the scaling factor which, when multiplied against a frequency in MHz,
        /// produces a proper horizontal pixel parameter.
        /// </summary>
        /// <returns>A project-relevant value corresponding to the pixel width parameter.</returns>
        private float GetViewWidthFactor()
        {
            var densityViewContext = ItsInterfererIdentifier.ItsViewContext.ItsRectangle;
            var dViewWindow = ItsInterfererIdentifier.ItsFrequencyDescriptor;
            var xfactor = dViewWindow.ItsMaxFrequencyMhz - dViewWindow.ItsMinFrequencyMhz;
            
            // This gives pixels per MHz across the identifier's frequency window.
            // ConvertViewPixelToMhz divides by the same value to reverse it.
            return (densityViewContext.Width - 2) / xfactor;
        }

        /// <summary>
        /// Used internally for referencing model/current-configuration data coordinates (like IDensityMapModel).
        /// These are raw RSSI values, that _must_ be scaled to actual pixel locations (using this method) before rendering.
        /// This scaling translates the human-recognized RSSI pixels to a computer-recognized screen pixel coordinates, 
        /// which might be an order of magnitude mismatched by the imposed RSSI.
        /// </summary>
        /// <param name="dBm"> The y-value along the graph associated with RSSI. </param>
        /// <returns>The coressponding y value in pixel.</returns>
        private float ConvertDbmValueToPixelScaledValue(float dBm)
        {
            // The dBm value is offset and then divided by the device's amplitude step. Example:
            // -20 dBm with offset -110 and resolution 0.5 gives 180.
            return (dBm - ItsSweepDeviceSessionInfo.ItsAmplitudeOffsetDbm) /
                ItsSweepDeviceSessionInfo.ItsAmplitudeResolutionDbm;
        }
        #endregion
    }
}
