using System;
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
using RalnoVan.Winssider.Services;
using Xunit;

namespace RalnoVan.Tests.Programs
{
	/// <summary>Runs alone: a bootstrapper's Run sets the process-wide service locator.</summary>
	[CollectionDefinition("Program start", DisableParallelization = true)]
	public class ProgramStartCollection
	{
	}

	/// <summary>
	/// The module leg of the WPF programs' start: the catalog the Prism bootstrapper reads from the Modules assembly,
	/// and the Winssider module loader that keeps only its edition's modules (the start up to the licence check that
	/// Winssider's module runs is in WinssiderLicenceGateTests).
	/// </summary>
	[Collection("Program start")]
	public class ProgramModulesTests
	{
		/// <summary>The pack path 041 Bootstrapper.CreateModuleCatalog builds.</summary>
		private static readonly Uri CatalogUri = new Uri("/Modules;component/ModuleCatalog.xaml", UriKind.Relative);

		/// <summary>Scanner, analyzer, Winssider and tour module guids, as WinssiderBootstrapper hands them to its ModuleLoader.</summary>
		private static readonly string[] WinssiderGuids =
		{
			"5E61CFE0-A618-94E4-6A94-15DDDBF9A9E6",
			"7550093C-F499-42EA-91F4-0F0BB407B2A4",
			"9CCAC9DD-758A-4207-BD8D-710629BE2A43",
			"5E0CEFAF-4BD7-4BD4-AA02-2615FC44B30B"
		};

		[Fact]
		public void TheCatalogNamesTheLibrarysModuleTypesByTheLibrarysFullAssemblyName()
		{
			var modules = ModuleCatalog.CreateFromXaml(CatalogUri).Modules.ToDictionary(m => m.ModuleName);

			Assert.Equal(7, modules.Count);
			Assert.Same(typeof(WlanModuleDefinition), Type.GetType(modules["WlanModuleDefinition"].ModuleType));
			Assert.Same(typeof(NetworksPresenterModuleDefinition), Type.GetType(modules["NetworksPresenterModuleDefinition"].ModuleType));
			// The Monolith's and InssiderPro's own modules are in their exes; every other module is the library's.
			Assert.EndsWith(", " + typeof(RalnoVan.Monolith.Windows.MonolithAppInfo).Assembly.FullName, modules["ProModuleDefinition"].ModuleType);
			Assert.EndsWith(", " + typeof(RalnoVan.InssiderPro.ProAppInfo).Assembly.FullName, modules["InssiderProModuleDefinition"].ModuleType);
			Assert.All(modules.Values.Where(m => !m.ModuleName.EndsWith("ProModuleDefinition")), m => Assert.EndsWith(", " + typeof(WlanModuleDefinition).Assembly.FullName, m.ModuleType));
		}

		[Fact]
		public void TheLoaderKeepsOnlyModulesWhoseGuidItSupportsWhateverTheCase()
		{
			var loader = new ModuleLoader(WinssiderGuids);

			Assert.True(loader.ShouldLoadModuleWithAttribute(new RalnoVanModuleAttribute(typeof(WlanModuleDefinition)) { Guid = "7550093c-f499-42ea-91f4-0f0bb407b2a4" }));
			Assert.False(loader.ShouldLoadModuleWithAttribute(new RalnoVanModuleAttribute(typeof(WlanModuleDefinition)) { Guid = "D1C761B6-96F0-4829-9FAC-B89B79E1267A" }));
			Assert.False(loader.ShouldLoadModuleWithAttribute(new RalnoVanModuleAttribute(typeof(WlanModuleDefinition))));
			Assert.False(loader.ShouldLoadModuleWithAttribute(null));
		}
	}
}
