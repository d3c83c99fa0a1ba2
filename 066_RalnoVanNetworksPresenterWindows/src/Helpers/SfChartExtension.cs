/*
 * Extends the Syncfusion SfChart so its series come from a bound collection. For each item in
 * ItsSource, a series is built from ItsSeriesTemplate with that item as its DataContext. Changing
 * either property triggers a rebuild attempt, which does nothing until both are set.
 */
using Syncfusion.UI.Xaml.Charts;
using System.Collections;
using System.Windows;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public class SfChartExtension : SfChart
    {
        /// <summary>
        /// Both properties share the same change callback, so they can be set in either order.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("ItsSource", typeof(object), typeof(SfChartExtension), new PropertyMetadata(default(object), OnSourceChanged));

        public static readonly DependencyProperty SeriesTemplateProperty = DependencyProperty.Register("ItsSeriesTemplate", typeof(DataTemplate), typeof(SfChartExtension), new PropertyMetadata(default(object), OnSourceChanged));

        public object ItsSource
        {
            get
            {
                return GetValue(SourceProperty);
            }
            set
            {
                SetValue(SourceProperty, value);
            }
        }

        public DataTemplate ItsSeriesTemplate
        {
            get
            {
                return (DataTemplate)GetValue(SeriesTemplateProperty);
            }
            set
            {
                SetValue(SeriesTemplateProperty, value);
            }
        }

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SfChartExtension).OnSourceChanged();
        }

        private void OnSourceChanged()
        {
            if (ItsSource == null || ItsSeriesTemplate == null)
                return;

            // ItsSource is enumerated as a non-generic IEnumerable.
            IEnumerator enumerator = (ItsSource as IEnumerable).GetEnumerator();

            while (enumerator.MoveNext())
            {
                // LoadContent creates a fresh object on each call, so each item gets its own
                // series.
                object seriesObj = ItsSeriesTemplate.LoadContent();
                ChartSeries series = seriesObj as ChartSeries;
                series.DataContext = enumerator.Current;
                // Series are appended to whatever the chart's Series already holds.
                Series.Add(series);
            }
        }
    }
}
