// Stand-in for SciChart (not served by any registry here): charts hold their data and settings; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Numerics.CoordinateCalculators;
using SciChart.Charting.Visuals.Axes;
using SciChart.Data.Model;
using SciChart.Drawing.Common;

namespace SciChart.Charting
{
    public enum XyDirection
    {
        XDirection,
        YDirection,
        XYDirection,
    }
}

namespace SciChart.Charting.Numerics.CoordinateCalculators
{
    /// <summary>Turns a data value into a pixel coordinate.</summary>
    public interface ICoordinateCalculator<T>
    {
        double GetCoordinate(T dataValue);
    }
}

namespace SciChart.Charting.Visuals
{
    /// <summary>The chart control: it holds its X axis; it draws nothing here.</summary>
    public class SciChartSurface : Control
    {
        public AxisBase XAxis { get; set; }
    }
}

namespace SciChart.Charting.Visuals.Axes
{
    public interface IAxisParams
    {
        IRange DataRange { get; }
    }

    public abstract class AxisBase : Control, IAxisParams
    {
        public IRange DataRange { get; set; }

        /// <summary>
        /// The data value at a pixel along the axis, linear over its data range and width; the
        /// pixel itself while the axis has no range.
        /// </summary>
        public IComparable GetDataValue(double pixelCoordinate)
        {
            double fraction = ActualWidth > 0 ? pixelCoordinate / ActualWidth : 0;
            if (DataRange is DateRange dates)
            {
                return dates.Min.AddTicks((long)((dates.Max - dates.Min).Ticks * fraction));
            }

            if (DataRange is DoubleRange values)
            {
                return values.Min + (values.Max - values.Min) * fraction;
            }

            return pixelCoordinate;
        }
    }

    public class NumericAxis : AxisBase
    {
    }
}

namespace SciChart.Charting.Visuals.Axes.LabelProviders
{
    /// <summary>Formats axis labels; by default a value's own text.</summary>
    public class NumericLabelProvider
    {
        public virtual string FormatLabel(IComparable dataValue)
        {
            return dataValue == null ? string.Empty : dataValue.ToString();
        }

        public virtual string FormatCursorLabel(IComparable dataValue)
        {
            return FormatLabel(dataValue);
        }
    }
}

namespace SciChart.Charting.Numerics.TickProviders
{
    /// <summary>Gives the tick values of a numeric axis.</summary>
    public abstract class NumericTickProvider
    {
        public abstract IList<double> GetMajorTicks(IAxisParams axis);

        public abstract IList<double> GetMinorTicks(IAxisParams axis);
    }
}

namespace SciChart.Charting.Visuals.RenderableSeries
{
    /// <summary>What one render pass hands a series: its points and the axes' calculators.</summary>
    public interface IRenderPassData
    {
        IPointSeries PointSeries { get; }

        ICoordinateCalculator<double> XCoordinateCalculator { get; }

        ICoordinateCalculator<double> YCoordinateCalculator { get; }
    }

    /// <summary>A series on the chart; a chart that renders calls Draw once per pass.</summary>
    public class BaseRenderableSeries : Control
    {
        public Color Stroke { get; set; }

        public IDataSeries DataSeries { get; set; }

        protected virtual void Draw(IRenderContext2D renderContext, IRenderPassData renderPassData)
        {
        }
    }

    /// <summary>A series whose subclass draws it.</summary>
    public class CustomRenderableSeries : BaseRenderableSeries
    {
    }
}

namespace SciChart.Charting.Visuals.Annotations
{
    public enum AnnotationCanvas
    {
        AboveChart,
        BelowChart,
    }

    public enum HorizontalAnchorPoint
    {
        Left,
        Center,
        Right,
    }

    public enum VerticalAnchorPoint
    {
        Top,
        Center,
        Bottom,
    }
}

namespace SciChart.Charting.Visuals.Events
{
    public class AnnotationDragDeltaEventArgs : EventArgs
    {
    }
}
