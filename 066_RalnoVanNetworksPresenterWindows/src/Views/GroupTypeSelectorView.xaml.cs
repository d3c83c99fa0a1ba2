/*
 * Code-behind that makes its MEF-imported GroupTypeSelectorViewModel the DataContext.
 */
using RalnoVan.Infrastructure;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System.ComponentModel.Composition;
using System.Windows.Markup;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
	[Export]
	public partial class GroupTypeSelectorView
	{
		[Import]
		internal GroupTypeSelectorViewModel ItsViewModel
		{
			set
			{
				DataContext = value;
			}
		}
	}
}
