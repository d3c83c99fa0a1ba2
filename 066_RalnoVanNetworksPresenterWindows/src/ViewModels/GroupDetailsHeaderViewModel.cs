/*
 * Header state for the group details pane. Assigning a selected group sets a title that raises
 * change notification. The selected network channel can be written from outside but read only by
 * subclasses. MEF supplies the app feature provider and a lazily created network data provider
 * after construction.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Extensions;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
	[Export]
	public partial class GroupDetailsHeaderViewModel : NotificationObject, IPartImportsSatisfiedNotification
	{
		protected readonly IEventAggregator _eventAggregator;
		protected readonly ISelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;

		public ICommand ItsCloseCommand { get; set; }
		public NetworkChannel ItsSelectedNetworkChannel { set; protected get; }
		private readonly IGroupDetailsSynchronizer _groupDetailsSynchronizer;
		private string _title;
		[Import]
		internal IAppFeatureProvider ItsAppFeatureProvider;
		[Import]
		private Lazy<INetworkDataProvider> _networkDataProviderFactory;

		public string ItsTitle
		{
			get { return _title; }
			// Raises the notification on every assignment, even when the text is unchanged.
			set { _title = value; RaisePropertyChanged(() => ItsTitle); }
		}

		private INetworkDataGroup _selectedDataGroup;

		/// <summary>
		/// Virtual, so a subclass can react when a new group is assigned. The title is the group's
		/// masked identifier.
		/// </summary>
		public virtual INetworkDataGroup ItsSelectedDataGroup
		{
			// A null group gives a null title through ?. rather than throwing, so clearing the
			// selection blanks the header.
			set { _selectedDataGroup = value; ItsTitle = value?.ItsMaskedIdentifier; }
			protected get { return _selectedDataGroup; }
		}
	}
}
