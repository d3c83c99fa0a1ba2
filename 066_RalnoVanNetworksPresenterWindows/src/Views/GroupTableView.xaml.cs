/*
 * Code-behind for the group table view, acting as an IReportControlsHost. Its event aggregator
 * comes from a private MEF field import, so it is still null in the constructor and is set only
 * when composition runs, which IPartImportsSatisfiedNotification signals.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Inssider.Windows.Converters;
using RalnoVan.Inssider.Windows.Helpers;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Inssider.Windows.Views;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.ReportBuilder.Models;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
	/// <summary>
	/// Interaction logic for GroupTableView.xaml
	/// </summary>
	[Export]
	public partial class GroupTableView : IReportControlsHost, IPartImportsSatisfiedNotification
	{
		[Import]
		private IEventAggregator _eventAggregator;
	}
}
