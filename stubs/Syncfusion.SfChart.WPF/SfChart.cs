// Stand-in for Syncfusion.SfChart.WPF (only paid-licence Syncfusion packages are listed here): the chart holds its axes and series; nothing is drawn.
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.Charts")]

namespace Syncfusion.UI.Xaml.Charts
{
    /// <summary>A chart: series written inside it in XAML go to Series.</summary>
    [ContentProperty("Series")]
    public class SfChart : Control
    {
        public ChartAxis PrimaryAxis { get; set; }

        public ChartAxis SecondaryAxis { get; set; }

        public ObservableCollection<ChartSeries> Series { get; } = new ObservableCollection<ChartSeries>();
    }

    public class ChartAxis : Control
    {
    }

    public class CategoryAxis : ChartAxis
    {
    }

    public class NumericalAxis : ChartAxis
    {
    }

    public class ChartSeries : Control
    {
    }

    public class ColumnSeries : ChartSeries
    {
    }

    /// <summary>One slice of a pie series; Item is the data object it stands for.</summary>
    public class PieSegment
    {
        public object Item { get; set; }
    }
}
