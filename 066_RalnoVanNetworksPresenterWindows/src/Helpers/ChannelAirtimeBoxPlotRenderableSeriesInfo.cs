/*
 * Box plot view model whose ViewType makes SciChart draw its data with ChannelAirtimeBoxPlotSeries
 * instead of the default box plot view.
 */
namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    using SciChart.Charting.Model.ChartSeries;
    using System;

    public class ChannelAirtimeBoxPlotRenderableSeriesInfo : BoxPlotRenderableSeriesViewModel
    {
        public override Type ViewType
        {
            get
            {
                return typeof(ChannelAirtimeBoxPlotSeries);
            }
        }
    }
}
