using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.Windows.Data;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Services;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
	/// <summary>
	/// The table's rows follow each publication of the network data provider: its radio groups
	/// when the radio grouping is selected, its ESSID groups otherwise, as the provider filtered
	/// and coloured them. The pin cell publishes the row's group; picking a row (the grid's
	/// selection moves the view's current item) selects its group and opens its details.
	/// </summary>
	public partial class GroupTableViewModel
	{
		private SubscriptionToken _dataUpdatedToken;

		[ImportingConstructor]
		public GroupTableViewModel(IEventAggregator eventAggregator, INetworkDataProvider networkDataProvider,
			ISelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer, GroupColorProvider groupColorProvider)
		{
			_eventAggregator = eventAggregator;
			_networkDataProvider = networkDataProvider;
			_selectedGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
			_groupColorProvider = groupColorProvider;
			_networkGroups = new System.Collections.ObjectModel.ObservableCollection<INetworkDataGroup>();
			ItsNetworkGroupsViewSource = new CollectionViewSource { Source = _networkGroups };
			ItsPinCommand = new Inssider.DelegateCommand<INetworkDataGroup>(group => _eventAggregator.GetEvent<PinnedNetworkEvent>().Publish(group));
			_dataUpdatedToken = _eventAggregator.GetEvent<DataUpdatedEvent>().Subscribe(OnDataUpdated, ThreadOption.UIThread, true);
			ItsNetworkGroupsViewSource.View.CurrentChanged += OnCurrentGroupChanged;
		}

		/// <summary>
		/// A picked row, not one the refresh moves to, is the selected group, and its details open.
		/// </summary>
		private void OnCurrentGroupChanged(object sender, EventArgs e)
		{
			var group = ItsNetworkGroupsViewSource.View.CurrentItem as INetworkDataGroup;
			if (_isRefreshing || group == null)
			{
				return;
			}
			_networkDataProvider.SetSelectedGroup(group);
			_groupDetailsSynchronizer.Value.Open(group);
		}

		private void OnDataUpdated(DataUpdatedEventHandlerArgs args)
		{
			ItsSelectedGroupType = _selectedGroupTypeSynchronizer.ItsSelectedGroupType;
			List<INetworkDataGroup> groups = ItsSelectedGroupType == GroupType.Radio ? args.ItsRadioGroups : args.ItsEssidGroups;
			string selectedIdentifier = _networkDataProvider.ItsSelectedGroupViewModel?.ItsIdentifier;
			_isRefreshing = true;
			_networkGroups.Clear();
			foreach (INetworkDataGroup group in groups)
			{
				_networkGroups.Add(group);
			}
			// The selected group's row stays picked (no row when it is gone), so a click on any other row is a change.
			ItsNetworkGroupsViewSource.View.MoveCurrentTo(_networkGroups.FirstOrDefault(g => g.ItsIdentifier == selectedIdentifier));
			_isRefreshing = false;
		}

		public void Dispose()
		{
			ItsNetworkGroupsViewSource.View.CurrentChanged -= OnCurrentGroupChanged;
			if (_dataUpdatedToken != null)
			{
				_eventAggregator.GetEvent<DataUpdatedEvent>().Unsubscribe(_dataUpdatedToken);
				_dataUpdatedToken = null;
			}
		}
	}
}
