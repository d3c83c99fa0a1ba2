/*
 * Exports this class to MEF as the filters module's IModuleDefinition; Initialize does nothing.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Mac.Interfaces;

namespace Inssider.Filters.Mac
{
	[Export(typeof(IModuleDefinition))]
	public class MacFiltersModuleDefinition : IModuleDefinition
	{
		public void Initialize() { }
	}
}
