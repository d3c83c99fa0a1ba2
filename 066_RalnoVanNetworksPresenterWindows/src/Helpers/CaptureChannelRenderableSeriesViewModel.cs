/*
 * Tells SciChart's MVVM series binding to create a CaptureChannelRenderableSeries for every series
 * view model of this type.
 */
namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    using SciChart.Charting.Model.ChartSeries;
    using System;

    public class CaptureChannelRenderableSeriesViewModel : BaseRenderableSeriesViewModel
    {
        public override Type ViewType
        {
            get
            {
                return typeof(CaptureChannelRenderableSeries);
            }
        }
    }
}
