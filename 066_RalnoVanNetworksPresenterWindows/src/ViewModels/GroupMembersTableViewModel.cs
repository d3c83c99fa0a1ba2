/*
 * Holds the rows of the group members table: an observable collection of AccessPointDecorator
 * entries shown through a CollectionViewSource. It also keeps the concrete NetworkDataProvider,
 * the access point colour provider and the event aggregator. It is disposable, and its selected
 * group type is a plain field-backed property with no change notification.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Data;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.ViewModels;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
  [Export]
	public partial class GroupMembersTableViewModel : NotificationObject, IDisposable
	{
		protected ObservableCollection<AccessPointDecorator> _accessPoints;
		protected readonly NetworkDataProvider _networkDataProvider;
		protected readonly AccessPointColorProvider _apColorProvider;
		protected readonly IEventAggregator _eventAggregator;

		public CollectionViewSource ItsAccessPointCollectionViewSource { get; private set; }
		private GroupType _selectedGroupType;
    public GroupType ItsSelectedGroupType
    {
      get { return _selectedGroupType; }
      set { _selectedGroupType = value; }
    }
	}
}
