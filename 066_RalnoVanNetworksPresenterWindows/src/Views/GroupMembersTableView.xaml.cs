/*
 * Code-behind whose MEF-imported GroupMembersTableViewModel becomes the view's DataContext when
 * the import is set.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Infrastructure;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
	/// <summary>
	/// Interaction logic for GroupMembersTableView.xaml
	/// </summary>
	[Export]
	public partial class GroupMembersTableView
	{
		[Import]
		public GroupMembersTableViewModel ItsGroupMembersTableViewModel
		{
			set
			{
				DataContext = value;
			}
		}
	}
}
