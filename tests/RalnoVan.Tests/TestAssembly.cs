using System.Runtime.CompilerServices;
using Xunit;

// The stand-in Wi-Fi adapters are machine-wide and Mono's MEF metadata-view generator is not thread-safe,
// so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalnoVan.Tests
{
	internal static class TestAssembly
	{
		/// <summary>
		/// Mono keeps a generic type failed for the rest of the run once one of its arguments failed to load in it, and
		/// reading a part's imports (MEF) can do that to 097 FileMenuLoaderService's lazy import of the preferences window
		/// (a WPF type): its fields are laid out once here, before any test runs, as the Monolith's start does first. So are
		/// the modules whose imports the menu tests read (096 WinssiderOfficeModuleDefinition, 050 ProModuleDefinition): Mono
		/// fails each once its composer (WPF) has failed to load.
		/// </summary>
		[ModuleInitializer]
		internal static void LayOutTypesMonoCannotRevisit()
		{
			RuntimeHelpers.RunClassConstructor(typeof(RalnoVan.Monolith.Windows.Services.FileMenuLoaderService).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(RalnoVan.Winssider.WinssiderOfficeModuleDefinition).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(RalnoVan.InssiderPro.ProModuleDefinition).TypeHandle);
		}
	}
}
