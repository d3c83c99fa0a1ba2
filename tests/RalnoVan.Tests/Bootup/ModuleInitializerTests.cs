using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.ServiceLocation;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.NetworksPresenter.Windows;
using RalnoVan.WiFi.Windows.NativeWiFi;
using Xunit;

namespace RalnoVan.Tests.Bootup
{
	public class ModuleInitializerTests
	{
		private const string WlanGuid = "7550093C-F499-42EA-91F4-0F0BB407B2A4";
		private const string NetworksPresenterGuid = "5E61CFE0-A618-94E4-6A94-15DDDBF9A9E6";

		[Fact]
		public void TheCatalogsModulesStartThroughTheLoaderCheckAndARefusedOneBecomesTheNullModule()
		{
			var loader = new GuidModuleLoader(WlanGuid);
			var catalog = new ModuleCatalog();
			catalog.AddModule(new ModuleInfo("WlanModuleDefinition", typeof(WlanModuleDefinition).AssemblyQualifiedName));
			catalog.AddModule(new ModuleInfo("NetworksPresenterModuleDefinition", typeof(NetworksPresenterModuleDefinition).AssemblyQualifiedName));
			var bootstrapper = new ModulesOnlyBootstrapper(catalog, loader);

			bootstrapper.Run();

			Assert.Equal(new[] { WlanGuid, NetworksPresenterGuid }, loader.AskedGuids);
			Assert.All(catalog.Modules, m => Assert.Equal(ModuleState.Initialized, m.State));
			Assert.IsType<WlanModuleDefinition>(RecordingModuleInitializer.Created[0]);
			Assert.IsType<NullModule>(RecordingModuleInitializer.Created[1]);
		}

		/// <summary>Starts the parts and the modules the way the program's Bootstrapper does, without a shell.</summary>
		private sealed class ModulesOnlyBootstrapper : MefBootstrapper
		{
			private readonly IModuleCatalog catalog;
			private readonly IModuleLoader loader;

			public ModulesOnlyBootstrapper(IModuleCatalog catalog, IModuleLoader loader)
			{
				this.catalog = catalog;
				this.loader = loader;
			}

			protected override IModuleCatalog CreateModuleCatalog() { return catalog; }

			protected override void ConfigureAggregateCatalog()
			{
				AggregateCatalog.Catalogs.Add(new TypeCatalog(typeof(WlanModuleDefinition), typeof(NetworksPresenterModuleDefinition), typeof(RecordingModuleInitializer)));
			}

			protected override void ConfigureContainer()
			{
				base.ConfigureContainer();
				Container.ComposeExportedValue<IModuleLoader>(loader);
			}

			protected override DependencyObject CreateShell() { return null; }
		}

		/// <summary>The program's module initializer, noting each module it hands out.</summary>
		[Export(typeof(IModuleInitializer))]
		private sealed class RecordingModuleInitializer : RalnoVanModuleInitializer
		{
			public static readonly List<IModule> Created = new List<IModule>();

			[ImportingConstructor]
			public RecordingModuleInitializer(IModuleLoader moduleLoader, IServiceLocator serviceLocator, ILoggerFacade loggerFacade, DownloadedPartCatalogCollection downloadedPartCatalogs, AggregateCatalog aggregateCatalog)
				: base(moduleLoader, serviceLocator, loggerFacade, downloadedPartCatalogs, aggregateCatalog)
			{
				Created.Clear();
			}

			protected override IModule CreateModule(ModuleInfo moduleInfo)
			{
				IModule module = base.CreateModule(moduleInfo);
				Created.Add(module);
				return module;
			}
		}

		private sealed class GuidModuleLoader : IModuleLoader
		{
			private readonly string acceptedGuid;
			public readonly List<string> AskedGuids = new List<string>();

			public GuidModuleLoader(string acceptedGuid) { this.acceptedGuid = acceptedGuid; }

			public bool ShouldLoadModuleWithAttribute(RalnoVanModuleAttribute attribute)
			{
				AskedGuids.Add(attribute.Guid);
				return attribute.Guid == acceptedGuid;
			}
		}
	}
}
