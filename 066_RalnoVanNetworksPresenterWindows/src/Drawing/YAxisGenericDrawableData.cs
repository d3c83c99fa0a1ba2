/*
 * Renders a vertical axis strip for a graph into a frozen WPF bitmap using SkiaSharp. The
 * constructor fixes the value range, tick values, alignment, font size and the height of a band
 * reserved at the bottom, the last two scaled by the given factor. GetBitmap clears a transparent
 * Skia canvas, draws the optional rotated title, the axis line and one text label per tick value,
 * then converts the result to a WriteableBitmap. Ticks map linearly, so minValue sits on the top
 * of the bottom band and maxValue on the top edge.
 */
using RalnoVan.Inssider;
using RalnoVan.Inssider.Enums;
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using RalnoVan.NetworksPresenter.Windows.Services;
using SkiaSharp;
using SkiaSharp.Views.WPF;
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
	public class YAxisGenericDrawableData : IDrawableData
	{
		private readonly List<float> yAxisDescriptorList;
		private readonly float minValue;
		private readonly float maxValue;
		private readonly NetworkGraphYAxisAlignmentEnum yAxisAlignment;
		private readonly int yAxisHeight;
		private readonly int yAxisWidth;
		private SolidColorBrush fontBrush;
		private readonly System.Windows.Media.Typeface typeface = new System.Windows.Media.Typeface("Rubik");
		private readonly string axisLabel;
		private float fontSize;
		private readonly System.Windows.Media.Typeface tonicBoldTypeface;

		public YAxisGenericDrawableData(NetworkGraphYAxisAlignmentEnum yAxisAlignment, List<float> yAxisDescriptorList,
			float minValue, float maxValue, int xAxisHeight, float scalingFactor, string label = null)
		{
			this.yAxisAlignment = yAxisAlignment;
			this.yAxisDescriptorList = yAxisDescriptorList;
			this.minValue = minValue;
			this.maxValue = maxValue;
			// Text and bottom band scale together: a factor of 1.5 gives 15 px text and a 30 px
			// band for xAxisHeight 20.
			this.fontSize = 10f * scalingFactor;
			this.InitFontStylize();
			this.yAxisHeight = (int)(xAxisHeight * scalingFactor);
			this.axisLabel = label;
			this.tonicBoldTypeface = new System.Windows.Media.Typeface(new FontFamily("Rubik"), System.Windows.FontStyles.Normal, System.Windows.FontWeights.Bold, System.Windows.FontStretches.Normal);
		}

		private void InitFontStylize()
		{
			fontBrush = StaticColorService.ColorToSolidColorBrush(StaticColorService.ItsDefaultAxisColor);
		}

		/// <summary>
		/// Get the bitmap of custom axis ranges.
		/// </summary>
		public BitmapSource GetBitmap(SizeParameters sizeParameters)
		{
			var totalHeight = sizeParameters.ItsHeight;

			// A zero or negative width or height yields null and nothing is drawn.
			if (totalHeight <= 0 || sizeParameters.ItsWidth <= 0) return null;

			using (var graphBitmap = new SKBitmap(sizeParameters.ItsWidth, sizeParameters.ItsHeight, SKColorType.Bgra8888, SKAlphaType.Premul))
			{
				using (var canvas = new SKCanvas(graphBitmap))
				{
					canvas.Clear(SKColors.Transparent);

					RenderAxisLabel(sizeParameters, canvas);
					DrawAxisLine(sizeParameters, canvas);
					RenderWiFiRangeDescriptors(sizeParameters, canvas);
				}

				graphBitmap.SetImmutable();
				WriteableBitmap writeableBitmap = graphBitmap.ToWriteableBitmap();
				// Freezing makes the bitmap read-only so WPF can share it across threads.
				writeableBitmap.Freeze();
				return writeableBitmap;
			}
		}

		/// <summary>
		/// Render the rotated axis label onto the bitmap
		/// </summary>
		private void RenderAxisLabel(SizeParameters sizeParameters, SKCanvas dc)
		{
			if (axisLabel == null)
				return;

			// Without a brush the colour falls back to alpha 0, so the text draws invisibly.
			var fontBrushColor = this.fontBrush != null ? this.fontBrush.Color : Color.FromArgb(0, 255, 255, 255);
			using (SKPaint paint = new SKPaint())
			{
				paint.Color = new SKColor(fontBrushColor.R, fontBrushColor.G, fontBrushColor.B, fontBrushColor.A);
				paint.TextSize = fontSize;
				paint.IsAntialias = true;
				paint.Typeface = SKTypeface.FromFamilyName("Rubik");

				var descriptorStringPixelWidth = paint.MeasureText(axisLabel);

				dc.Save();
				dc.RotateDegrees(270f);
				// Rotating by 270 degrees maps drawn (x, y) to canvas (y, -x), so text reads
				// upward and x counts negative rows; this x centres it above the bottom band:
				// height 200, band 40 and width 60 give x -110, rows 110 to 50 around 80, and the
				// glyph tops sit 6 px from the left edge.
				float x = yAxisHeight + (sizeParameters.ItsHeight - yAxisHeight - descriptorStringPixelWidth) / 2f - sizeParameters.ItsHeight;
				dc.DrawText(axisLabel, x, 6f - paint.FontMetrics.Ascent, paint);
				dc.Restore();
			}
		}

		/// <summary>
		/// Render axis range descriptors onto the bitmap
		/// </summary>
		private void RenderWiFiRangeDescriptors(SizeParameters sizeParameters, SKCanvas canvas)
		{
			// Pixels per value unit over the area above the bottom band.
			var scalingFactor = (sizeParameters.ItsHeight - this.yAxisHeight) / (maxValue - minValue);

			var fontBrushColor = this.fontBrush != null ? this.fontBrush.Color : Color.FromArgb(0, 255, 255, 255);
			using (SKPaint paint = new SKPaint())
			{
				paint.Color = new SKColor(fontBrushColor.R, fontBrushColor.G, fontBrushColor.B, fontBrushColor.A);
				paint.TextSize = fontSize;
				paint.IsAntialias = true;
				paint.Typeface = SKTypeface.FromFamilyName("Rubik", SKFontStyleWeight.SemiBold, SKFontStyleWidth.Normal, SKFontStyleSlant.Upright);

				foreach (var point in this.yAxisDescriptorList)
				{
					// With height 200, band 40 and range -100 to -20 the factor is 2, so -60 lands
					// on row 80.
					var value = this.yAxisHeight + ((point - minValue) * scalingFactor);
					var valueAdjusted = (sizeParameters.ItsHeight - value);

					string descriptorString;
					// With maxValue below 1, values print as whole percentages, 0.25 as 25 with
					// the culture's percent sign.
					if (maxValue < 1)
					{
						descriptorString = String.Format("{0:P0}", point);
					}
					else
					{
						descriptorString = String.Format("{0}", point);
					}
					DrawLabel(sizeParameters, canvas, descriptorString, paint, valueAdjusted);
				}
			}
		}

		internal void DrawLabel(SizeParameters sizeParameters, SKCanvas dc, String descriptorString, SKPaint paint, float value)
		{
			// The measured width right-aligns the text 8 px from the right edge for a Left axis.
			var descriptorStringPixelLength = paint.MeasureText(descriptorString);

			// draw it on right edge or left edge, depending on the axis alignment
			var position = yAxisAlignment == NetworkGraphYAxisAlignmentEnum.Left ?
				sizeParameters.ItsWidth - 8 - descriptorStringPixelLength :
				8f;

			var fontMetrics = paint.FontMetrics;
			float topOfDescriptor = fontMetrics.Descent - fontMetrics.Ascent;

			// Subtracting half the text height, then the negative ascent, centres the text on the
			// tick row: ascent -9 and descent 3 turn row 80 into 74, baseline 83.
			value -= topOfDescriptor / 2;

			dc.DrawText(descriptorString, position, value - fontMetrics.Ascent, paint);
		}

		internal void DrawAxisLine(SizeParameters sizeParameters, SKCanvas dc)
		{
			var brushColor = this.fontBrush != null ? this.fontBrush.Color : Color.FromArgb(0, 255, 255, 255);
			using (var pen = new SKPaint())
			{
				pen.Color = new SKColor(brushColor.R, brushColor.G, brushColor.B, brushColor.A);
				pen.StrokeWidth = 1;
				pen.Style = SKPaintStyle.Stroke;
				pen.IsAntialias = true;

				// The line runs on the right edge for a Left axis, else the left, from the top of
				// the bottom band up to row yAxisWidth.
				int desiredX = yAxisAlignment == NetworkGraphYAxisAlignmentEnum.Left ? sizeParameters.ItsWidth : 0;
				int desiredY = sizeParameters.ItsHeight - this.yAxisHeight;

				dc.DrawLine(desiredX, desiredY, desiredX, this.yAxisWidth, pen);
			}
		}
	}
}
