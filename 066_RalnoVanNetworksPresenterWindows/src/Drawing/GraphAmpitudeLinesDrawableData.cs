/*
 * Renders dashed horizontal guide lines for a network graph into frozen, transparent WPF bitmaps
 * through SkiaSharp. One constructor takes integer amplitude levels with a min/max range, and the
 * other takes time-axis elements; both then load two colours from application resources on the
 * dispatcher thread. GetBitmap draws the amplitude list and GetHorizontalLineBitmap draws the
 * time-axis list, so each method pairs with the constructor that filled its list. Lines sit below
 * a top margin, and the value range is mapped onto the remaining height.
 */
using RalnoVan.Inssider.Enums;
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using RalnoVan.NetworksPresenter.Windows.Models;
using SkiaSharp;
using SkiaSharp.Views.WPF;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    public class GraphAmpitudeLinesDrawableData : IDrawableData
    {
        public GraphAmpitudeLinesDrawableData(NetworkGraphYAxisAlignmentEnum yAxisAlignment, List<int> yAxisDescriptorList, float minValue, float maxValue, int topMargin)
        {
            this._yAxisAlignment = yAxisAlignment;
            this._yAxisDescriptorValues = yAxisDescriptorList;
            this._maxValue = maxValue;
            this._minValue = minValue;
            this._topMargin = topMargin;

            // Dispatcher.Invoke runs InitializeBrushes synchronously on the UI thread. A
            // TaskCanceledException, such as one raised while the dispatcher shuts down, is
            // swallowed, so the brushes can stay null and drawing then falls back to blue.
            try
            {
                if (Application.Current is not null)
                {
                    Application.Current.Dispatcher.Invoke(new Action(InitializeBrushes));
                }
            }
            catch (TaskCanceledException)
            {
            }
        }

        /// <summary>
        /// This form leaves _minValue and _maxValue at zero, because only the time-axis lines are
        /// drawn from it.
        /// </summary>
        public GraphAmpitudeLinesDrawableData(NetworkGraphYAxisAlignmentEnum yAxisAlignment, List<TimeAxisDescriptorElement> yAxisDescriptorList, int topMargin)
        {
            this._yAxisAlignment = yAxisAlignment;
            this._horizontalYAxisElements = yAxisDescriptorList;
            this._topMargin = topMargin;

            try
            {
                if (Application.Current is not null)
                {
                    Application.Current.Dispatcher.Invoke(new Action(InitializeBrushes));
                }
            }
            catch (TaskCanceledException)
            {
            }
        }

        private void InitializeBrushes()
        {
            // Both fields start as one shared empty brush, so if a resource is missing, the two
            // fields refer to the same object.
            this._midLineBrush = this._midLinesBrush = new SolidColorBrush();
            if (Application.Current is null)
            {
                return;
            }
            // The resource is cloned so that setting Opacity below changes a private copy and not
            // the shared application resource.
            if (Application.Current.TryFindResource("_goodSignalBrush") is SolidColorBrush brush)
            {
                this._midLineBrush = brush.Clone();
            }
            if (Application.Current.TryFindResource("_lowSignalBrush") is SolidColorBrush brush1)
            {
                this._midLinesBrush = brush1.Clone();
            }
            this._midLineBrush.Opacity = 0.7;
            this._midLinesBrush.Opacity = 0.3;
            this._pen = new Pen(this._midLineBrush, 1);
            this._pen.DashStyle = DashStyles.Dash;
            this._pen1 = new Pen(this._midLinesBrush, 1);
            this._pen1.DashStyle = DashStyles.Dash;
        }

        public BitmapSource GetBitmap(SizeParameters sizeParameters)
        {
            // Non-positive sizes give null instead of a bitmap, and callers must handle that.
            if (sizeParameters.ItsHeight <= 0 || sizeParameters.ItsWidth <= 0)
            {
                return null;
            }

            using (SKBitmap bitmap = new SKBitmap(sizeParameters.ItsWidth, sizeParameters.ItsHeight, SKColorType.Bgra8888, SKAlphaType.Premul))
            {
                using (SKCanvas skCanvas = new SKCanvas(bitmap))
                {
                    skCanvas.Clear(SKColors.Transparent);
                    DrawHorizontalAmpitudeLines(sizeParameters, skCanvas);
                }
                bitmap.SetImmutable();
                WriteableBitmap writeableBitmap = bitmap.ToWriteableBitmap();
                // Freezing makes the bitmap read-only, so it can be handed across threads.
                writeableBitmap.Freeze();
                return writeableBitmap;
            }
        }

        public BitmapSource GetHorizontalLineBitmap(SizeParameters sizeParameters)
        {
            if(sizeParameters.ItsHeight <= 0 || sizeParameters.ItsWidth <= 0)
            {
                return null;
            }

            using (SKBitmap bitmap = new (sizeParameters.ItsWidth, sizeParameters.ItsHeight, SKColorType.Bgra8888, SKAlphaType.Premul))
            {
                using (SKCanvas skCanvas = new SKCanvas(bitmap))
                {
                    skCanvas.Clear(SKColors.Transparent);
                    DrawHorizontalLine(sizeParameters, skCanvas);
                }

                bitmap.SetImmutable();
                WriteableBitmap writeableBitmap = bitmap.ToWriteableBitmap();
                writeableBitmap.Freeze();
                return writeableBitmap;
            }
        }

        private void DrawHorizontalLine(SizeParameters parameters, SKCanvas skCanvas)
        {
            var midLineBrush = _midLineBrush?.Color ?? Colors.Blue;
            SKPaint mlPaint = new SKPaint();
            mlPaint.PathEffect = SKPathEffect.CreateDash(new float[] { 1, 1 }, 0);
            mlPaint.IsAntialias = true;
            mlPaint.Style = SKPaintStyle.Stroke;
            mlPaint.StrokeWidth = 1;
            mlPaint.Color = new SKColor(midLineBrush.R, midLineBrush.G, midLineBrush.B, midLineBrush.A);
            using (mlPaint)
            {
                foreach (var yAxisElement in _horizontalYAxisElements)
                {
                    // Maps a centre value onto the height below the top margin, measured up from
                    // the bottom edge. For example, height 200, margin 20, time span 60 and centre
                    // 30 give 200 - 30 * 3 = 110.
                    float lineXPos = parameters.ItsHeight - ((yAxisElement.ItsCenterValue) * ((parameters.ItsHeight - _topMargin) / yAxisElement.ItsSelectedTimeSpan));
                    skCanvas.DrawLine(0, lineXPos, parameters.ItsWidth, lineXPos, mlPaint);
                }
            }
        }

        private void DrawHorizontalAmpitudeLines(SizeParameters parameters, SKCanvas skCanvas)
        {
            // Pixels per amplitude unit. For example, height 300, margin 20, min -100 and max -30
            // give 280 / 70 = 4. Equal min and max divide by zero.
            float horizontalYScaleFactor = (parameters.ItsHeight - _topMargin)/ (_maxValue - _minValue);
            var midLineBrush = _midLineBrush?.Color ?? Colors.Blue;
            var midLinesBrush = _midLinesBrush?.Color ?? Colors.Blue;

            var goodColor = new SKColor(midLineBrush.R, midLineBrush.G, midLineBrush.B, midLineBrush.A);
            var badColor = new SKColor(midLinesBrush.R, midLinesBrush.G, midLinesBrush.B, midLinesBrush.A);

            foreach (int data in _yAxisDescriptorValues)
            {
                // Levels at or below -70 use the low-signal colour, and higher levels use the
                // good-signal colour.
                var color = data <= -70 ? badColor : goodColor;

                // A new paint is created and disposed for each level, because the colour can
                // change from one line to the next.
                using (SKPaint mlPaint = new())
                {
                    mlPaint.PathEffect = SKPathEffect.CreateDash(new float[] { 1, 1 }, 0);
                    mlPaint.IsAntialias = true;
                    mlPaint.Style = SKPaintStyle.Stroke;
                    mlPaint.StrokeWidth = 1;
                    mlPaint.Color = new SKColor(color.Red, color.Green, color.Blue, color.Alpha);

                    // With the numbers above, level -70 lands at 300 - 30 * 4 = 180, and level -30
                    // lands at 20, the top of the area below the margin.
                    float lineXPos = parameters.ItsHeight - ((data - _minValue) * horizontalYScaleFactor);
                    skCanvas.DrawLine(0, lineXPos, parameters.ItsWidth, lineXPos, mlPaint);
                }
            }

        }

        /// <summary>
        /// Amplitude levels that GetBitmap draws, each placed between _minValue and _maxValue.
        /// </summary>
        private readonly List<int> _yAxisDescriptorValues;

        /// <summary>
        /// Time-axis elements whose centre values GetHorizontalLineBitmap draws.
        /// </summary>
        private readonly List<TimeAxisDescriptorElement> _horizontalYAxisElements;

        private readonly float _maxValue;

        private readonly float _minValue;

        private readonly NetworkGraphYAxisAlignmentEnum _yAxisAlignment;

        private readonly int _topMargin;

        /// <summary>
        /// Good-signal colour, used for time-axis lines and for amplitude levels above -70.
        /// </summary>
        private System.Windows.Media.SolidColorBrush _midLineBrush;

        /// <summary>
        /// Low-signal colour, used for amplitude levels at or below -70.
        /// </summary>
        private System.Windows.Media.SolidColorBrush _midLinesBrush;

        private Pen _pen;

        private Pen _pen1;
    }
}
