/*
 * Renders the vertical time axis of a network graph into a frozen WPF bitmap using SkiaSharp.
 * GetBitmap rebuilds the brushes and pens, clears a transparent canvas, then draws the rotated
 * caption, the vertical axis line, and a tick with a text label for each descriptor element. Each
 * tick's height comes from its centre value scaled across the plot area between the top margin and
 * the x-axis strip. The drawing helpers read the brushes set by CreateDrawingTools, so they must
 * run after it, or they fall back to transparent colours.
 */
using RalnoVan.Inssider.Enums;
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.NetworksPresenter.Windows.Services;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using SkiaSharp;
using SkiaSharp.Views.WPF;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    public class YAxisTimeDrawableData : IDrawableData
    {
        #region Members

        /// <summary>
        /// One tick and one label is drawn per element, in list order.
        /// </summary>
        readonly List<TimeAxisDescriptorElement> itsYAxisDescriptorList;
        readonly NetworkGraphYAxisAlignmentEnum itsYAxisAlignment;
        /// <summary>
        /// Stored already multiplied by the scaling factor, unlike the top margin, which is kept as
        /// passed.
        /// </summary>
        readonly int itsXAxisHeight;
        readonly int itsTopMargin;
        readonly string itsLabel;
        readonly Typeface itsRegularTypeface;
        readonly Typeface itsBoldTypeface;
        /// <summary>
        /// Serves as the text size for both the caption and the tick labels.
        /// </summary>
        float itsTextToAxisBuffer;
        SolidColorBrush itsAxisBrush;
        SolidColorBrush itsInRangeBrush;
        SolidColorBrush itsOutOfRangeBrush;
        Pen itsUnscaledInRangePen;
        Pen itsUnscaledAxisPen;
        
        #endregion
        #region Constructors

        public YAxisTimeDrawableData(NetworkGraphYAxisAlignmentEnum yAxisAlignment, List<TimeAxisDescriptorElement> yAxisDescriptorList, int xAxisHeight, int topMargin, float scalingFactor, string label = null)
        {
            itsYAxisAlignment = yAxisAlignment;
            itsYAxisDescriptorList = yAxisDescriptorList;
            itsXAxisHeight = (int)(xAxisHeight * scalingFactor);
            itsTopMargin = topMargin;
            // With a scaling factor of 1.5 this gives a 15-pixel text size.
            itsTextToAxisBuffer = (float)(10f * scalingFactor);
            itsLabel = label;
            itsRegularTypeface = new Typeface("Rubik");
            itsBoldTypeface = new Typeface(new FontFamily("Rubik"), FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
        }


        void CreateDrawingTools()
        {
            itsAxisBrush = new SolidColorBrush(StaticColorService.ItsDefaultAxisColor);
            itsInRangeBrush = new SolidColorBrush(StaticColorService.ItsGoodSignalColor);
            itsOutOfRangeBrush = new SolidColorBrush(StaticColorService.ItsLowSignalColor);
            itsUnscaledInRangePen = new Pen(itsInRangeBrush, 1.0);
            itsUnscaledAxisPen = new Pen(itsAxisBrush, 1.0);
        }

        #endregion
        #region Methods

        /// <summary>
        /// Returns null when either dimension is zero or negative, before any drawing or allocation
        /// happens.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapSource GetBitmap(SizeParameters sizeParameters)
        {
            if (sizeParameters.ItsHeight <= 0)
                return null;
            if (sizeParameters.ItsWidth <= 0)
                return null;

            CreateDrawingTools();

            using (var bitmap = new SKBitmap(sizeParameters.ItsWidth, sizeParameters.ItsHeight, SKColorType.Bgra8888, SKAlphaType.Premul))
            {
                using (var canvas = new SKCanvas(bitmap))
                {
                    canvas.Clear(SKColors.Transparent);
                    DrawYAxis(sizeParameters, canvas);
                    DrawXAxisBackground(sizeParameters, canvas);
                    DrawXAxisTickMarks(sizeParameters, canvas);
                }

                // Freezing the converted bitmap makes it read-only, so it can be handed across
                // threads.
                bitmap.NotifyPixelsChanged();
                var writeableBitmap = bitmap.ToWriteableBitmap();
                writeableBitmap.Freeze();
                return writeableBitmap;
            }
        }
        void DrawYAxis(SizeParameters itsSizeParameters, SKCanvas destination)
        {
            //Need to align it so the center of the text at the end of the line
            float textYPosition;
            
            // With no label, no caption is drawn, but the axis and ticks still are.
            if (itsLabel == null)
                return;
            var color = itsAxisBrush != null ? itsAxisBrush.Color : Colors.Transparent;
            using (SKPaint destinationPaint = new SKPaint() { Color = new SKColor(color.R, color.G, color.B, color.A), TextSize = itsTextToAxisBuffer, IsAntialias = true, Typeface = SKTypeface.FromFamilyName("Rubik"), })
            {
                // MeasureText gives the caption's length along its baseline, which becomes its
                // vertical extent once it is rotated.
                var actualHeight = destinationPaint.MeasureText(itsLabel);
                destination.Save();
                // After a 270-degree rotation, a drawing x of x maps to device y of -x, and text
                // runs upward. The caption is therefore centred in the area above the x-axis
                // strip. For example, with height 200, strip 40 and length 60, this gives -110:
                // the text spans device y 110 up to 50, centred on 80.
                textYPosition = itsXAxisHeight + ((itsSizeParameters.ItsHeight - itsXAxisHeight - actualHeight) / 2) - itsSizeParameters.ItsHeight;
                destination.RotateDegrees(270f);
                // Subtracting the negative ascent puts the tops of the glyphs 6 pixels in from the
                // left edge.
                destination.DrawText(itsLabel, textYPosition, 6F - destinationPaint.FontMetrics.Ascent, destinationPaint);
                // Restore undoes the rotation so later drawing uses unrotated coordinates.
                destination.Restore();
            }
        }
        /// <summary>
        /// Draw tick marks on the Y-Axis
        /// </summary>
        /// <param name="itsSizeParameters"></param>
        /// <param name="destination"></param>
        void DrawXAxisTickMarks(SizeParameters itsSizeParameters, SKCanvas destination)
        {
            
            foreach (TimeAxisDescriptorElement element in itsYAxisDescriptorList)
            {
                // Labels containing a colon use the low-signal colour; all others use the
                // good-signal colour.
                var color = element.ItsLabelString.Contains(":")
                 ? itsOutOfRangeBrush != null ? itsOutOfRangeBrush.Color : Colors.Transparent
                 : itsInRangeBrush != null ? itsInRangeBrush.Color : Colors.Transparent;
                // A centre value of zero lands at the top of the x-axis strip, and one equal to
                // the selected span lands at the top margin. For example, with height 200, strip
                // 40, margin 10, span 50 and centre 20: 160 - 20 * 3 = 100.
                var yValue = itsSizeParameters.ItsHeight - itsXAxisHeight - (element.ItsCenterValue * ((itsSizeParameters.ItsHeight - itsXAxisHeight - itsTopMargin) / element.ItsSelectedTimeSpan));
                DrawYAxisTickMarks(itsSizeParameters, destination, yValue);
                using (SKPaint destinationPaint = new SKPaint() { Color = new SKColor(color.R, color.G, color.B, color.A), TextSize = itsTextToAxisBuffer, IsAntialias = true, Typeface = SKTypeface.FromFamilyName("Rubik", SKFontStyleWeight.SemiBold, SKFontStyleWidth.Normal, SKFontStyleSlant.Upright), })
                {
                    DrawYAxisTickLabels(itsSizeParameters, destination, element.ItsLabelString, destinationPaint, yValue);
                }
            }
        }
        void DrawYAxisTickMarks(SizeParameters itsSizeParameters, SKCanvas destination, float yValue)
        {
            var brush = itsUnscaledInRangePen != null ? itsUnscaledInRangePen.Brush as SolidColorBrush : null;
            var color = brush != null ? brush.Color : Colors.Transparent;
            using (SKPaint destinationPaint = new SKPaint() {Color =  new SKColor(color.R, color.G, color.B, color.A), StrokeWidth = (float)1, Style = SKPaintStyle.Stroke, IsAntialias = true, })
            {
                // For left alignment the axis sits on the right edge, so the 4-pixel tick points
                // left into the bitmap.
                int startX = (itsYAxisAlignment == NetworkGraphYAxisAlignmentEnum.LeftAlign) ? itsSizeParameters.ItsWidth : 0;
                int nextX = (itsYAxisAlignment == NetworkGraphYAxisAlignmentEnum.LeftAlign) ? startX - 4 : startX + 4;//leading tick mark should be 4pixels
                destination.DrawLine(startX, yValue, nextX, yValue, destinationPaint);
            }
        }
        void DrawYAxisTickLabels(SizeParameters itsSizeParameters, SKCanvas destination, string label, SKPaint destinationPaint, float yValue)
        {
            var textWidth = destinationPaint.MeasureText(label);
            SKFontMetrics height = destinationPaint.FontMetrics;
            var textHeight = (height.Descent - height.Ascent);
            // Moving up by half the text height, then adding the ascent to reach the baseline,
            // centres the label vertically on the tick.
            var changedYValue = (yValue - (textHeight / 2));
            // For left alignment the label's right end sits 8 pixels from the right edge;
            // otherwise its left end starts 8 pixels in.
            var startXPosition = itsYAxisAlignment == NetworkGraphYAxisAlignmentEnum.LeftAlign ? itsSizeParameters.ItsWidth - 8 - textWidth : 8f;
            destination.DrawText(label, startXPosition, changedYValue - height.Ascent, destinationPaint);
        }
        void DrawXAxisBackground(SizeParameters itsSizeParameters, SKCanvas destination)
        {
            var color = itsAxisBrush != null ? itsAxisBrush.Color : Colors.Transparent;
            using (SKPaint destinationPaint = new SKPaint() { Color = new SKColor(color.R, color.G, color.B, color.A), StrokeWidth = 1, Style = SKPaintStyle.Stroke, IsAntialias = true, })
            {
                var xPosition = itsYAxisAlignment == NetworkGraphYAxisAlignmentEnum.LeftAlign ? itsSizeParameters.ItsWidth : 0;
                // The line starts 2 pixels below the top of the x-axis strip and runs up to the
                // top margin.
                var yValue = itsSizeParameters.ItsHeight - itsXAxisHeight + 2;
                var height = itsTopMargin;
                destination.DrawLine(xPosition, yValue, xPosition, height, destinationPaint);
            }
        }

        #endregion
    }
}
