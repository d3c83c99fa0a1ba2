// Stand-in for SciChart (not served by any registry here): charts hold their data and settings; nothing is drawn.
using System;
using System.Windows;
using System.Windows.Media;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.Annotations;
using SciChart.Charting.Visuals.Events;
using SciChart.Charting.Visuals.RenderableSeries;

namespace SciChart.Charting.Model.ChartSeries
{
    /// <summary>A series as a view model binds it; ViewType is the control the chart makes for it.</summary>
    public interface IRenderableSeriesViewModel
    {
        Type ViewType { get; }

        IDataSeries DataSeries { get; set; }

        string StyleKey { get; set; }
    }

    public class BaseRenderableSeriesViewModel : IRenderableSeriesViewModel
    {
        public virtual Type ViewType
        {
            get { return typeof(BaseRenderableSeries); }
        }

        public IDataSeries DataSeries { get; set; }

        public string StyleKey { get; set; }

        /// <summary>Another name the project uses for DataSeries.</summary>
        public IDataSeries RenderableSeriesDataSeries
        {
            get { return DataSeries; }
            set { DataSeries = value; }
        }

        /// <summary>Another name the project uses for StyleKey.</summary>
        public string RenderableSeriesStyleKey
        {
            get { return StyleKey; }
            set { StyleKey = value; }
        }

        public Color Stroke { get; set; }

        public double ZeroLineY { get; set; }

        public bool AntiAliasing { get; set; } = true;
    }

    public class ColumnRenderableSeriesViewModel : BaseRenderableSeriesViewModel
    {
        public Brush Fill { get; set; }
    }

    public class BoxPlotRenderableSeriesViewModel : BaseRenderableSeriesViewModel
    {
    }

    /// <summary>An annotation as a view model binds it; the chart raises its drag events.</summary>
    public interface IAnnotationViewModel
    {
        IComparable X1 { get; set; }

        IComparable X2 { get; set; }

        IComparable Y1 { get; set; }

        IComparable Y2 { get; set; }

        string StyleKey { get; set; }

        bool IsEditable { get; set; }

        event EventHandler<AnnotationDragDeltaEventArgs> DragDelta;

        event EventHandler DragEnded;
    }

    public class BaseAnnotationViewModel : IAnnotationViewModel
    {
        public IComparable X1 { get; set; }

        public IComparable X2 { get; set; }

        public IComparable Y1 { get; set; }

        public IComparable Y2 { get; set; }

        public string StyleKey { get; set; }

        public object ToolTip { get; set; }

        public bool IsEditable { get; set; }

        public bool IsHidden { get; set; }

        public bool IsVisible { get; set; } = true;

        public XyDirection DragDirections { get; set; }

        public AnnotationCanvas AnnotationCanvas { get; set; }

        public HorizontalAnchorPoint HorizontalAnchorPoint { get; set; }

        public VerticalAnchorPoint VerticalAnchorPoint { get; set; }

        public Brush Background { get; set; }

        public Brush BorderBrush { get; set; }

        public Thickness BorderThickness { get; set; }

        public event EventHandler<AnnotationDragDeltaEventArgs> DragDelta;

        public event EventHandler DragEnded;
    }

    public class BoxAnnotationViewModel : BaseAnnotationViewModel
    {
    }

    public class TextAnnotationViewModel : BaseAnnotationViewModel
    {
        public string Text { get; set; }
    }

    public class AxisMarkerAnnotationViewModel : BaseAnnotationViewModel
    {
    }
}
