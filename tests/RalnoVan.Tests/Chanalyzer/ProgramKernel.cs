using System;
using Ninject;
using Ninject.Modules;
using RalnoVan.DataStoreConnection;
using RalnoVan.Diagnostics;
using RalnoVan.Model.Interface;
using RalnoVan.Player;
using ProgramSettings = global::Chanalyzer.Properties.Settings;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// The program's kernel (026 NinjectKernelFactory's, one for the process), loaded once as
	/// ChanalyzerBootstrapper loads it, for the sweep path: 001 EventAndSettingsModule, the sweep store and
	/// connection bindings of AppBindingsModule (made here as the module makes them; the module names WPF
	/// types Mono cannot load) and 026 VisualizationModule, whose "Sweep" data model each sweep logger gets.
	/// </summary>
	internal static class ProgramKernel
	{
		private static readonly Lazy<IKernel> s_kernel = new Lazy<IKernel>(Load);

		public static IKernel Kernel => s_kernel.Value;

		private static IKernel Load()
		{
			IKernel kernel = NinjectKernelFactory.Instance.Kernel;
			kernel.Load(new INinjectModule[] { new EventAndSettingsModule() });
			kernel.Bind<IDataStore>().To<RalnoVan.SweepDeviceDataStore.SweepDeviceSqlStore>().InSingletonScope().Named(ProgramSettings.Default.SweepDeviceDataStoreType);
			kernel.Bind<IDataStoreConnection>().To<SqliteConnection>().InSingletonScope();
			kernel.Load(new INinjectModule[] { new VisualizationModule() });
			return kernel;
		}
	}
}
