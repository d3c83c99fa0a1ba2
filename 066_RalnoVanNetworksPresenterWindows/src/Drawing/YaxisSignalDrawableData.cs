/*
 * Renders a vertical signal axis into a frozen WPF bitmap with SkiaSharp. GetBitmap rejects
 * non-positive sizes, rebuilds brushes from StaticColorService, then on a transparent canvas draws
 * the optional rotated label, the axis line and one value label per descriptor. Values map
 * linearly from the min–max range onto the height above the x-axis strip, with larger values
 * nearer the top. The alignment decides which edge holds the line and the labels.
 */
using RalnoVan.Inssider.Enums;
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using RalnoVan.NetworksPresenter.Windows.Services;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SkiaSharp;
using SkiaSharp.Views.WPF;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    public class YAxisSignalDrawableData : IDrawableData
	{
		/// <summary>
		/// Values drawn as tick labels; the caller's list is kept by reference, not copied.
		/// </summary>
		readonly private List<int>
			ItsYaxisDescriptorList;

		readonly private float
			ItsMinValue,
			ItsMaxValue;

		readonly private NetworkGraphYAxisAlignmentEnum
			ItsAxisAlignment;

		readonly private int
			ItsXAxisHeight,
			ItsTopMarginInPixels;

		readonly private string
			ItsYAxisLabel;

		private float
			ItsLabelFontSize;

		readonly private Typeface ItsTypeFace;

		readonly private Typeface ItsLabelTypeFace = new Typeface("Rubik");

		private SolidColorBrush
			ItsColorAxis,
			ItsColorGoodSignal,
			ItsColorLowSignal;

		private Pen
			ItsPenAxis,
			ItsPenGoodSignal,
			ItsPenLowSignal;

		public YAxisSignalDrawableData(NetworkGraphYAxisAlignmentEnum yAxisAlignment,
            List<int> yAxisDescriptorList, float minValue,
            float maxValue, int xAxisHeight, int topMargin, float scalingFactor, string label = null)
		{
            ItsAxisAlignment = yAxisAlignment;
			ItsYaxisDescriptorList = yAxisDescriptorList;
			ItsMinValue = minValue;
			ItsMaxValue = maxValue;
			// Only the x-axis height and the font size are scaled; the top margin is used as
			// given.
			ItsXAxisHeight = (int)(xAxisHeight * scalingFactor);
			ItsTopMarginInPixels = topMargin;
			ItsYAxisLabel = label;
			ItsLabelFontSize = (float)(10 * scalingFactor);
			ItsTypeFace = new Typeface(new FontFamily("Rubik"), FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
		}

		/// <summary>
		/// Runs on every GetBitmap call, so each bitmap uses the colors StaticColorService holds at
		/// that moment.
		/// </summary>
		private void InitializeBrushesForYAxis()
		{
			ItsColorAxis = StaticColorService.ColorBrushFromSrBrush(StaticColorService.ItsDefaultAxisColor);
			ItsColorGoodSignal = StaticColorService.ColorBrushFromSrBrush(StaticColorService.ItsGoodSignalColor);
			ItsColorLowSignal = StaticColorService.ColorBrushFromSrBrush(StaticColorService.ItsLowSignalColor);
            ItsPenAxis = new Pen(ItsColorAxis, 1);
            ItsPenGoodSignal = new Pen(ItsColorGoodSignal, 1);
            ItsPenLowSignal = new Pen(ItsColorLowSignal, 1);
        }

        public BitmapSource GetBitmap(SizeParameters sizeParameters)
        {
			if (sizeParameters.ItsWidth <= 0 || sizeParameters.ItsHeight <= 0)
			{
				return null;
			}

			// Ensure brushes are initialized before drawing b/c InitializeBrushesForYAxis depends on ASR
			// to be running and StaticColorService be set up. If either of those aren't setup in time
			// the app crashes.
			InitializeBrushesForYAxis();

			using (SKBitmap bm = new SKBitmap(sizeParameters.ItsWidth, sizeParameters.ItsHeight,
				SKColorType.Bgra8888, SKAlphaType.Premul))
			{
				using (SKCanvas canvas = new SKCanvas(bm))
				{
					canvas.Clear(SKColors.Transparent);

					DrawYAxisText(sizeParameters, canvas);
					DrawAxisLine(sizeParameters, canvas);
					DrawYAxisValues(sizeParameters, canvas);
				}

				// Tells SkiaSharp the pixels changed before they are copied into the WPF bitmap.
				bm.NotifyPixelsChanged();

				var bitmapSource = bm.ToWriteableBitmap();
				// Freezing makes the bitmap read-only, so WPF can share it across threads.
				bitmapSource.Freeze();

				return bitmapSource;
			}
        }

		private void DrawYAxisText(SizeParameters sizeParameters, SKCanvas canvas)
		{
			//Return if there's no axis label
			if (ItsYAxisLabel == null)
			{
				return;
			}

			// A missing brush falls back to transparent instead of throwing.
			var color = ItsColorAxis?.Color ?? Colors.Transparent;
			using (SKPaint paint = new SKPaint
			{
				Color = new SKColor(color.R, color.G, color.B, color.A),
				TextSize = ItsLabelFontSize,
				IsAntialias = true,
				Typeface = SKTypeface.FromFamilyName(ItsLabelTypeFace.FontFamily.Source),
			})
			{
				var textWidth = paint.MeasureText(ItsYAxisLabel);

				canvas.Save();
				// After a 270 degree turn, positive x points up the control and y points right, so
				// the text reads bottom to top.
				canvas.RotateDegrees(270f);

				// Centers the label in the area above the x-axis strip. With height 300, strip 30
				// and text width 60, this gives 135, so the offset is -165. The text then spans
				// device y 105 to 165, and its top sits about 6 px from the left edge.
				var yLocationGraphActualHeight = (float)(ItsXAxisHeight + (sizeParameters.ItsHeight - ItsXAxisHeight - textWidth) / 2);

				//as the new SkiaSharp canvas has placed the origen on top instead of on the bottom we need to reposition the Y axis Label text
				var OldDrawingVisualXoffset = (float)(yLocationGraphActualHeight - sizeParameters.ItsHeight);

				canvas.DrawText(ItsYAxisLabel, OldDrawingVisualXoffset, 6 - paint.FontMetrics.Ascent, paint);
				canvas.Restore();
			}
		}

		private void DrawYAxisValues(SizeParameters sizeParameters, SKCanvas canvas)
		{
			float y;
			// Gives pixels per value unit. With height 300, strip 30, min -100 and max -20, the
			// factor is 270/80 = 3.375. Equal min and max make this float division yield infinity
			// or NaN.
			float heightFactor = (sizeParameters.ItsHeight - ItsXAxisHeight) / (ItsMaxValue - ItsMinValue);
			ItsYaxisDescriptorList.ForEach(v =>
			{
				string yText = v.ToString();
				// Values of -70 or lower use the low-signal color, so -70 is low and -69 is good.
				Color brush = v <= -70 ? ItsColorLowSignal.Color : ItsColorGoodSignal.Color;
                using (SKPaint paint = new SKPaint
				{
					Color = new SKColor(brush.R, brush.G, brush.B, brush.A),
					TextSize = ItsLabelFontSize,
					IsAntialias = true,
					Typeface = SKTypeface.FromFamilyName("Rubik", SKFontStyleWeight.SemiBold, SKFontStyleWidth.Normal, SKFontStyleSlant.Upright),
				})
				{
					// This reduces to (max - v) * factor, so -70 lands at 50 * 3.375 = 168.75 px
					// from the top.
					y = (ItsMaxValue - ItsMinValue) * heightFactor - (v - ItsMinValue) * heightFactor;
					DrawLabelText(sizeParameters, canvas, yText, paint, y);
				}
			});
		}

		internal void DrawLabelText(SizeParameters sizeParameters, SKCanvas canvas, string str, SKPaint pen, float yCoordinate)
		{
			var strWidth = pen.MeasureText(str);
			float xCoordinate;

			var fontMetrics = pen.FontMetrics;
			var textHeight = fontMetrics.Descent - fontMetrics.Ascent;
			// Moves the text up half its height so it is centered on the tick's y position.
			// Subtracting the negative ascent later turns the top edge into a baseline.
			yCoordinate -= textHeight / 2f;

			switch (ItsAxisAlignment)
			{
				case NetworkGraphYAxisAlignmentEnum.Left:
					// With Left alignment, the text is right-aligned 8 px inside the right edge,
					// beside the axis line drawn there.
					xCoordinate = sizeParameters.ItsWidth - 8 - strWidth;
					break;
				default:
					xCoordinate = 8f;
					break;
			}

			canvas.DrawText(str, xCoordinate, yCoordinate - fontMetrics.Ascent, pen);
		}

		internal void DrawAxisLine(SizeParameters sizeParameters, SKCanvas canvas)
		{
			var color = ItsColorAxis?.Color ?? Colors.Transparent;
			using (SKPaint paint = new SKPaint
			{
				Color = new SKColor(color.R, color.G, color.B, color.A),
				StrokeWidth = 1,
				Style = SKPaintStyle.Stroke,
				IsAntialias = true
			})
			{
				// Left alignment puts the line on the right edge of this bitmap; any other value
				// puts it at x = 0.
				var xAxisPosition = ItsAxisAlignment == NetworkGraphYAxisAlignmentEnum.Left ? sizeParameters.ItsWidth : 0;

				// The line runs from the top of the x-axis strip up to the top margin.
				var start = new SKPoint(xAxisPosition, sizeParameters.ItsHeight - ItsXAxisHeight);
				var end = new SKPoint(xAxisPosition, ItsTopMarginInPixels);

				canvas.DrawLine(start, end, paint);
			}
		}
	}
}
