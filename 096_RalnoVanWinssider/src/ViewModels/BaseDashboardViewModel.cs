/*
 * Dashboard view model that becomes DashboardView's DataContext through that view's imported
 * ItsViewModel property. It exposes whether a network data group is selected, the current group
 * type and the summary visibility as bindable properties, and each one raises change notifications
 * through SetProperty.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Services;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.Winssider.ViewModels
{
    [Export]
    public class BaseDashboardViewModel : NotificationObject
    {
        protected readonly IEventAggregator _eventAggregator;
        private readonly SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;

        private bool _itsNetworkDataGroupSelectedFlag;
        private GroupType _itsGroupType;
        private bool _itsSummaryViewVisibiltyFlag;

        /// <summary>
        /// MEF builds the view model through this constructor, passing in the event aggregator and
        /// the group-type synchronizer. Both are kept in readonly fields, and the aggregator is
        /// protected so subclasses can use it.
        /// </summary>
        [ImportingConstructor]
        public BaseDashboardViewModel(IEventAggregator eventAggregator, SelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer)
        {
            _eventAggregator = eventAggregator;
            _selectedGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
        }

        public bool ItsNetworkDataGroupSelectedFlag
        {
            get { return _itsNetworkDataGroupSelectedFlag; }
            set { SetProperty(ref _itsNetworkDataGroupSelectedFlag, value); }
        }

        public GroupType ItsGroupType
        {
            get { return _itsGroupType; }
            set { SetProperty(ref _itsGroupType, value); }
        }

        public bool ItsSummaryViewVisibiltyFlag
        {
            get { return _itsSummaryViewVisibiltyFlag; }
            set { SetProperty(ref _itsSummaryViewVisibiltyFlag, value); }
        }       
    }
}
