/*
 * Code-behind whose MEF-imported GroupDetailsHeaderViewModel becomes the view's DataContext when
 * the import is set.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using Microsoft.Practices.Prism.Regions;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
	/// <summary>
	/// Interaction logic for GroupDetailsHeaderView.xaml
	/// </summary>
	[Export]
	public partial class GroupDetailsHeaderView
	{

		[Import]
		public GroupDetailsHeaderViewModel ItsGroupDetailsHeaderViewModel
		{
			set
			{
				DataContext = value;
			}
		}
	}
}
