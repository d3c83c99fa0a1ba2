/*
 * Code-behind whose view model is supplied by an MEF import.
 */
using System.ComponentModel.Composition;

namespace RalnoVan.InssiderPro.Views
{
	[Export]
	public partial class DeviceNameUpsellView
	{
		[Import]
		public ViewModels.DeviceNameUpsellViewModel ViewModel { get; set; }
	}
}
