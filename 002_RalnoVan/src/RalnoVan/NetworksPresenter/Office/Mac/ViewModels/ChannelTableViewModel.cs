/*
 * Feeds an NSTableView of channels from a list that is replaced whenever ChannelDataAvailableEvent
 * delivers new data. The handler clears and refills the list, re-applies the current sort and
 * recomputes the selected row from the provider's selected channel, then raises the
 * data-source-updated event. A column-header click stores the first sort descriptor and re-sorts
 * by the key matching the column identifier, and cells are filled by the same identifiers. User
 * row changes are passed back to the channel provider unless the inherited selection deferrer is
 * set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using AppKit;
using Foundation;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.Inssider.Office.Extensions;
using RalnoVan.Infrastructure.Mac.Interfaces;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Office.Mac.ViewModels
{
	[Export]
	public class ChannelTableViewModel : BaseTableViewModel
	{
		private readonly IChannelDataProvider channelDataProvider;
		/// <summary>
		/// Read by table callbacks and replaced from the event handler, so each access in this
		/// class takes _lock.
		/// </summary>
		internal List<NetworkChannel> itsChannels;
		private readonly IEventAggregator itsEventAggregator;
		private SubscriptionToken itsChannelDataAvailableEventToken;
		/// <summary>
		/// Null until a column header is clicked; until then new data keeps the order it arrived
		/// in.
		/// </summary>
		internal NSSortDescriptor itsSortDescriptor;
		
		/// <summary>
		/// The constructor MEF uses; it supplies the shared group-table row color provider.
		/// </summary>
		[ImportingConstructor]
		public ChannelTableViewModel(IEventAggregator eventAggregator, IChannelDataProvider channelDataProvider)
			: this(eventAggregator, channelDataProvider, RalnoVan.NetworksPresenter.Mac.Services.RowColorProvider.GroupTableRowColorProviderInstance)
		{
		}
		
		/// <summary>
		/// A Monitor lock is reentrant, so SortChannelList can take it while its callers already
		/// hold it.
		/// </summary>
		readonly object _lock = new object();
		
		public ChannelTableViewModel(IEventAggregator eventAggregator, IChannelDataProvider channelDataProvider, IRowColorProvider rowColorProvider)
			: base(rowColorProvider)
		{
			this.itsEventAggregator = eventAggregator;
			this.channelDataProvider = channelDataProvider;
			InitializeVaribles();
			SubscribeToEvents();
		}
		private void InitializeVaribles()
		{
			itsChannels = new List<NetworkChannel>();
		}		

		private void SubscribeToEvents()
		{
			// PublisherThread runs the handler on whichever thread publishes, which is why the
			// list is guarded by _lock.
			itsChannelDataAvailableEventToken = itsEventAggregator.GetEvent<ChannelDataAvailableEvent>().Subscribe(OnChannelDataAvailableEvent, ThreadOption.PublisherThread, true);
		}
		
		private void OnChannelDataAvailableEvent(IList<NetworkChannel> channelData)
		{
			using (new NSAutoreleasePool())
			{
				lock (_lock)
				{
					itsChannels.Clear();
					itsChannels.AddRange(channelData);
					SortChannelList();
					// IndexOf gives -1 when the selected channel is absent from the new data,
					// leaving no row recorded.
					ItsLastSelectedRowIndex = itsChannels.IndexOf(channelDataProvider.ItsSelectedNetworkChannel);
				}
			}
			
			RaiseDataSourceUpdatedEvent();
		}

		private void SortChannelList()
		{
			lock (_lock)
			{
				// Nothing to do before any header click or on an empty list.
				if (itsSortDescriptor == null || !itsChannels.Any())
					return;
				
				// Every comparison is multiplied by order, so -1 reverses it: channels 1, 6, 11
				// ascending become 11, 6, 1 descending.
				int order = itsSortDescriptor.Ascending ? 1 : -1;
				
				// Keys match the column identifiers in GetViewForItem; an unrecognised key leaves
				// the order as it was.
				switch (itsSortDescriptor.Key)
				{
				case "BNetworksPresentColumn": // BResent
					// String.Compare ranks null below any string, so channels without this string
					// come first when ascending.
					itsChannels.Sort((c1, c2) => String.Compare(c1.ItsNonErpPresentString, c2.ItsNonErpPresentString) * order);
					break;
				case "ChannelColumn": // Channel
					itsChannels.Sort((c1, c2) => c1.ItsChannelNumber.CompareTo(c2.ItsChannelNumber) * order);
					break;
				case "ChannelUtilizationColumn": // Ch Util
					itsChannels.Sort((c1, c2) => c1.ItsUtilization.CompareTo(c2.ItsUtilization) * order);
					break;
				case "MaxOverlappingSignalColumn": // MaxOverlay
					// Signal columns sort by their numeric dBm values; a channel with no value
					// comes first in ascending order.
					itsChannels.Sort((c1, c2) => Nullable.Compare(c1.ItsMaxOverlappingDbm, c2.ItsMaxOverlappingDbm) * order);
					break;
				case "MaxSignalColumn": // MaxSignal
					itsChannels.Sort((c1, c2) => Nullable.Compare(c1.ItsMaxDbm, c2.ItsMaxDbm) * order);
					break;
				case "OnChannelNetworksColumn": // OnChannel
					itsChannels.Sort((c1, c2) => c1.ItsOnChannelNetworks.Count.CompareTo(c2.ItsOnChannelNetworks.Count) * order);
						break;
				case "OverlappingNetworksColumn": // Overlap
					itsChannels.Sort((c1, c2) => c1.ItsOverlappingNetworks.Count.CompareTo(c2.ItsOverlappingNetworks.Count) * order);
					break;
				}
			}
		}

		public override void SortDescriptorsChanged(NSTableView tableView, NSSortDescriptor[] oldDescriptors)
		{
			lock (_lock)
			{
				// Only the primary descriptor is used; secondary keys are ignored.
				itsSortDescriptor = tableView.SortDescriptors.First();

				SortChannelList();

				tableView.ReloadData();
			}
		}

		public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
		{
			NetworkChannel networkChannel = GetChannelForRow(row);
			string cellIdentifier = tableColumn.Identifier;
			var cellView = tableView.MakeView(cellIdentifier, this) as NSTableCellView;

			if (networkChannel == null)
			{
				return cellView;
			}
			
			if(cellView != null)
				cellView.WantsLayer = true;
			switch (cellIdentifier)
			{
			case "BNetworksPresentColumn":
				cellView.TextField.StringValue = networkChannel.ItsNonErpPresentString ?? string.Empty;
				break;
			case "ChannelColumn":
				cellView.TextField.StringValue = networkChannel.ItsChannelNumber.ToString();
				break;
			case "ChannelUtilizationColumn":
				// N1 keeps one decimal, so 42.36 shows as 42.4% (separators follow the current
				// culture).
				cellView.TextField.StringValue = string.Format("{0:N1}%", networkChannel.ItsUtilization);
				break;
			case "MaxOverlappingSignalColumn":
				cellView.TextField.StringValue = networkChannel.ItsMaxOverlappingDbm.ConvertToFormattedDbmString();
				break;
			case "MaxSignalColumn":
				cellView.TextField.StringValue = networkChannel.ItsMaxDbm.ConvertToFormattedDbmString();
				break;
			case "OnChannelNetworksColumn":
				cellView.TextField.StringValue = networkChannel.ItsOnChannelNetworks.Count.ToString();
				break;
			case "OverlappingNetworksColumn":
				cellView.TextField.StringValue = networkChannel.ItsOverlappingNetworks.Count.ToString();
				break;
			}
			
			return cellView;
		}
		
		private void UpdateSelection(nint row)
		{
			// Avoids notifying the provider again for the row already recorded, including the one
			// restored after new data.
			if (ItsLastSelectedRowIndex == row)
				return;

			ItsLastSelectedRowIndex = row;
			channelDataProvider.SetSelectedChannel(GetChannelForRow(row));
		}
		
		public override void SelectionDidChange(NSNotification notification)
		{
			if ((_selectionDeferrer != null) && _selectionDeferrer.ItsDeferFlag)
			{
				return;
			}
			
			var tableView = notification.Object as NSTableView;
			
			if(tableView == null)
				return;
			
			UpdateSelection(tableView.SelectedRow);
		}
		
		public override nint GetRowCount(NSTableView tableView)
		{
			lock (_lock)
			{
				return itsChannels.Count;
			}
		}
		
		private NetworkChannel GetChannelForRow(nint row)
		{
			lock (_lock)
			{
				// Negative rows, such as -1 for no selection, and rows past the end return null
				// instead of throwing.
				if (row < 0 || row >= itsChannels.Count)
					return null;
				if (row < itsChannels.Count)
					return itsChannels[(int)row];
			}
			
			return null;
		}
		
		public override bool ShouldReorder(NSTableView tableView, nint columnIndex, nint newColumnIndex)
		{
			return columnIndex != 0 && newColumnIndex != 0; // OS X drag updates the model incorrectly for first column.
		}
		
		#region MacUI.ViewModels.BaseTableViewModel
		protected override void Dispose(bool disposing)
		{
			// Runs whether disposing is true or false.
			UnsubscribeFromAggregator();
			
			base.Dispose(disposing);
		}
		private void UnsubscribeFromAggregator()
		{
			itsEventAggregator.GetEvent<ChannelDataAvailableEvent>().Unsubscribe(itsChannelDataAvailableEventToken);
		}
		#endregion
	}
}
