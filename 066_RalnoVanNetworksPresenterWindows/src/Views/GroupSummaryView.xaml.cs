/*
 * Code-behind for the group summary view. It receives its GroupSummaryViewModel through a private
 * MEF field import, which is set after construction rather than in the constructor. It also keeps
 * a readonly GridLength and the string constants COLLUMN_5 and COLLUMN_6.
 */
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.ViewModels;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
	/// <summary>
	/// Interaction logic for GroupSummaryView.xaml
	/// </summary>
	[Export]
	public partial class GroupSummaryView : IPartImportsSatisfiedNotification
	{
		[Import]
		private GroupSummaryViewModel _groupSummaryViewModel;
		private readonly GridLength _onGridLength;
		private const string COLLUMN_5 = "5";
		private const string COLLUMN_6 = "6";
	}
}
