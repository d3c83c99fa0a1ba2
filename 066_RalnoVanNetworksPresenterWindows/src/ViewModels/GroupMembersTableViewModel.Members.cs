using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Data;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.Inssider.Services;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Services;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
	/// <summary>
	/// The rows are the members of the group the network data provider holds as selected, each in
	/// its access point colour: refilled when the selection changes and at each data update.
	/// </summary>
	public partial class GroupMembersTableViewModel
	{
		private SubscriptionToken _selectionToken;
		private SubscriptionToken _dataUpdatedToken;

		[ImportingConstructor]
		public GroupMembersTableViewModel(IEventAggregator eventAggregator, NetworkDataProvider networkDataProvider,
			AccessPointColorProvider apColorProvider)
		{
			_eventAggregator = eventAggregator;
			_networkDataProvider = networkDataProvider;
			_apColorProvider = apColorProvider;
			_accessPoints = new ObservableCollection<AccessPointDecorator>();
			ItsAccessPointCollectionViewSource = new CollectionViewSource { Source = _accessPoints };
			_selectionToken = _eventAggregator.GetEvent<SelectedDataGroupChangedEvent>().Subscribe(args => ShowSelectedGroupMembers(), ThreadOption.UIThread, true);
			_dataUpdatedToken = _eventAggregator.GetEvent<DataUpdatedEvent>().Subscribe(args => ShowSelectedGroupMembers(), ThreadOption.UIThread, true);
		}

		private void ShowSelectedGroupMembers()
		{
			INetworkDataGroup selectedGroup = _networkDataProvider.ItsSelectedGroupViewModel;
			_accessPoints.Clear();
			if (selectedGroup == null)
			{
				return;
			}
			foreach (IAccessPoint accessPoint in selectedGroup.ItsMembers)
			{
				_accessPoints.Add(new AccessPointDecorator { ItsAccessPoint = accessPoint, ItsColorBrush = _apColorProvider.GetAccessPointColor(accessPoint).ToFrozenSolidBrush() });
			}
		}

		public void Dispose()
		{
			_eventAggregator.GetEvent<SelectedDataGroupChangedEvent>().Unsubscribe(_selectionToken);
			_eventAggregator.GetEvent<DataUpdatedEvent>().Unsubscribe(_dataUpdatedToken);
		}
	}
}
