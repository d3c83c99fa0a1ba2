/*
 * Keeps the ESSID and radio data groups and the current selection. On each ApStoreSentDataEvent it
 * rebuilds both stores, applies the imported modifiers and then the colours, and publishes
 * DataUpdatedEvent and the selected-type groups. Selection changes go to the harmony calculator
 * and out as SelectedDataGroupChangedEvent. OnImportsSatisfied must run before any update, because
 * it subscribes the handler and gives both stores the empty lists the getters return. While a
 * group is selected with no member, a 30-second timer re-applies member states and republishes the
 * data.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.WiFi.Services
{
	/// <summary>
	/// Provides configured querying to both sorted access points and sorted data groups.  This provider monitors the 
	/// Modifiers and the Filter service to produce this data.  
	/// </summary>
	[Export, Export(typeof (INetworkDataProvider))]
	public partial class NetworkDataProvider : INetworkDataProvider, IPartImportsSatisfiedNotification, IDisposable
	{
		#region Imports
		/// <summary>
		/// Optional import: null when no filter service is composed, and it may be swapped at
		/// recomposition. Without one the groups are published unfiltered.
		/// </summary>
		[Import(AllowDefault = true, AllowRecomposition = true)]
		private INetworkDataGroupFilterService ItsNetworkDataGroupFilterService;

		/// <summary>
		/// Collects every exported INetworkDataModifier; each update applies the modifiers only
		/// after both stores have been rebuilt.
		/// </summary>
		[ImportMany(typeof(INetworkDataModifier))]
		private List<INetworkDataModifier> ItsDataModifiers;

		/// <summary>
		/// Must be set before SetSelectedGroup, UpdateNetworkData, OnImportsSatisfied or Dispose
		/// run, since they use it without a null check.
		/// </summary>
		private readonly IEventAggregator ItsEventAggregator;

		/// <summary>
		/// Supplies the groups for GetAllEssidGroups, and its ItsEssidGroupLschChannels value goes
		/// out with every DataUpdatedEvent.
		/// </summary>
		[Import]
		private EssidStore ItsEssidStore;

		[Import]
		private RadioStore ItsRadioStore;
		#endregion

		#region Members

		/// <summary>
		/// Static, so every NetworkDataProvider instance shares these two lock objects.
		/// </summary>
		private static readonly object ItsEssidGroupLock = new object();
		private static readonly object ItsRadioGroupLock = new object();
		/// <summary>
		/// Null before any selection, and also when the last group given to SetSelectedGroup was
		/// neither an EssidGroup nor a RadioGroup.
		/// </summary>
		private SelectedNetworkDataGroupViewModel ItsSelectedGroupViewModelMember;
		private IAccessPoint ItsSelectedGroupMemberMember;
		/// <summary>
		/// Optional import; the uses here check it for null, so selection still publishes when no
		/// calculator is composed.
		/// </summary>
		[Import(AllowDefault = true)]
		private IHarmonyStateCalculator ItsHarmonyStateCalculator;
		/// <summary>
		/// Created on the first selection that has no member, then reused; later calls only stop it
		/// and start it again.
		/// </summary>
		private IDispatcherTimer ItsSelectedGroupMemberApplyColorsTimer;
		/// <summary>
		/// Starts as GroupType.Radio, the enum's zero value, until the setter assigns another type.
		/// </summary>
		private GroupType ItsSelectedGroupTypeMember;
		#endregion

		#region Properties
		[Obsolete("Use ItsSelectedGroupViewModel instead")]
		public INetworkDataGroup ItsSelectedGroup
		{
			// Returns the view model, which therefore implements INetworkDataGroup; the result is
			// null when nothing is selected.
			get { return this.ItsSelectedGroupViewModel; }
		}

		public SelectedNetworkDataGroupViewModel ItsSelectedGroupViewModel { get { return this.ItsSelectedGroupViewModelMember; } }

		public GroupType ItsSelectedGroupType
		{
			get { return this.ItsSelectedGroupTypeMember; }
			set
			{
				// Channels, and its alias ChannelGroup, are ignored: after setting Essid and then
				// Channels, the getter still returns Essid.
				if (value != GroupType.Channels)
				{
					this.ItsSelectedGroupTypeMember = value;
				}
			}
		}

		/// <summary>
		/// The member SetSelectedGroupMember selects.
		/// </summary>
		public IAccessPoint ItsSelectedGroupMember { get { return this.ItsSelectedGroupMemberMember; } }
		#endregion

		#region Compose/Init

		public void OnImportsSatisfied()
		{
			// Dispose removes this same handler.
			this.ItsEventAggregator.GetEvent<ApStoreSentDataEvent>().Subscribe(this.UpdateNetworkData);
			// With empty lists, GetAllEssidGroups returns an empty list and
			// GetGroupForSelectedAccessPoint returns null before the first update, instead of
			// failing on a null list.
			this.ItsEssidStore.NetworkDataGroups = new List<INetworkDataGroup>();
			this.ItsRadioStore.NetworkDataGroups = new List<INetworkDataGroup>();
		}
		#endregion

		#region Methods
		public void SetSelectedGroupMember(IAccessPoint accessPoint)
		{
			// Only stores the member and publishes nothing; while a member is set, a later
			// SetSelectedGroup leaves the timer stopped.
			this.ItsSelectedGroupMemberMember = accessPoint;
		}

		public void SetSelectedGroup(INetworkDataGroup dataGroup)
		{
			// The concrete group type picks the view model; any other group, or null, clears the
			// view model but still goes to the harmony calculator and into the published event.
			if (dataGroup is EssidGroup)
			{
				var essidGroup = dataGroup as EssidGroup;
				this.ItsSelectedGroupViewModelMember = new SelectedEssidGroupViewModel(essidGroup);
			}
			else if (dataGroup is RadioGroup)
			{
				var radioGroup = dataGroup as RadioGroup;
				this.ItsSelectedGroupViewModelMember = new SelectedRadioGroupViewModel(radioGroup);
			}
			else
			{
				this.ItsSelectedGroupViewModelMember = null;
			}

			if (this.ItsHarmonyStateCalculator != null)
			{
				this.ItsHarmonyStateCalculator.SetSelectedDataGroup(dataGroup, this.ItsSelectedGroupTypeMember);
			}

			// Stopping first means each call starts from a stopped timer. Selecting null, or
			// selecting while a member is set, therefore leaves the timer stopped.
			if (this.ItsSelectedGroupMemberApplyColorsTimer != null)
			{
				this.ItsSelectedGroupMemberApplyColorsTimer.Stop();
			}
			if (this.ItsSelectedGroupViewModelMember != null)
			{
				// column group member apply colors and send event again if there is nothing selected
				if (this.ItsSelectedGroupMember == null)
				{
					if (this.ItsSelectedGroupMemberApplyColorsTimer == null)
					{
						this.ItsSelectedGroupMemberApplyColorsTimer = new DispatcherTimerProxy();
						this.ItsSelectedGroupMemberApplyColorsTimer.Interval = TimeSpan.FromSeconds(30);
						// The handler is attached only once, when the timer is created, so
						// restarts never stack handlers. Each tick reads the current selection
						// again: it re-applies member states only while no member is selected and
						// a current group exists. It then republishes the store contents without
						// rebuilding them or applying modifiers and colours.
						this.ItsSelectedGroupMemberApplyColorsTimer.Tick += (sender, args) =>
						{
							if (this.ItsHarmonyStateCalculator != null)
							{
								if (this.ItsSelectedGroupMember == null && this.ItsSelectedGroupViewModel != null && this.ItsSelectedGroupViewModel.ItsCurrentGroup != null)
								{
									this.ItsHarmonyStateCalculator.SetMembersState(this.ItsSelectedGroupViewModel.ItsCurrentGroup);
								}
							}
							if (this.ItsEventAggregator != null)
							{
								this.ItsEventAggregator.GetEvent<DataUpdatedEvent>().Publish(new DataUpdatedEventHandlerArgs(this.GetAllEssidGroups(), this.GetAllRadioGroups(), this.ItsEssidStore.ItsEssidGroupLschChannels));
							}
						};
					}
					this.ItsSelectedGroupMemberApplyColorsTimer.Start();
				}
			}
			// Published on every call, null included, after the timer has been handled.
			this.ItsEventAggregator.GetEvent<SelectedDataGroupChangedEvent>().Publish(new SelectedDataGroupChangedEventHandlerArgs(dataGroup));
		}

		public bool SelectedGroupMemberIsConnected()
		{
			// False when no member is selected.
			return this.ItsSelectedGroupMember != null && this.ItsSelectedGroupMember.ItsConnectedFlag;
		}

		public INetworkDataGroup GetGroupForSelectedAccessPoint()
		{
			// Only the Essid and Radio types are searched; for any other type, or a missing store,
			// the result is null, and FirstOrDefault also gives null when no group contains the
			// selected member.
			if (this.ItsSelectedGroupType == GroupType.Essid && this.ItsEssidStore != null)
			{
				return this.ItsEssidStore.NetworkDataGroups.FirstOrDefault(v => v.ItsMembers.Contains(this.ItsSelectedGroupMember));
			}
			if (this.ItsSelectedGroupType == GroupType.Radio && this.ItsRadioStore != null)
			{
				return this.ItsRadioStore.NetworkDataGroups.FirstOrDefault(v => v.ItsMembers.Contains(this.ItsSelectedGroupMember));
			}
			return null;
		}

		public List<INetworkDataGroup> GetAllEssidGroups()
		{
			return this.ItsEssidStore.NetworkDataGroups;
		}

		public List<INetworkDataGroup> GetAllRadioGroups()
		{
			return this.ItsRadioStore.NetworkDataGroups;
		}

		private void UpdateNetworkData(ApStoreEventArgs args)
		{
			// Removing before adding keeps a single subscription from this handler even though it
			// runs on every update, and it attaches to a filter service swapped in by
			// recomposition. FiltersUpdatedEvent is an EventHandler, so the overload of
			// UpdateNetworkData with the (object, EventArgs) signature is the one bound here.
			if (this.ItsNetworkDataGroupFilterService != null)
			{
				this.ItsNetworkDataGroupFilterService.FiltersUpdatedEvent -= this.UpdateNetworkData;
				this.ItsNetworkDataGroupFilterService.FiltersUpdatedEvent += this.UpdateNetworkData;
			}

			// The order matters: both stores are rebuilt from the new data, modifiers then run
			// over them, colours go onto the modified groups, and only then are the results
			// published.
			this.UpdateEssidNetworks(args);
			this.UpdateRadioNetworks(args);
			
			this.ApplyModifiers();
			
			this.ApplyColors();

			// Same payload as the timer tick sends.
			this.ItsEventAggregator.GetEvent<DataUpdatedEvent>().Publish(new DataUpdatedEventHandlerArgs(this.GetAllEssidGroups(), this.GetAllRadioGroups(), this.ItsEssidStore.ItsEssidGroupLschChannels));
			this.PublishSelectedTypeGroups();
		}
		public void Dispose()
		{
			// Removes the subscription made in OnImportsSatisfied.
			this.ItsEventAggregator.GetEvent<ApStoreSentDataEvent>().Unsubscribe(this.UpdateNetworkData);
		}
		#endregion
	}
}
