using System.Drawing;
using Ninject;
using Ninject.Modules;
using RalnoVan.View;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	public class NinjectModuleTests
	{
		/// <summary>
		/// None of the first commit's NinjectModules (EventAndSettingsModule, AppBindingsModule,
		/// VisualizationModule) compiles yet: each waits for missing classes. This module holds the one
		/// AppBindingsModule line whose type builds now; load AppBindingsModule itself once it compiles.
		/// </summary>
		private sealed class TimeGraphBindings : NinjectModule
		{
			public override void Load()
			{
				Bind<TimeGraphLines>().To<TimeGraphLines>();
			}
		}

		[Fact]
		public void EachConsumerOfTheTransientTimeGraphLinesGetsItsOwnLines()
		{
			IKernel kernel = new StandardKernel();
			kernel.Load(new INinjectModule[] { new TimeGraphBindings() });

			TimeGraphLines first = kernel.Get<TimeGraphLines>();
			TimeGraphLines second = kernel.Get<TimeGraphLines>();
			first.ItsTimeGraphLineList.Add(7UL, new TimeGraphLines.TimeGraphLine(7UL, Color.Red));

			Assert.NotSame(first, second);
			Assert.Single(first.ItsTimeGraphLineList);
			Assert.Empty(second.ItsTimeGraphLineList);
			Assert.Equal(float.MinValue, second.ItsMaxXValue);
		}
	}
}
