using Ninject;
using Ninject.Modules;
using RalnoVan.Controller;
using RalnoVan.Enum;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	public class DensityToolTests
	{
		/// <summary>
		/// The density graph's zoom tool, joined as AppBindingsModule joins it (a singleton beside the
		/// program's sticky aggregator): the range picked while the zoom tool is on becomes one
		/// ZoomToNewConfigEvent; once the selection is cancelled, applying sends nothing.
		/// </summary>
		[Fact]
		public void ZoomToolAsksForThePickedSpanOnlyWhileZoomIsOn()
		{
			IKernel kernel = new StandardKernel();
			kernel.Load(new INinjectModule[] { new EventAndSettingsModule() });
			kernel.Bind<DensityToolController>().To<DensityToolController>().InSingletonScope();
			var aggregator = kernel.Get<IEventAggregator>();
			var tool = kernel.Get<DensityToolController>();
			FrequencyRangeEventArgs zoom = null;
			int zooms = 0;
			aggregator.GetEvent<ZoomToNewConfigEvent>().Subscribe(a => { zoom = a; zooms++; }, true);

			aggregator.GetEvent<RangeSelectorEvent>().Publish(RangeSelectorModeEnum.Zoom);
			tool.ItsStartMhz = 2412f;
			tool.ItsStopMhz = 2437f;
			tool.ApplyTool();

			Assert.Equal(RangeSelectorModeEnum.Zoom, tool.DensityToolText);
			Assert.Equal(1, zooms);
			Assert.Equal(2412f, zoom.StartFrequency);
			Assert.Equal(2437f, zoom.StopFrequency);

			aggregator.GetEvent<RangeSelectorEvent>().Publish(RangeSelectorModeEnum.Cancel);
			tool.ApplyTool();

			Assert.Equal(RangeSelectorModeEnum.None, tool.ItsTool);
			Assert.Equal(1, zooms);
		}
	}
}
