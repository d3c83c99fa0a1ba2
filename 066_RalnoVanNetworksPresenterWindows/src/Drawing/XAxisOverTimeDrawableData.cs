/*
 * Renders a horizontal time axis as a frozen WPF bitmap, with a line along the top edge and tick
 * marks with time labels going backwards from endTime. The constructor fixes the span, end time,
 * font size and tick interval. Each GetBitmap call refreshes the label colour, then draws onto a
 * Skia bitmap and converts it. Labels start at endTime rounded down to the tick interval, step
 * back one interval at a time, and are placed by pixels-per-second. Any label that would be
 * clipped at either edge is skipped.
 */
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using SkiaSharp;
using SkiaSharp.Views.WPF;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    public partial class XAxisOverTimeDrawableData : IDrawableData
    {
        private readonly TimeSpan xTimeSpan;

        private readonly DateTime endTime;

        internal readonly int tickSpacing;

        private readonly float fontSize;

        private SolidColorBrush fontColor;

        private readonly Typeface fontName;

        public XAxisOverTimeDrawableData(TimeSpan xTimeSpan, DateTime endTime, float scalingFactor)
        {
            this.xTimeSpan = xTimeSpan;
            // A scaling factor of 1.5 gives a 21-point font.
            this.fontSize = 14f * scalingFactor;
            this.endTime = endTime;
            this.fontName = new Typeface("Rubik");
            // Computed once, so the spacing stays fixed for this instance; a 90-second span gives
            // 30.
            this.tickSpacing = ComputeTickInterval(xTimeSpan);
        }

        private void SetBrushProperties()
        {
            // The colour starts as labelColor, or black if that is null. It is then replaced by
            // the application resource, but only if that resource resolves to a SolidColorBrush.
            fontColor = new SolidColorBrush(labelColor ?? Colors.Black);
            if (Application.Current != null)
            {
                SolidColorBrush brush = Application.Current.TryFindResource("_graphAxisBorderBrush") as SolidColorBrush;
                if (brush != null)
                {
                    fontColor = brush;
                }
            }
        }

        public System.Windows.Media.Imaging.BitmapSource GetBitmap(SizeParameters sizeParameters)
        {
            // Bails out before allocating, since an SKBitmap needs positive dimensions.
            if (sizeParameters.ItsHeight <= 0 || sizeParameters.ItsWidth <= 0)
            {
                return null;
            }
            // Runs on every render, so a change to the resource is picked up on the next bitmap.
            SetBrushProperties();
            using (SKBitmap sKBitmap = new SKBitmap(sizeParameters.ItsWidth, sizeParameters.ItsHeight, SKColorType.Bgra8888, SKAlphaType.Premul))
            {
                using (SKCanvas sKCanvas = new SKCanvas(sKBitmap))
                {
                    sKCanvas.Clear(SKColors.Transparent);
                    DrawAxisLine(sizeParameters, sKCanvas);
                    DrawTimeLabels(endTime, sizeParameters, sKCanvas);
                }
                // Called after the canvas is disposed, so the conversion sees the finished
                // drawing.
                sKBitmap.NotifyPixelsChanged();
                WriteableBitmap writeableBitmap = sKBitmap.ToWriteableBitmap();
                // Freezing makes the bitmap immutable so WPF can share it across threads.
                writeableBitmap.Freeze();
                return writeableBitmap;
            }
        }

        internal void DrawTimeLabels(DateTime itsValue, SizeParameters sizeParameters, SKCanvas canvas)
        {
            DateTime dateTime = FirstHourDateTime(itsValue);
            // Pixels per second: a width of 600 over a 60-second span gives 10.
            float itsWidth = (float)(sizeParameters.ItsWidth / xTimeSpan.TotalSeconds);
            System.Windows.Media.Color color = (!(fontColor == null)) ? fontColor.Color : Colors.Black;
            using (global::SkiaSharp.SKPaint paint = new global::SkiaSharp.SKPaint
            {
                Color = new SKColor(color.R, color.G, color.B, color.A),
                TextSize = fontSize,
                IsAntialias = true,
                Typeface = SkiaSharp.SKTypeface.FromFamilyName("Rubik")
            })
            {
                int tickIndex = 0;
                // The bound is a double ratio: a 60-second span with 5-second ticks gives 12
                // passes, and 90 seconds with 60-second ticks (ratio 1.5) gives 2.
                while (tickIndex < xTimeSpan.TotalSeconds / tickSpacing)
                {
                    float itsPositionOnXAxis = GetPositionOnXAxis(itsValue, dateTime, itsWidth);
                    string text = FormatTimeLabel(dateTime);
                    if (TryToAddLable(text, itsPositionOnXAxis, itsWidth, paint))
                    {
                        DrawText(canvas, text, itsPositionOnXAxis, paint);
                    }
                    // Steps backwards, so the first tick is nearest the right edge.
                    dateTime = dateTime.AddSeconds(-tickSpacing);
                    tickIndex++;
                }
            }
        }

        internal int ComputeTickInterval(TimeSpan xTimeSpan)
        {
            int spanSeconds = (int)xTimeSpan.TotalSeconds;
            // The cast truncates fractional seconds, so 30.9 seconds still counts as 30 and gets
            // 5-second ticks.
            return (spanSeconds <= 30) ? 5 : (spanSeconds <= 120 ? 30 : 60);
        }

        private float GetPositionOnXAxis(DateTime itsValue, DateTime valueToBeMeasured, float itsWidth)
        {
            // A time equal to itsValue maps to the right edge, and one a full span earlier maps to
            // 0. With a 60-second span, 15 seconds back and 10 px/s, the result is 450.
            return (float)((xTimeSpan.TotalSeconds - (itsValue - valueToBeMeasured).TotalSeconds) * itsWidth);
        }

        private DateTime FirstHourDateTime(DateTime dtValue)
        {
            // With 5-second ticks, 10:04:37.250 becomes 10:04:35.000; with 30-second ticks, it
            // becomes 10:04:30.
            DateTime dateTime = dtValue.AddSeconds(-dtValue.Second % tickSpacing);
            return dateTime.AddMilliseconds(-dtValue.Millisecond);
        }

        private bool TryToAddLable(string strDisplayLabel, float itsPositionOnXAxis, float itsWidth, global::SkiaSharp.SKPaint paint)
        {
            return FitsAtStart(itsPositionOnXAxis, strDisplayLabel, paint) && FitsAtEnd(itsPositionOnXAxis, strDisplayLabel, itsWidth, paint);
        }

        internal bool FitsAtStart(float itsPositionOnXAxis, string textLabel, global::SkiaSharp.SKPaint paint)
        {
            float width = paint.MeasureText(textLabel);
            // Labels are centred on the tick, so half their width must fit left of x.
            return itsPositionOnXAxis - width / 2f >= 0f;
        }

        internal bool FitsAtEnd(float itsPositionOnXAxis, string textLabel, float itsWidth, global::SkiaSharp.SKPaint paint)
        {
            float width = paint.MeasureText(textLabel);
            // The span times pixels-per-second is the bitmap width, so this tests the right edge.
            return itsPositionOnXAxis + width / 2f <= xTimeSpan.TotalSeconds * itsWidth;
        }

        private static void DrawText(SKCanvas canvas, string textLabel, float itsPositionOnXAxis, global::SkiaSharp.SKPaint paint)
        {
            float width = paint.MeasureText(textLabel);
            // Ascent is negative in Skia, so the text top sits about 5 pixels below the top edge,
            // under the 4-pixel tick.
            canvas.DrawText(textLabel, itsPositionOnXAxis - width / 2f, 5f - paint.FontMetrics.Ascent, paint);
            using (SKPaint paint2 = new SKPaint
            {
                Color = paint.Color,
                StrokeWidth = 2f,
                Style = SKPaintStyle.Stroke,
                IsAntialias = true
            })
            {
                canvas.DrawLine(itsPositionOnXAxis, 0f, itsPositionOnXAxis, 4f, paint2);
            }
        }

        internal string FormatTimeLabel(DateTime labelTime)
        {
            // The "h" format is 12-hour with no AM/PM, so 14:05:30 shows as "2:05:30" and 14:05:00
            // as "2:05".
            return (labelTime.Second != 0) ? string.Format("{0:h:mm:ss}", labelTime) : string.Format("{0:h:mm}", labelTime);
        }

        internal static void DrawAxisLine(SizeParameters sizeParameters, SKCanvas canvas)
        {
            using (SKPaint paint = new SKPaint
            {
                Color = SKColors.White,
                StrokeWidth = 2f,
                Style = SKPaintStyle.Stroke,
                IsAntialias = true
            })
            {
                // Drawn in fixed white at y=0, whatever the label colour is.
                canvas.DrawLine(0f, 0f, sizeParameters.ItsWidth, 0f, paint);
            }
        }
    }
}
