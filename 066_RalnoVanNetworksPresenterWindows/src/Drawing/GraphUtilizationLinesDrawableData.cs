/*
 * Draws a horizontal grid line for each y-axis value onto a transparent SkiaSharp bitmap, then
 * turns it into a frozen WPF bitmap. The constructor stores the axis range and the values and
 * takes the line colour from StaticColorService. GetBitmap creates the canvas, and
 * DrawDescriptorLine maps each value to a pixel row.
 */
using RalnoVan.Inssider.Enums;
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.NetworksPresenter.Windows.Services;
using SkiaSharp;
using SkiaSharp.Views.WPF;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    public class GraphUtilizationLinesDrawableData : IDrawableData
    {
        #region Private Members
        private readonly List<float> _yAxisDescriptorList;
        private readonly float _minValue;
        private readonly float _maxValue;
        private readonly NetworkGraphYAxisAlignmentEnum _yAxisAlignment;
        private SolidColorBrush _lineBrush;
        #endregion //Private Members

        #region Constructors
        public GraphUtilizationLinesDrawableData(NetworkGraphYAxisAlignmentEnum yAxisAlignment, List<float> yAxisDescriptorList, float minValue, float maxValue)
        {
            _yAxisAlignment = yAxisAlignment;
            _yAxisDescriptorList = yAxisDescriptorList;
            _minValue = minValue;
            _maxValue = maxValue;
            // The colour is read once here, so later changes in StaticColorService do not reach
            // this instance.
            _lineBrush = StaticColorService.ItsDefaultAxisColor.ToSolidColorBrush();
        }
        #endregion //Constructors

        #region Public Members



        public BitmapSource GetBitmap(SizeParameters sizeParameters)
        {
            // Callers get null instead of a bitmap for a zero or negative size.
            if (sizeParameters.ItsWidth <= 0 || sizeParameters.ItsHeight <= 0)
            {
                return null;
            }

            using (var bitmap = new SKBitmap(sizeParameters.ItsWidth, sizeParameters.ItsHeight, SKColorType.Bgra8888, SKAlphaType.Premul))
            {
                using (var canvas = new SKCanvas(bitmap))
                {
                    // Canvas背景を透明にするための処理
                    canvas.Clear(SKColors.Transparent);
                    DrawDescriptorLine(sizeParameters, canvas);
                }

                // Tells SkiaSharp that the pixels changed through the canvas before they are read
                // for conversion.
                bitmap.NotifyPixelsChanged();
                var writeableBitmap = bitmap.ToWriteableBitmap();
                // Freezing makes the result read-only and usable outside the creating thread.
                writeableBitmap.Freeze();
                return writeableBitmap;
            }
        }
        #endregion //Public Members

        #region Private Members
        private void DrawDescriptorLine(SizeParameters sizeParameters, SKCanvas canvas)
        {
            // Pixels per axis unit. Equal min and max give a non-finite float factor rather than
            // an exception.
            float heightFactor = sizeParameters.ItsHeight / (_maxValue - _minValue);
            using (SKPaint paint = new SKPaint())
            {
                paint.Color = _lineBrush.Color.ToSKColor();
                paint.StrokeWidth = 1;
                paint.Style = SKPaintStyle.Stroke;
                paint.IsAntialias = true;
                foreach (float yAxisValue in _yAxisDescriptorList)
                {
                    // The axis is flipped because canvas rows grow downward. With height 200, min
                    // 0 and max 100, the factor is 2, so value 25 lands at 200 - 50 = 150. Max
                    // lands at row 0, and values outside the range fall off the canvas.
                    float yValue = sizeParameters.ItsHeight - ((yAxisValue - _minValue) * heightFactor);
                    // Each line spans the full bitmap width.
                    canvas.DrawLine(0, yValue, sizeParameters.ItsWidth, yValue, paint);
                }
            }
        }
        #endregion //Private Members
    }
}
