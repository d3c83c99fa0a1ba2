/*
 * Exported to MEF as the IGroupDetailsSynchronizer implementation. It holds the event aggregator
 * and lazy imports of the group details header view model and the dashboard view model, so each of
 * those is created only when first read through Value.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.ViewModels;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using RalnoVan.WiFi.Enums;
// The dashboard's view model is the one 096 DashboardView binds (013's DashboardViewModel holds the same flag).
using DashboardViewModel = RalnoVan.Winssider.ViewModels.BaseDashboardViewModel;
using Microsoft.Practices.Prism.Regions;

namespace RalnoVan.NetworksPresenter.Windows.Services
{
	[Export(typeof(IGroupDetailsSynchronizer))]
	public partial class GroupDetailsSynchronizer : IGroupDetailsSynchronizer
	{
		private readonly IEventAggregator _eventAggregator;
		[Import]
		private Lazy<GroupDetailsHeaderViewModel> _groupSummaryViewModel;
		[Import]
		private Lazy<DashboardViewModel> _dashboardViewModel;
	}
}
