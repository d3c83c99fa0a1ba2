// Stand-in for Syncfusion.SfSunburstChart.WPF (only paid-licence Syncfusion packages are listed here): the chart and its segments hold what they are given; nothing is drawn.
using System;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.SunburstChart")]

namespace Syncfusion.UI.Xaml.SunburstChart
{
    /// <summary>A ring chart; a chart that draws raises SegmentCreated for each segment it makes.</summary>
    public class SfSunburstChart : Control
    {
        public event EventHandler<SunburstSegmentCreatedEventArgs> SegmentCreated;
    }

    public class SunburstSegmentCreatedEventArgs : EventArgs
    {
        public SunburstSegment Segment { get; set; }
    }

    /// <summary>One slice of one ring; level 0 is the ring nearest the centre.</summary>
    public class SunburstSegment
    {
        public object Category { get; set; }

        public object Label { get; set; }

        public object Item { get; set; }

        public object Tag { get; set; }

        public SunburstSegment ParentSegment { get; set; }

        public int CurrentLevel { get; set; }

        public int Level
        {
            get { return CurrentLevel; }
            set { CurrentLevel = value; }
        }

        public int Depth
        {
            get { return CurrentLevel; }
            set { CurrentLevel = value; }
        }

        public Brush Background { get; set; }

        public Brush Fill
        {
            get { return Background; }
            set { Background = value; }
        }
    }
}
