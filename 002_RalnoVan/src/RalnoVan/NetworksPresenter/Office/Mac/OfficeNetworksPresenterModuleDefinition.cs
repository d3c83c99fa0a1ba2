/*
 * Registers the Office networks presenter as a MEF-exported module definition whose Initialize
 * does nothing.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Mac.Interfaces;

namespace RalnoVan.NetworksPresenter.Office.Mac
{
	[Export(typeof(IModuleDefinition))]
	public class OfficeNetworksPresenterModuleDefinition : IModuleDefinition
	{
		public void Initialize()
		{
		}
	}
}
