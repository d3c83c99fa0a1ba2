using Ninject;
using Ninject.Modules;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model.Interface;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	public class NinjectModuleTests
	{
		/// <summary>
		/// The program's first module (001 EventAndSettingsModule, loaded first by the bootstrapper):
		/// IEventAggregator is handed out as the sticky aggregator singleton, so publishers through
		/// either interface reach the same subscribers.
		/// </summary>
		[Fact]
		public void EventAndSettingsModuleSharesOneStickyAggregatorForBothInterfaces()
		{
			IKernel kernel = new StandardKernel();
			kernel.Load(new INinjectModule[] { new EventAndSettingsModule() });

			IEventAggregator plain = kernel.Get<IEventAggregator>();
			IStickyEventAggregator sticky = kernel.Get<IStickyEventAggregator>();

			Assert.Same(sticky, plain);
			Assert.Same(plain, kernel.Get<IEventAggregator>());
		}
	}
}
