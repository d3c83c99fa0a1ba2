using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.Events;
using RalnoVan.Infrastructure.Windows.Interfaces;
using Microsoft.Practices.Prism.Regions;

namespace RalnoVan.Infrastructure.Windows.Services
{
    /// <summary>
    /// CrashRecoveryDashboardNavigator handles listening for SystemOutOfMemoryEvents and displaying automatic CrashRecovery dashboard navigation
    /// </summary>
    [Export]
    public class CrashRecoveryDashboardNavigator
    {
        private readonly List<IDashboardView> dashboardViews;
        private readonly IEventAggregator eventAggregator;

        private IDashboardView recoveryDashboardView;
        private string recoveryDashboardViewName;

        /// <summary>
        /// The region manager used to host the views.
        /// </summary>
        [Import]
        protected IRegionManager _regionManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="CrashRecoveryDashboardNavigator"/> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        [ImportingConstructor]
        public CrashRecoveryDashboardNavigator(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;

            // The subscription is made in the constructor, so an out-of-memory event can arrive
            // before any view has been registered.
            this.eventAggregator.GetEvent<SystemOutOfMemoryEvent>().Subscribe(this.handleDashboardViewsBeforeNavigation);
            this.dashboardViews = new List<IDashboardView>();
        }

        /// <summary>
        /// Registers the specified view.
        /// </summary>
        /// <param name="view">The view.</param>
        public void Register([RalnoVan.Infrastructure.Properties.NotNull] IDashboardView view)
        {
            // Contains keeps each view in the list only once, so it is told to navigate away only
            // once.
            if (!this.dashboardViews.Contains(view))
            {
                this.dashboardViews.Add(view);
            }
        }

        /// <summary>
        /// sets the passed in view as the dashboard to automatically navigate to because of a SystemOutOfMemoryEvent.
        /// </summary>
        /// <param name="view">the recovery view to automatically navigate to</param>
        /// <param name="viewname">the recover view container name</param>
        public void SetRecoveryDashboard([RalnoVan.Infrastructure.Properties.NotNull] IDashboardView view, [RalnoVan.Infrastructure.Properties.NotNull] string viewname)
        {
            // Both values must be set together. The handler checks only the name, and then
            // dereferences the view.
            this.recoveryDashboardView = view;
            this.recoveryDashboardViewName = viewname;
        }

        /// <summary>
        /// Runs when SystemOutOfMemoryEvent is published. Until SetRecoveryDashboard is called it
        /// does nothing.
        /// </summary>
        private void handleDashboardViewsBeforeNavigation(Exception ex)
        {
            var viewname = this.recoveryDashboardViewName;
            if (viewname == null)
            {
                return;
            }

            if (this.dashboardViews != null)
            {
                // Every registered view gets navigate-away before the recovery view gets
                // navigate-to, so views leave their state before the switch. The recovery view may
                // also be in this list.
                foreach (var view in this.dashboardViews)
                {
                    view.HandleNavigateAway(null);
                }
            }

            this.recoveryDashboardView.HandleNavigateTo(null);

            // The view name is used as a relative URI in the dashboard content region, so it must
            // be a valid relative URI.
            this._regionManager.RequestNavigate(RegionNames.DashboardContentRegion, new Uri(this.recoveryDashboardViewName, UriKind.Relative));
        }
    }
}
