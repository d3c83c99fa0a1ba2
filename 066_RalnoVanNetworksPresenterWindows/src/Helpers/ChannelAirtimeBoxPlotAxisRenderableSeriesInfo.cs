/*
 * Links this series view model to ChannelAirtimeBoxPlotAxisSeries, which SciChart creates as the
 * renderable series when the model is bound.
 */
namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    using SciChart.Charting.Model.ChartSeries;
    using System;

    public class ChannelAirtimeBoxPlotAxisRenderableSeriesInfo : BaseRenderableSeriesViewModel
    {
        public override Type ViewType
        {
            get
            {
                return typeof(ChannelAirtimeBoxPlotAxisSeries);
            }
        }
    }
}
