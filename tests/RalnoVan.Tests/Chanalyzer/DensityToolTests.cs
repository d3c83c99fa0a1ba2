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

		/// <summary>
		/// The device finder and interferer tools, joined as AppBindingsModule joins them: the device finder tool
		/// points the finder at the picked range (DeviceFinderEvent), the interferer tool asks for an identifier over
		/// it (CreateInterfererIdentifierEvent); the finder controller runs once the range reaches the form
		/// (DeviceFinderChangedEvent) and its stop tells the form to put the device's range back, once.
		/// </summary>
		[Fact]
		public void DeviceFinderAndInterfererToolsSendThePickedRangeAndTheFinderTellsItsStop()
		{
			IKernel kernel = new StandardKernel();
			kernel.Load(new INinjectModule[] { new EventAndSettingsModule() });
			kernel.Bind<DensityToolController>().To<DensityToolController>().InSingletonScope();
			kernel.Bind<DeviceFinderController>().To<DeviceFinderController>().InSingletonScope();
			var aggregator = kernel.Get<IEventAggregator>();
			var tool = kernel.Get<DensityToolController>();
			var finder = kernel.Get<DeviceFinderController>();
			FrequencyRangeEventArgs found = null, identified = null;
			int stops = 0;
			aggregator.GetEvent<DeviceFinderEvent>().Subscribe(a => found = a, true);
			aggregator.GetEvent<CreateInterfererIdentifierEvent>().Subscribe(a => identified = a, true);
			aggregator.GetEvent<DeviceFinderStoppedEvent>().Subscribe(a => stops++, true);
			tool.ItsStartMhz = 2412f;
			tool.ItsStopMhz = 2437f;

			aggregator.GetEvent<RangeSelectorEvent>().Publish(RangeSelectorModeEnum.DeviceFinder);
			tool.ApplyTool();
			aggregator.GetEvent<RangeSelectorEvent>().Publish(RangeSelectorModeEnum.Interferer);
			tool.ApplyTool();

			Assert.Equal(new[] { 2412f, 2437f }, new[] { found.StartFrequency, found.StopFrequency });
			Assert.Equal(new[] { 2412f, 2437f }, new[] { identified.StartFrequency, identified.StopFrequency });

			aggregator.GetEvent<DeviceFinderChangedEvent>().Publish(found);
			Assert.True(finder.IsRunning);
			finder.Stop();
			finder.Stop();
			Assert.False(finder.IsRunning);
			Assert.Equal(1, stops);
		}
	}
}
