using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Data;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using Microsoft.Practices.Prism.Commands;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
	/// <summary>
	/// Exported without a creation policy, so MEF shares one instance by default and every
	/// subscriber sees the same client selection.
	/// </summary>
	[Export]
	public class IndependentClientViewModel : NotificationObject, IDisposable
	{
		private readonly IEventAggregator ItsEventAggregator;
		private readonly ScanningStateModel ItsScanningStateModel;

		private string ItsTitle_;
		private string ItsParentSsid_ = string.Empty;
		private IClientDetails ItsClientDetails_;
		private string ItsEditableModel_;
		private bool ItsEditModelFlag_;
		private bool ItsEditAliasFlag_;
		private string ItsEditableAlias_;
		private string ItsAdditionalCapabilities_;
		private bool ItsHasKnownCapabilitiesFlag_;
		private bool ItsShowClientSummaryFlag_;
		private bool ItsShowConnectedInfoFlag_;
		private bool ItsShowUnassociatedInfoFlag_;
		private bool ItsShowPacketDataFlag_;
		private bool ItsShowFrameStatsFlag_;
		private bool ItsHasPacketCaptureFlag_;
		private ObservableCollection<FrameTypeStatsViewModel> ItsFrameTypeStats_;
		private readonly object ItsLock = new object();		
		private CollectionViewSource ItsClientActionCollectionViewSource_;
		private DelegateCommand ItsEditAliasCommand_;
		private DelegateCommand ItsUpdateAliasCommand_;
		private DelegateCommand ItsRestoreAliasCommand_;
		private DelegateCommand ItsEditModelCommand_;
		private DelegateCommand ItsUpdateModelCommand_;
		private DelegateCommand ItsRestoreModelCommand_;
		private DelegateCommand<IClientDetails> ItsLinkToClientCommand_;
		private DelegateCommand<IBssidDetails> ItsLinkToBssidCommand_;
		private DelegateCommand<IEssidDetails> ItsLinkToEssidCommand_;

		public string ItsTitle
		{
			get
			{
				return ItsTitle_;
			}
			set
			{
				ItsTitle_ = value;
				RaisePropertyChanged(() => ItsTitle);
			}
		}

		public string ItsParentSsid
		{
			get
			{
				return ItsParentSsid_;
			}
			set
			{
				ItsParentSsid_ = value;
				RaisePropertyChanged(() => ItsParentSsid);
			}
		}

		public IClientDetails ItsClientDetails
		{
			get
			{
				return ItsClientDetails_;
			}
			private set
			{
				if (value == ItsClientDetails_)
				{
					//The value was the same as the current value so no need
					//to raise the property changed event.
					return;
				}

				ItsClientDetails_ = value;
				RaisePropertyChanged(() => ItsClientDetails);
			}
		}
        
		public bool ItsEditModelFlag
		{
			get
			{
				return ItsEditModelFlag_;
			}
			set 
			{
				if (value == ItsEditModelFlag_)
				{
					//The value was the same as the current value so no need
					//to raise the property changed event.
					return;
				}

				ItsEditModelFlag_ = value;
				RaisePropertyChanged(() => ItsEditModelFlag);
			}
		}

        public string ItsEditableModel
		{
			get
			{
				return ItsEditableModel_;
			}
			set
			{
				if (value == ItsEditableModel_)
				{
					//The value was the same as the current value so no need
					//to raise the property changed event.
					return;
				}
				ItsEditableModel_ = value;
				RaisePropertyChanged(() => ItsEditableModel);
			}
		}

		public bool ItsEditAliasFlag
		{
			get
			{
				return ItsEditAliasFlag_;
			}
			set
			{
				if (value == ItsEditAliasFlag_)
				{
					//The value was the same as the current value so no need
					//to raise the property changed event.
					return;
				}
                
				ItsEditAliasFlag_ = value;
				RaisePropertyChanged(() => ItsEditAliasFlag);
			}
		}

		public string ItsEditableAlias
		{
			get
			{
				return ItsEditableAlias_;
			}
			set
			{
				if (value == ItsEditableAlias_)
				{
					//The value was the same as the current value so no need
					//to raise the property changed event.
					return;
				}
                
				ItsEditableAlias_ = value;
				RaisePropertyChanged(() => ItsEditableAlias);
			}
		}

		public string ItsAdditionalCapabilities
		{
			get
			{
				return ItsAdditionalCapabilities_;
			}
			set
			{
				if (value == ItsAdditionalCapabilities_)
				{
					//The value was the same as the current value so no need
					//to raise the property changed event.
					return;
				}

				ItsAdditionalCapabilities_ = value;
				RaisePropertyChanged(() => ItsAdditionalCapabilities);
			}
		}

		public bool ItsHasKnownCapabilitiesFlag
		{
			get
			{
				return ItsHasKnownCapabilitiesFlag_;
			}
			set
			{
				if (value == ItsHasKnownCapabilitiesFlag_)
				{
					//The value was the same as the current value so no need
					//to raise the property changed event.
					return;
				}

				ItsHasKnownCapabilitiesFlag_ = value;
				RaisePropertyChanged(() => ItsHasKnownCapabilitiesFlag);
			}
		}

		public bool ItsShowClientSummaryFlag
		{
			get
			{
				return ItsShowClientSummaryFlag_;
			}
			set
			{
				if (value == ItsShowClientSummaryFlag_)
				{
					//The value was the same as the current value so no need
					//to raise the property changed event.
					return;
				}

				ItsShowClientSummaryFlag_ = value;
				RaisePropertyChanged(() => ItsShowClientSummaryFlag);
			}
		}

		public bool ItsShowConnectedInfoFlag
		{
			get
			{
				return ItsShowConnectedInfoFlag_;
			}
			set
			{
				if (value == ItsShowConnectedInfoFlag_)
				{
					//The value was the same as the current value so no need
					//to raise the property changed event.
					return;
				}

				ItsShowConnectedInfoFlag_ = value;
				RaisePropertyChanged(() => ItsShowConnectedInfoFlag);
			}
		}

		public bool ItsShowUnassociatedInfoFlag
		{
			get
			{
				return ItsShowUnassociatedInfoFlag_;
			}
			set
			{
				if (value == ItsShowUnassociatedInfoFlag_)
				{
					//The value was the same as the current value so no need
					//to raise the property changed event.
					return;
				}

				ItsShowUnassociatedInfoFlag_ = value;
				RaisePropertyChanged(() => ItsShowUnassociatedInfoFlag);
			}
		}
		
		public bool ItsShowPacketDataFlag
		{
			get
			{
				return ItsShowPacketDataFlag_;
			}
			set
			{
				if (value == ItsShowPacketDataFlag_)
				{
					//The value was the same as the current value so no need
					//to raise the property changed event.
					return;
				}

				ItsShowPacketDataFlag_ = value;
				RaisePropertyChanged(() => ItsShowPacketDataFlag);
			}
		}

	    public bool ItsShowFrameStatsFlag
	    {
	        get
	        {
	            return ItsShowFrameStatsFlag_;
	        }
	        set
	        {
	            if (value == ItsShowFrameStatsFlag_)
	            {
	                //The value was the same as the current value so no need
	                //to raise the property changed event.
	                return;
	            }

	            ItsShowFrameStatsFlag_ = value;
	            RaisePropertyChanged(() => ItsShowFrameStatsFlag);
	        }
	    }

		public bool ItsHasPacketCaptureFlag
		{
			get
			{
				return ItsHasPacketCaptureFlag_;
			}
			set
			{
				if (value == ItsHasPacketCaptureFlag_)
				{
					//The value was the same as the current value so no need
					//to raise the property changed event.
					return;
				}

				ItsHasPacketCaptureFlag_ = value;
				RaisePropertyChanged(() => ItsHasPacketCaptureFlag);
			}
		}

		public ObservableCollection<FrameTypeStatsViewModel> ItsFrameTypeStats
		{
			get
			{
				return ItsFrameTypeStats_;
			}
			private set
			{
				if (value == ItsFrameTypeStats_)
				{
					return;
				}

				ItsFrameTypeStats_ = value;
				RaisePropertyChanged(() => ItsFrameTypeStats);
			}
		}

		public CollectionViewSource ItsClientActionCollectionViewSource
		{
			get
			{
				return ItsClientActionCollectionViewSource_;
			}
			private set
			{
				ItsClientActionCollectionViewSource_ = value;
			}
		}

		public DelegateCommand ItsEditAliasCommand
		{
			get
			{
				return ItsEditAliasCommand_;
			}
			private set
			{
				ItsEditAliasCommand_ = value;
			}
		}

		public DelegateCommand ItsUpdateAliasCommand
		{
			get
			{
				return ItsUpdateAliasCommand_;
			}
			private set
			{
				ItsUpdateAliasCommand_ = value;
			}
		}

		public DelegateCommand ItsRestoreAliasCommand
		{
			get
			{
				return ItsRestoreAliasCommand_;
			}
			private set
			{
				ItsRestoreAliasCommand_ = value;
			}
		}

		public DelegateCommand ItsEditModelCommand
		{
			get
			{
				return ItsEditModelCommand_;
			}
			private set
			{
				ItsEditModelCommand_ = value;
			}
		}

		public DelegateCommand ItsUpdateModelCommand
		{
			get
			{
				return ItsUpdateModelCommand_;
			}
			private set
			{
				ItsUpdateModelCommand_ = value;
			}
		}

		public DelegateCommand ItsRestoreModelCommand
		{
			get
			{
				return ItsRestoreModelCommand_;
			}
			private set
			{
				ItsRestoreModelCommand_ = value;
			}
		}

		public DelegateCommand<IClientDetails> ItsLinkToClientCommand
		{
			get
			{
				return ItsLinkToClientCommand_;
			}
			private set
			{
				ItsLinkToClientCommand_ = value;
			}
		}

		public DelegateCommand<IBssidDetails> ItsLinkToBssidCommand
		{
			get
			{
				return ItsLinkToBssidCommand_;
			}
			private set
			{
				ItsLinkToBssidCommand_ = value;
			}
		}

		public DelegateCommand<IEssidDetails> ItsLinkToEssidCommand
		{
			get
			{
				return ItsLinkToEssidCommand_;
			}
			private set
			{
				ItsLinkToEssidCommand_ = value;
			}
		}

		[ImportingConstructor]
		public IndependentClientViewModel(IEventAggregator eventAggregator, ScanningStateModel scanningStateModel)
		{
			ItsEventAggregator = eventAggregator;
			ItsScanningStateModel = scanningStateModel;

			// Commands and the frame stats collection must exist before any subscription can fire
			// and touch them.
			InitializeCommands();

			InitializeEvents();		
		}

		public void Dispose()
		{
			ItsDispose();
		}

		private void ItsDispose()
		{
		}

		private void InitializeCommands()
		{
			ItsEditAliasCommand = new DelegateCommand(ItsEditAlias);
			ItsLinkToClientCommand = new DelegateCommand<IClientDetails>(ItsLinkToClient);
			ItsFrameTypeStats = new ObservableCollection<FrameTypeStatsViewModel>();
			ItsEditModelCommand = new DelegateCommand(ItsEditModel);
			ItsLinkToBssidCommand = new DelegateCommand<IBssidDetails>(ItsLinkToBssid);
			ItsLinkToEssidCommand = new DelegateCommand<IEssidDetails>(ItsLinkToEssid);
			ItsRestoreAliasCommand = new DelegateCommand(ItsRestoreAlias);
			ItsRestoreModelCommand = new DelegateCommand(ItsRestoreModel);
			ItsUpdateAliasCommand = new DelegateCommand(ItsUpdateAlias);
			ItsUpdateModelCommand = new DelegateCommand(ItsUpdateModel);
		}

		private void InitializeEvents()
		{
			// Turn on listening to all Inssider Events
			ItsEventAggregator.GetEvent<ViewChangeRequestIndependentClientEvent>().Subscribe(
				(clientDetails) =>
				{
					// Clearing first drops the previous client's frame rows before the new client
					// is assigned, so rows from two clients are never mixed.
					ResetClientDetails();
					ItsClientDetails = clientDetails;

					// A null client hides the summary, packet and unassociated panels. The
					// connected-info and packet-capture flags are left at their previous values.
					if (ItsClientDetails == null)
					{
						ItsShowPacketDataFlag = false;
						ItsShowClientSummaryFlag = false;
						ItsShowUnassociatedInfoFlag = false;
						return;
					}

                    ItsHasPacketCaptureFlag = ItsScanningStateModel.IsPresent();

                    ItsShowConnectedInfoFlag = (clientDetails.ConnectedBssUuid != null);
					ItsShowClientSummaryFlag = true;
					// Packet data is shown only when at least one packet was counted; zero counts
					// fall through to the unassociated check.
					ItsShowPacketDataFlag = clientDetails.AllStats.PacketCount > 0;
					// The unassociated panel appears only when there is neither packet data nor a
					// connected BSS, so it never shows alongside either.
					ItsShowUnassociatedInfoFlag = !ItsShowPacketDataFlag && (clientDetails.ConnectedBssUuid == null);
                    // Capabilities and frame stats are filled last, after ItsClientDetails is set,
                    // because both read that property.
                    SetAdditionalInfo();
                    RefreshFrameTypeStats();
				});

			// Turn on listening to all WiFi.Core events
			ItsEventAggregator.GetEvent<ClearViewsRequestEvent>().Subscribe(
				(eventArgs) =>
				{
					// Only the client reference is cleared here; the frame rows stay until the
					// next client is selected, and later scan-cycle refreshes skip while it is
					// null.
					ItsClientDetails = null;
				});

			// Turn on listening to all WiFiAnalytics events
			ItsEventAggregator.GetEvent<ScanCycleCompletedEvent>().Subscribe(
				(eventArgs) =>
				{
					// Scan cycles keep arriving with no client selected, so the refresh is skipped
					// until one is chosen.
					if (ItsClientDetails == null)
					{
						return;
					}

					RefreshFrameTypeStats();
				});
		}

		private void ItsEditAlias()
		{
			// Editing starts from the name currently displayed, so the text box opens with what
			// the user already sees.
			ItsEditableAlias = ItsClientDetails.GetDisplayName();
			ItsEditAliasFlag = true;
		}

		private void ItsUpdateAlias()
		{
            // Edit mode is left before saving, so the view switches back to read-only whatever the
            // later steps do.
            ItsEditAliasFlag = false;
			// The alias is written to the shared metadata for this client's key and published
			// before the live client is updated, so other listeners receive the new value through
			// the event.
			ClientMetaData theClientChanging = ClientMetaData.ItsGetMetaDataForClient(ItsClientDetails.GetKey());
			theClientChanging.ItsSetAlias(ItsEditableAlias);
			ItsEventAggregator.GetEvent<ClientMetaDataChangedEvent>().Publish(theClientChanging);
			ItsClientDetails.ItsSetAlias(ItsEditableAlias);
		}

		private void ItsRestoreAlias()
		{
			// Cancelling discards the typed text by reloading the displayed name; nothing is
			// published.
			ItsEditAliasFlag = false;
            ItsEditableAlias = ItsClientDetails.GetDisplayName();
		}

		private void ItsEditModel()
		{
			ItsEditableModel = ItsClientDetails.GetDisplayModel();
			ItsEditModelFlag = true;
		}

		private void ItsUpdateModel()
		{
            ItsEditModelFlag = false;
			// Same order as the alias update: metadata first, then the change event, then the
			// client object itself.
			ClientMetaData theClientChanging = ClientMetaData.ItsGetMetaDataForClient(ItsClientDetails.GetKey());
			theClientChanging.ItsSetModel(ItsEditableModel);
			ItsEventAggregator.GetEvent<ClientMetaDataChangedEvent>().Publish(theClientChanging);
            ItsClientDetails.ItsSetModel(ItsEditableModel);
		}

		private void ItsRestoreModel()
		{
			ItsEditModelFlag = false;
			ItsEditableModel = ItsClientDetails.GetDisplayModel();
		}

		/// <summary>
		/// Link commands only publish a navigation request carrying the target; the shell decides
		/// which view reacts.
		/// </summary>
		private void ItsLinkToClient(IClientDetails clientDetails)
		{
			ItsEventAggregator.GetEvent<StateChangeRequestScanClientEvent>().Publish(clientDetails);
		}

		private void ItsLinkToBssid(IBssidDetails bssidDetails)
		{
			ItsEventAggregator.GetEvent<StateChangeRequestScanBssidEvent>().Publish(bssidDetails);
		}

		private void ItsLinkToEssid(IEssidDetails essidDetails)
		{
			ItsEventAggregator.GetEvent<StateChangeRequestScanNetworkEvent>().Publish(essidDetails);
		}

		private void SetAdditionalInfo()
		{
			if (ItsClientDetails == null)
			{
				return;
			}

            uint? itsVersion = ItsClientDetails.GetVersionElementId();
            // Capabilities count as known only for a version element id greater than zero; null or
            // zero both leave the flag false.
            ItsHasKnownCapabilitiesFlag = ItsClientDetails.GetVersionElementId() != null && itsVersion > 0;

            // Only the BSS transition capability is reported, and an empty string means none is
            // listed.
            ItsAdditionalCapabilities = ItsClientDetails.IsBssTransitionSupportedFlag ? "BSS Transition" : string.Empty;
        }

		private void ResetClientDetails()
		{
			ItsClientDetails = null;

			// The collection is created in InitializeCommands, so this check matters only if reset
			// runs before that.
			if (ItsFrameTypeStats == null)
			{
				return;
			}

			lock (ItsLock)
			{
				ItsFrameTypeStats.Clear();
			}
		}
		 
		private void RefreshFrameTypeStats()
		{
            // The current client is read once into a local and checked for null here, because the
            // clear-views event can set the property to null between handlers.
            IClientDetails pinnedClient = ItsClientDetails;
            if (pinnedClient == null)
            {
                return;
            }

            //Create a variable to track which frame types have been encountered.
            HashSet<uint> usedFrameTypes = new HashSet<uint>();

			// Iteration and Add on the frame stats collection run under the same lock that
			// ResetClientDetails takes to Clear it, so a reset never interleaves with a refresh
			// pass.
			lock (ItsLock)
			{
                //Get the frame stats for this client.
				Dictionary<uint, FrameTypeStats> clientFrameTypeStats = pinnedClient.AllFrameStats;

                //Start by updating any existing frame stats.
				foreach (FrameTypeStatsViewModel frameTypeStatsViewModel in ItsFrameTypeStats)
				{
					// ContainsKey guards the indexer, which would throw KeyNotFoundException for a
					// frame type that is shown but absent from the client's stats.
					if (clientFrameTypeStats.ContainsKey(frameTypeStatsViewModel.ItsFrameType))
					{
						frameTypeStatsViewModel.ItsPacketCount = clientFrameTypeStats[frameTypeStatsViewModel.ItsFrameType].PacketCount;
                        // Airtime is divided by 1000.0 for display; for example a stored value of
                        // 2500 shows as 2.5. The floating-point divisor keeps the fraction that
                        // integer division would drop.
                        frameTypeStatsViewModel.ItsAirTime = clientFrameTypeStats[frameTypeStatsViewModel.ItsFrameType].AirTime / 1000.0;
                        //remember that we added this frame type
                        usedFrameTypes.Add(frameTypeStatsViewModel.ItsFrameType);
					}
				}

                //Next add any frame stats that haven't already been added.
				foreach (FrameTypeStats frameTypeStats in pinnedClient.AllFrameStats.Values.ToList())
				{
                    if (usedFrameTypes.Contains(frameTypeStats.Type)) { continue; }

                    FrameTypeStatsViewModel frameTypeStatsViewModel = new FrameTypeStatsViewModel(frameTypeStats.Type)
					{
                        ItsPacketCount = frameTypeStats.PacketCount,
						ItsAirTime = frameTypeStats.AirTime / 1000.0
					};

					ItsFrameTypeStats.Add(frameTypeStatsViewModel);
				}
			}
		}
	}
}
