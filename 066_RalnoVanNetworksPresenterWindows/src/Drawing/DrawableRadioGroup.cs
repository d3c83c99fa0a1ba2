/*
 * Renders a set of radios as a transparent bitmap graph of signal strength against frequency, with
 * the x axis spanning a channel band's MHz range and the y axis an RSSI range. The constructor
 * caches the axis limits from the size initializer. Each GetBitmap call derives pixels-per-MHz and
 * pixels-per-dBm from the requested size. OnGraphDirty then keeps the radios near the visible
 * band, sorts them by drawing priority, and draws each as a curve, trapezoid or line, with an
 * optional label box. Stroke and fill paints come from a per-instance cache that Dispose releases,
 * so drawing code shares them and must not dispose them itself.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.Infrastructure;
using RalnoVan.WiFi.Core.Enums;
using SkiaSharp;
using SkiaSharp.Views.WPF;
using System.Windows.Media.Imaging;
using RalnoVan.Diagnostics;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    public class DrawableRadioGroup : IDisposable
    {
        /// <summary>
        /// Paints shared across every draw call, keyed by ARGB, stroke width and style flags; they
        /// live until Dispose.
        /// </summary>
        private readonly Dictionary<string, SKPaint> mItsSkPaintCache = new Dictionary<string, SKPaint>();
        private readonly Dictionary<string, SKTypeface> mItsTypefaceCache = new Dictionary<string, SKTypeface>();

        /// <summary>
        /// Read once when the type is first used, so Application.Current must exist and hold this
        /// resource key by then; used as the label text color for radios that are not highlighted.
        /// </summary>
        private static Color mSlateColor = (Color) Application.Current.Resources["_mgSlate"];

        protected NetworkDrawingSizeInitializer ItsNetworkDrawingSizeInitializer { get; set; }
        public SolidColorBrush ItsTransparentBrush { get; set; }
        protected ChannelBand ItsChannelBand { get; set; }
        protected NetworkGraphYAxisAlignmentEnum ItsYAxisAlignment { get; set; }
        protected SolidColorBrush ItsAxisBackgroundBrush { get; set; }
        protected SolidColorBrush ItsAxisLabelBrush { get; set; }
        protected List<int> ItsYAxisDescriptors { get; set; }
        protected int ItsTopMargin { get; set; }

        /// <summary>
        /// The caller's list is kept by reference, so changes the caller makes later appear in the
        /// next GetBitmap call.
        /// </summary>
        private readonly List<DrawableRadio> ItsRadios;

        private float itsScalingFactor;
        /// <summary>
        /// Set to 15 times the scaling factor and used as the label font size, e.g. scaling 1.2
        /// gives 18.
        /// </summary>
        private float ItsLineThickness;

        //Cached values for calculating axis ticks in our GetBitmap method.
        private float YAxisMaxRssi;
        private float YAxisMinRssi;

        private float XAxisMaxFrequency;
        private float XAxisMinFrequency;

        /// <summary>
        /// Both scales are recomputed at the start of every GetBitmap call, and every drawing
        /// method relies on them being current for the size being drawn.
        /// </summary>
        private float ItsHorizontalPixelsPerMHz;
        private float ItsVerticalPixelsPerDbm;

        public DrawableRadioGroup(NetworkDrawingSizeInitializer networkDrawingSizeInitializer, int topMargin, 
            float scalingFactor, NetworkGraphYAxisAlignmentEnum alignment, List<DrawableRadio> radios, ChannelBand channelBand)
        {
            ItsNetworkDrawingSizeInitializer= networkDrawingSizeInitializer;
            ItsTopMargin= topMargin;
            ItsYAxisAlignment = alignment;
            // The scaling factor also sets the label text size through ItsLineThickness; each
            // radio's own line thickness sets its stroke widths.
            ItsLineThickness = (float)(15f*scalingFactor);
            itsScalingFactor = scalingFactor;
            ItsRadios = radios;
            ItsChannelBand = channelBand;

            // Runs last so that ItsChannelBand is already set when the x-axis limits are read for
            // that band.
            InitializeState();
        }

        private void InitializeState()
        {
            ItsAxisLabelBrush = new SolidColorBrush(Color.FromRgb(127, 127, 127));
            ItsAxisBackgroundBrush = new SolidColorBrush(Color.FromRgb(218, 235, 255));
            ItsTransparentBrush = Brushes.Transparent;

            // Axis limits are read once, here, and kept for every later bitmap; a new instance is
            // needed to pick up different limits or another band.
            YAxisMinRssi = ItsNetworkDrawingSizeInitializer.GetYAxisMinRssi();
            YAxisMaxRssi = ItsNetworkDrawingSizeInitializer.GetYAxisMaxRssi();
            XAxisMinFrequency = ItsNetworkDrawingSizeInitializer.GetXAxisMinMHz(ItsChannelBand);
            XAxisMaxFrequency = ItsNetworkDrawingSizeInitializer.GetXAxisMaxMHz(ItsChannelBand);
        }

        /// <summary>
        /// Draws all radios into a new bitmap of the requested size and returns it frozen, or null
        /// if anything throws.
        /// </summary>
        public virtual BitmapSource GetBitmap(SizeParameters sizeParameters)
        {
           try
            {
                    // Scales map axis units to pixels, e.g. width 1000 over 2400 to 2500 MHz gives
                    // 10 px per MHz. Height 300 with top margin 20 over −100 to −20 dBm gives
                    // 280/80 = 3.5 px per dBm.
                    ItsHorizontalPixelsPerMHz = sizeParameters.ItsWidth/ (XAxisMaxFrequency - XAxisMinFrequency);
                    ItsVerticalPixelsPerDbm = (sizeParameters.ItsHeight - ItsTopMargin) / (YAxisMaxRssi - YAxisMinRssi);

                    // Bgra8888 with premultiplied alpha is the layout that ToWriteableBitmap
                    // converts into a WPF bitmap.
                    using (var skBitmap = new SKBitmap(sizeParameters.ItsWidth, sizeParameters.ItsHeight, SKColorType.Bgra8888, SKAlphaType.Premul))
                    {
                        using (var canvas = new SKCanvas(skBitmap))
                        {
                            // Cleared to transparent so areas without radios let the underlying
                            // axis and background show through.
                            canvas.Clear(SKColors.Transparent);
                            OnGraphDirty(canvas, sizeParameters, ItsRadios);
                        }

                        // Signals that the pixels were changed through the canvas before they are
                        // copied out.
                        skBitmap.NotifyPixelsChanged();

                        var bitmap = skBitmap.ToWriteableBitmap();
                        // A frozen Freezable is read-only and may be used from threads other than
                        // the one that created it.
                        bitmap.Freeze();
                        return bitmap;
                    }
            }
            catch (Exception e)
            {
                // Any failure in scaling, allocation or drawing is logged with the full exception
                // and turned into a null result, so callers must handle null.
                Log.Error("DrawableRadioGroup.GetBitmap failed: " + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Returns at once for a null or empty list, so the bitmap stays fully transparent.
        /// </summary>
        private void OnGraphDirty(SKCanvas canvas, SizeParameters sizeParameters, IList<DrawableRadio> ItsRadios)
        {
            // Draws the radios lowest priority first, so higher-priority shapes and labels paint
            // over lower ones. After five labels, only radios with a priority value of 4000 or
            // more still get one.
            if (ItsRadios == null || ItsRadios.Count == 0)
            {
                return;
            }

            var labelCount = 0;

            //Get and sort the radios by the priority.
            var sortedRadios = new List<DrawableRadio>();
            using (var enumerator = ItsRadios.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var ap = enumerator.Current;
                    if (!IsAPOnGraph(ap)) continue;
                    sortedRadios.Add(ap);
                }
            }
            // Ascending order puts the highest priorities last and on top. List.Sort is not
            // stable, so radios with equal priority may be drawn in any order.
            sortedRadios.Sort((a, b) => a.ItsDrawingPriority.CompareTo(b.ItsDrawingPriority));

            foreach (var radio in sortedRadios)
            {
                // Radios with ItsBTypeFlag set are drawn as a rounded protection curve; all others
                // are drawn as a channel shape.
                if (radio.ItsBTypeFlag)
                    DrawProtectionLine(canvas, sizeParameters, radio);
                else
                    DrawNetwork(canvas, sizeParameters, radio);

                // labelCount counts calls to DrawRadioLabel, including calls where that method
                // skips a narrow box, so at most five lower-priority radios reach it.
                if (labelCount >= 5 && (int)radio.ItsDrawingPriority < 4000) continue;
                if (string.IsNullOrEmpty(radio.ItsLabel)) continue;
                DrawRadioLabel(canvas, sizeParameters, radio);
                labelCount += 1;
            }
        }

        /// <summary>
        /// A radio is kept when its wide span overlaps the x axis widened by 5 MHz on each side.
        /// With an axis minimum of 2400, a radio whose wide right edge is 2397 is kept.
        /// </summary>
        private bool IsAPOnGraph(DrawableRadio apToCheck)
        {
            var MARGIN = 5;
            return apToCheck.ItsWideRightEdgeFrequency >= XAxisMinFrequency - MARGIN
                 && apToCheck.ItsWideLeftEdgeFrequency <= XAxisMaxFrequency + MARGIN;
        }

        /// <summary>
        /// Strokes a quadratic curve from the wide left edge to the wide right edge, with the
        /// control point above the center frequency at the RSSI height. The curve's apex therefore
        /// reaches only about halfway to that height, e.g. 150 px up for a 300 px control height.
        /// </summary>
        private void DrawProtectionLine(SKCanvas canvas, SizeParameters SizeParams, DrawableRadio ap)
        {
            var wideStartFrequency = ap.ItsWideLeftEdgeFrequency;
            var wideEndFrequency = ap.ItsWideRightEdgeFrequency;
            var lineStartX = ((wideStartFrequency-XAxisMinFrequency) * ItsHorizontalPixelsPerMHz);
            var lineStartY = SizeParams.ItsHeight-1; // subtract 1 for flush against the axis line
            // Y grows downward, so the RSSI above the axis minimum is subtracted from the bitmap
            // height. With height 300, a −100 dBm minimum and 3.5 px per dBm, −60 dBm lands at y =
            // 160.
            var lineMaxY = SizeParams.ItsHeight - ((ap.ItsRssi - YAxisMinRssi) * ItsVerticalPixelsPerDbm);
            var linePeakX = (ap.ItsCenterFrequency - XAxisMinFrequency) * ItsHorizontalPixelsPerMHz;
            var lineEndX = ((wideEndFrequency-XAxisMinFrequency) * ItsHorizontalPixelsPerMHz);

            using (var path = new SKPath())
            {
                path.MoveTo(lineStartX, lineStartY);
                path.QuadTo(linePeakX, lineMaxY, lineEndX, lineStartY);

                if (ap.ItsFillPercentage > 0)
                {
                    // The fill fraction maps to alpha, e.g. 0.4 gives 102.
                    byte colorAlpha = (byte)(ap.ItsFillPercentage * 255);

                    var centerFrequency = (wideStartFrequency + wideEndFrequency) / 2;
                    // The radial gradient is centered on the bottom edge midway between the wide
                    // edges, with its radius equal to the peak height. It runs from fully
                    // transparent at the base center to the chosen alpha at that radius, and Clamp
                    // keeps that alpha beyond it.
                    var gradientCenter = new SKPoint((centerFrequency - XAxisMinFrequency) * ItsHorizontalPixelsPerMHz, SizeParams.ItsHeight);
                    var gradientRadius = SizeParams.ItsHeight - lineMaxY;
                    var colorStart = new SKColor(ap.ItsColor.R, ap.ItsColor.G, ap.ItsColor.B, 0);
                    var colorEnd = new SKColor(ap.ItsColor.R, ap.ItsColor.G, ap.ItsColor.B, colorAlpha);
                    var positions = new[] { 0f, 1.0f };
                    using (var gradientBrush = SKShader.CreateRadialGradient(gradientCenter, gradientRadius, new[] { colorStart, colorEnd }, positions, SKShaderTileMode.Clamp))
                    using (var paint = new SKPaint() { IsAntialias = true, Shader = gradientBrush })
                    {
                        canvas.DrawPath(path, paint);
                    }
                }

                // The outline is stroked after the fill so it stays visible on top of it.
                var drawingPaint = BrushDrawingColorToSKPaint(ap.ItsColor, ap.ItsLineThickness, true, false);
                canvas.DrawPath(path, drawingPaint);
            }
        }

        /// <summary>
        /// Draws a channel as a trapezoid with its base on the primary edges and a flat top at the
        /// RSSI height, each side sloping in by 2 MHz. A gradient fill covers the wide edges, and
        /// dashed lines mark the wide extension.
        /// </summary>
        private void DrawNetwork(SKCanvas canvas, SizeParameters SizeParams, DrawableRadio apToDraw)
        {
            var primaryLowFrequency = apToDraw.ItsPrimaryLeftEdgeFrequency;
            var primaryHighFrequency = apToDraw.ItsPrimaryRightEdgeFrequency;
            var width = (primaryHighFrequency - primaryLowFrequency) * ItsHorizontalPixelsPerMHz;
            // Below 3 px the 2 MHz slopes would cross, so a vertical line is drawn instead. For
            // example, a 20 MHz channel at 0.1 px per MHz is only 2 px wide.
            if (width < 3)
            {
                DrawSingleFrequencyLine(canvas, SizeParams, apToDraw);
                return;
            }

            var networkMax = SizeParams.ItsHeight - ((apToDraw.ItsRssi - YAxisMinRssi) * ItsVerticalPixelsPerDbm);

            var drawingPaint = BrushDrawingColorToSKPaint(apToDraw.ItsColor, apToDraw.ItsLineThickness, true, false);
            using (var networkPath = new SKPath())
            {
                // The four corners run bottom-left, top-left, top-right, bottom-right. The top
                // corners are 2 MHz inside the primary edges, giving the sloped sides.
                var network1stFloor = new SKPoint((primaryLowFrequency - XAxisMinFrequency) * ItsHorizontalPixelsPerMHz, SizeParams.ItsHeight);
                var network2ndFloor = new SKPoint((primaryLowFrequency - XAxisMinFrequency + 2) * ItsHorizontalPixelsPerMHz, networkMax);
                var network3rdFloor = new SKPoint((primaryHighFrequency - XAxisMinFrequency - 2) * ItsHorizontalPixelsPerMHz, networkMax);
                var network4thFloor = new SKPoint((primaryHighFrequency - XAxisMinFrequency) * ItsHorizontalPixelsPerMHz, SizeParams.ItsHeight);
                networkPath.MoveTo(network1stFloor);
                networkPath.LineTo(network2ndFloor);
                networkPath.LineTo(network3rdFloor);
                networkPath.LineTo(network4thFloor);

                // The fill uses the wide edges while the outline uses the primary ones, so the
                // shaded area covers the full wide channel.
                if (apToDraw.ItsFillPercentage > 0)
                {
                    byte colorAlpha = (byte)(apToDraw.ItsFillPercentage * 255);

                    var wideLowFrequency = apToDraw.ItsWideLeftEdgeFrequency;
                    var wideHighFrequency = apToDraw.ItsWideRightEdgeFrequency;
                    using (var networkAreaPath = new SKPath())
                    {
                        var networkArea1stFloor = new SKPoint((wideLowFrequency - XAxisMinFrequency) * ItsHorizontalPixelsPerMHz, SizeParams.ItsHeight);
                        var networkArea2ndFloor = new SKPoint((wideLowFrequency - XAxisMinFrequency + 2) * ItsHorizontalPixelsPerMHz, networkMax);
                        var networkArea3rdFloor = new SKPoint((wideHighFrequency - XAxisMinFrequency - 2) * ItsHorizontalPixelsPerMHz, networkMax);
                        var networkArea4thFloor = new SKPoint((wideHighFrequency - XAxisMinFrequency) * ItsHorizontalPixelsPerMHz, SizeParams.ItsHeight);
                        networkAreaPath.MoveTo(networkArea1stFloor);
                        networkAreaPath.LineTo(networkArea2ndFloor);
                        networkAreaPath.LineTo(networkArea3rdFloor);
                        networkAreaPath.LineTo(networkArea4thFloor);

                        var centerFrequency = (wideLowFrequency + wideHighFrequency) / 2;
                        var gradientCenter = new SKPoint((centerFrequency - XAxisMinFrequency) * ItsHorizontalPixelsPerMHz, SizeParams.ItsHeight);
                        var gradientRadius = SizeParams.ItsHeight - networkMax;
                        var colorStart = new SKColor(apToDraw.ItsColor.R, apToDraw.ItsColor.G, apToDraw.ItsColor.B, 0);
                        var colorEnd = new SKColor(apToDraw.ItsColor.R, apToDraw.ItsColor.G, apToDraw.ItsColor.B, colorAlpha);
                        var positions = new[] { 0f, 1.0f };
                        using (var gradientBrush = SKShader.CreateRadialGradient(gradientCenter, gradientRadius, new[] { colorStart, colorEnd }, positions, SKShaderTileMode.Clamp))
                        using (var paint = new SKPaint() { IsAntialias = true, Shader = gradientBrush })
                        {
                            canvas.DrawPath(networkAreaPath, paint);
                        }
                    }
                }
                canvas.DrawPath(networkPath, drawingPaint);

                // Dashed wide-channel edges are added only when the primary trapezoid is wider
                // than 10 px; narrower shapes show just the outline.
                if (width > 10)
                {
                    DrawWideChannelEdges(canvas, SizeParams, apToDraw, networkMax, network2ndFloor, network3rdFloor);
                }
            }
        }

        /// <summary>
        /// Draws a vertical line at the center frequency from the bottom edge up to the RSSI
        /// height, in the radio's color and thickness.
        /// </summary>
        private void DrawSingleFrequencyLine(SKCanvas canvas, SizeParameters SizeParams, DrawableRadio ap)
        {
            var drawingPaint = BrushDrawingColorToSKPaint(ap.ItsColor, ap.ItsLineThickness, true, false);
            var linePeakX = (ap.ItsCenterFrequency - XAxisMinFrequency)*ItsHorizontalPixelsPerMHz;
            var lineStartY = SizeParams.ItsHeight;
            var lineMaxY = SizeParams.ItsHeight - ((ap.ItsRssi - YAxisMinRssi)*ItsVerticalPixelsPerDbm);

            canvas.DrawLine(linePeakX, lineStartY, linePeakX, lineMaxY, drawingPaint);
        }

        /// <summary>
        /// For each side where the wide edge differs from the primary edge, draws a dashed slope
        /// from the wide edge at the bottom up to the top height. It then draws a dashed top line
        /// over to the primary trapezoid's top corner that DrawNetwork passed in.
        /// </summary>
        private void DrawWideChannelEdges(SKCanvas canvas, SizeParameters SizeParams, DrawableRadio radio, float networkMax,
            SKPoint primaryLeftTop, SKPoint primaryRightTop)
        {
            var dashedPaint = BrushDrawingColorToSKPaint(radio.ItsColor, radio.ItsLineThickness, true, true);

            if (radio.ItsPrimaryLeftEdgeFrequency != radio.ItsWideLeftEdgeFrequency)
            {
                var wideLeftX = (radio.ItsWideLeftEdgeFrequency - XAxisMinFrequency) * ItsHorizontalPixelsPerMHz;
                // Mirrors the trapezoid's 2 MHz inward slope, so the dashed shape lines up with
                // the solid one.
                var wideLeftTopX = (radio.ItsWideLeftEdgeFrequency - XAxisMinFrequency + 2) * ItsHorizontalPixelsPerMHz;
                canvas.DrawLine(wideLeftX, SizeParams.ItsHeight, wideLeftTopX, networkMax, dashedPaint);
                canvas.DrawLine(wideLeftTopX, networkMax, primaryLeftTop.X, primaryLeftTop.Y, dashedPaint);
            }

            if (radio.ItsPrimaryRightEdgeFrequency != radio.ItsWideRightEdgeFrequency)
            {
                var wideRightX = (radio.ItsWideRightEdgeFrequency - XAxisMinFrequency) * ItsHorizontalPixelsPerMHz;
                var wideRightTopX = (radio.ItsWideRightEdgeFrequency - XAxisMinFrequency - 2) * ItsHorizontalPixelsPerMHz;
                canvas.DrawLine(wideRightX, SizeParams.ItsHeight, wideRightTopX, networkMax, dashedPaint);
                canvas.DrawLine(wideRightTopX, networkMax, primaryRightTop.X, primaryRightTop.Y, dashedPaint);
            }
        }

        /// <summary>
        /// Draws a label box centered over the center frequency, just above or below the RSSI peak,
        /// and shifted to stay inside the bitmap width. Text after the first newline goes on a
        /// second, smaller italic line.
        /// </summary>
        private void DrawRadioLabel(SKCanvas canvas, SizeParameters sizeParams, DrawableRadio radio)
        {

            // Boxes under 20 px of wide span are skipped unless the priority value is 4000 or
            // more.
            var rectW = (float)(((radio.ItsWideRightEdgeFrequency - radio.ItsWideLeftEdgeFrequency) * ItsHorizontalPixelsPerMHz));
            if (rectW < 20)
                if ((int)radio.ItsDrawingPriority < 4000)
                return; //don't draw labels for rects less than 20 pixels wide unless high priority

            var labelX = (radio.ItsCenterFrequency - XAxisMinFrequency) * ItsHorizontalPixelsPerMHz;
            string label = radio.ItsLabel;
            string labelSubtext = null;
            var isMultiLabel = radio.ItsLabel.Contains("\n");
            if (isMultiLabel)
            {
                // Splitting into at most two parts keeps any further newlines in the subtext.
                var nameArray = radio.ItsLabel.Split(new[] { '\n' }, 2);
                label = nameArray[0];
                labelSubtext = (nameArray.Length > 1 ? nameArray[1] : null);
            }
            var labelPaint = new SKPaint();
            // Highlighted radios get white semibold text on a box filled with the radio color;
            // others get slate text on a transparent box.
            labelPaint.Color = radio.ItsHighlightFontFlag ? SKColors.White : ToSK(mSlateColor);   
            labelPaint.TextSize = ItsLineThickness;   
            labelPaint.IsAntialias = true;
            labelPaint.Typeface = SKTypeface.FromFamilyName(
                "Rubik",
                radio.ItsHighlightFontFlag ? SKFontStyleWeight.SemiBold : SKFontStyleWeight.Normal,
                SKFontStyleWidth.Normal,
                SKFontStyleSlant.Upright);
            var labelWidth = labelPaint.MeasureText(label);
            var labelPaintMetrics = labelPaint.FontMetrics;
            var labelHeight = labelPaintMetrics.Descent - labelPaintMetrics.Ascent;

            SKPaint subtextPaint = null;
            var subtextHeight = 0f;
            var subtextWidth = 0f;
            SKFontMetrics subtextPaintMetrics = new SKFontMetrics();
            if (isMultiLabel && !string.IsNullOrEmpty(labelSubtext))
            {
                subtextPaint = new SKPaint();
                subtextPaint.Color = radio.ItsHighlightFontFlag ? SKColors.White : ToSK(mSlateColor);   
                // The subtext is drawn at 80 percent of the main text size.
                subtextPaint.TextSize = ItsLineThickness * 0.8f;   
                subtextPaint.IsAntialias = true;
                subtextPaint.Typeface = SKTypeface.FromFamilyName(
                    "Rubik",
                    radio.ItsHighlightFontFlag ? SKFontStyleWeight.SemiBold : SKFontStyleWeight.Normal,
                    SKFontStyleWidth.Normal,
                    SKFontStyleSlant.Italic);
                subtextPaintMetrics = subtextPaint.FontMetrics;
                subtextHeight = subtextPaintMetrics.Descent - subtextPaintMetrics.Ascent;
                subtextWidth =subtextPaint.MeasureText(labelSubtext);
            }

            var maxWidth = Math.Max(labelWidth, subtextWidth);
            var rectHeight = labelHeight + (isMultiLabel ? subtextHeight : 0);
            // A minimum height of 16.1 px keeps very small fonts from producing a thin box.
            if (rectHeight < 16.1f)
            {
                rectHeight = 16.1f;
            }

            // This is the peak's distance from the top of the plot area, without the top margin.
            // Peaks within 10 dBm of the axis maximum get the box 8 px below them, since above
            // would run off the top; all others get it 8 px above.
            var rectYBottom = (YAxisMaxRssi - radio.ItsRssi) * ItsVerticalPixelsPerDbm;
            var rectY = radio.ItsRssi > YAxisMaxRssi - 10
                ? rectYBottom + 8f
                : rectYBottom - rectHeight - 8;
            var rectX = labelX;

            const int PADDING = 5; // the number of pixels for the gap on each side of the label text
            // Each side gets 5 px of padding around the wider of the two text lines.
            var rectLeft = rectX - maxWidth/2 - PADDING;
            var leftOverlap = rectLeft - 1;
            // Both overlaps are measured before either shift. A box at rectX 10 that is 40 px wide
            // gives rectLeft −15 and leftOverlap −16, so it moves right by 16 to start at x = 1.
            var rectOverlap = sizeParams.ItsWidth - 1 - (rectLeft + maxWidth + PADDING*2);
            if (leftOverlap < 0)
            {
                rectX += Math.Abs(leftOverlap);
                rectLeft += Math.Abs(leftOverlap);
            }
            if (rectOverlap < 0)
            {
                rectX += (float)rectOverlap;
                rectLeft += (float)rectOverlap;
            }

            // Fill style with width 0 is used for the background, followed by a 3 px stroke in the
            // radio color for the border.
            var paint = BrushDrawingColorToSKPaint(radio.ItsHighlightFontFlag ? radio.ItsColor : Colors.Transparent, 0, false, false);
            canvas.DrawRect(new SKRect(rectLeft, rectY, rectLeft + maxWidth + PADDING * 2, rectY + rectHeight + 2), paint);
            canvas.DrawRect(new SKRect(rectLeft, rectY, rectLeft + maxWidth + PADDING * 2, rectY + rectHeight + 2), BrushDrawingColorToSKPaint(radio.ItsColor, 3, true, false));

            var labelTextX = rectX - labelWidth / 2;
            // Skia's ascent is negative, so subtracting it puts the top of the glyphs 1 px below
            // the box's top edge.
            var labelBaseline = rectY + 1 - labelPaintMetrics.Ascent;
            canvas.DrawText(label, labelTextX, labelBaseline, labelPaint);

            if (isMultiLabel && !string.IsNullOrEmpty(labelSubtext) && subtextPaint != null)
            {
                var subtextX = rectX - subtextWidth / 2;
                // The subtext baseline sits one subtext ascent below the main line's descent, so
                // the two lines stack without overlap.
                var subtextY = labelBaseline + labelPaintMetrics.Descent - subtextPaintMetrics.Ascent;
                canvas.DrawText(labelSubtext, subtextX, subtextY, subtextPaint);
                // Label paints are created per call and disposed here, unlike the cached paints
                // from BrushDrawingColorToSKPaint.
                subtextPaint.Dispose();
            }
            labelPaint.Dispose();
        }

        /// <summary>
        /// Returns a cached paint for the given color and style, creating it on first use. A solid
        /// value of true means a stroked outline with round joins; false means a fill. A dash of 10
        /// px on and 5 px off applies only to stroked paints. Callers must not dispose the result.
        /// </summary>
        private SKPaint BrushDrawingColorToSKPaint(System.Windows.Media.Color color, double strokeWidth, bool solid = true, bool dotted = false)
        {
            // The key includes every input that affects the paint, so two requests differing only
            // in stroke width get separate paints.
            string key = $"{color.A}_{color.R}_{color.G}_{color.B}_{strokeWidth}_{solid}_{dotted}";
            if (!mItsSkPaintCache.TryGetValue(key, out var paint))
            {
                paint = new SKPaint()
                {
                    IsAntialias = true,
                    Color = new SKColor(color.R, color.G, color.B, color.A),
                    Style = solid ? SKPaintStyle.Stroke : SKPaintStyle.Fill,
                    StrokeWidth = (float)strokeWidth
                };
                if (solid)
                    paint.StrokeJoin = SKStrokeJoin.Round;
                if (solid && dotted)
                    paint.PathEffect = SKPathEffect.CreateDash(new float[] { 10f, 5f }, 0);
                mItsSkPaintCache[key] = paint;
            }

            return paint;
        }
        private SKColor ToSK(System.Windows.Media.Color color) => new SKColor(
                color.R,
                color.G,
                color.B,
                color.A);

        /// <summary>
        /// Releases every cached paint and empties both caches; drawing after this creates and
        /// caches new paints again.
        /// </summary>
        public void Dispose()
        {
            // Dispose all shared SKPaint objects
            if (mItsSkPaintCache != null)
            {
                foreach (var paint in mItsSkPaintCache.Values)
                {
                    paint?.Dispose();
                }

                mItsSkPaintCache.Clear();
            }

            if (mItsTypefaceCache != null)
            {
                foreach (var typeface in mItsTypefaceCache.Values)
                {
                    typeface?.Dispose();
                }

                mItsTypefaceCache.Clear();
            }
        }
    }
}
