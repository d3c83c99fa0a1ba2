using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Microsoft.Practices.Prism.Regions;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.Events;
using RalnoVan.Infrastructure.Windows.Interfaces;
using RalnoVan.Infrastructure.Windows.Services;
using Xunit;

namespace RalnoVan.Tests.Bootup
{
	/// <summary>
	/// 041's crash recovery navigator, as MEF composes it: on the out-of-memory event the bootstrapper publishes, every
	/// registered dashboard is navigated away from, and the recovery dashboard is navigated to and shown in the dashboard
	/// region.
	/// </summary>
	public class CrashRecoveryNavigatorTests
	{
		[Fact]
		public void OutOfMemoryLeavesTheDashboardsForTheRecoveryDashboard()
		{
			var events = new EventAggregator();
			var regions = new RegionManager();
			var dashboardRegion = new Region(RegionNames.DashboardContentRegion);
			regions.Regions.Add(dashboardRegion);
			var told = new List<string>();
			var spectrum = new Dashboard("Spectrum", told);
			var recovery = new RecoveryDashboard(told);
			dashboardRegion.Add(spectrum);
			dashboardRegion.Add(recovery);
			dashboardRegion.Activate(spectrum);
			using (var container = new CompositionContainer(new TypeCatalog(typeof(CrashRecoveryDashboardNavigator))))
			{
				container.ComposeExportedValue<IEventAggregator>(events);
				container.ComposeExportedValue<IRegionManager>(regions);
				var navigator = container.GetExportedValue<CrashRecoveryDashboardNavigator>();
				navigator.Register(spectrum);
				navigator.SetRecoveryDashboard(recovery, nameof(RecoveryDashboard));

				events.GetEvent<SystemOutOfMemoryEvent>().Publish(new OutOfMemoryException());

				Assert.Equal(new[] { "away Spectrum", "to Recovery" }, told);
				Assert.Equal(new object[] { recovery }, dashboardRegion.ActiveViews);
				GC.KeepAlive(navigator);
			}
		}

		private class Dashboard : IDashboardView
		{
			private readonly List<string> told;

			public Dashboard(string title, List<string> told)
			{
				ItsTitle = title;
				this.told = told;
			}

			public bool ItsCanBecomeActiveFlag { get; set; }
			public string ItsTabTag { get; set; }
			public string ItsTitle { get; }
			public void HandleNavigateAway(object navigationContext) => told.Add("away " + ItsTitle);
			public void HandleNavigateTo(object navigationContext) => told.Add("to " + ItsTitle);
		}

		private sealed class RecoveryDashboard : Dashboard
		{
			public RecoveryDashboard(List<string> told) : base("Recovery", told)
			{
			}
		}
	}
}
