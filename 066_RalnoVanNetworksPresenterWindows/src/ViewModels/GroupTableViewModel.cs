/*
 * Holds state for the network group table: an observable collection of groups shown through a
 * CollectionViewSource and a pin command. It also has flags for a closed details pane,
 * selected-item syncing and an in-progress refresh, and a lazily imported group details
 * synchronizer. Its public properties only store values and raise no change notification.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Data;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.ViewModels;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Extensions;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using System.Windows;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
  [Export]
	public partial class GroupTableViewModel : NotificationObject, IDisposable
	{
		private bool _detailsClosed;
		protected readonly IEventAggregator _eventAggregator;
		private readonly GroupColorProvider _groupColorProvider;
		private bool _syncSelectedItem;
		private readonly INetworkDataProvider _networkDataProvider;
		protected ObservableCollection<INetworkDataGroup> _networkGroups;
		private GroupType _selectedGroupType;
    public GroupType ItsSelectedGroupType
    {
      get { return _selectedGroupType; }
      set { _selectedGroupType = value; }
    }
		protected readonly ISelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
		private bool _isRefreshing;

		public bool ItsDetailsClosedFlag
		{
			get { return _detailsClosed; }
			set { _detailsClosed = value; }
		}

		public CollectionViewSource ItsNetworkGroupsViewSource { get; private set; }

		public bool ItsSyncSelectedItemFlag
		{
			get { return _syncSelectedItem; }
			set { _syncSelectedItem = value; }
		}

		[Import]
		private Lazy<IGroupDetailsSynchronizer> _groupDetailsSynchronizer;
		private Inssider.DelegateCommand<INetworkDataGroup> _pinCommand;
    public Inssider.DelegateCommand<INetworkDataGroup> ItsPinCommand
    {
      get { return _pinCommand; }
      set { _pinCommand = value; }
    }
	}
}
