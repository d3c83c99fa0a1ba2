/*
 * Backs the table that summarizes each channel. `ChannelDataAvailableEvent` is handled on the
 * publisher's thread: it replaces the channel rows, re-applies the column sort and moves the
 * remembered selection to the row of the provider's selected channel, then raises the data-source
 * update. When the user picks a row, the matching channel is pushed back to the provider, so the
 * provider is both a source and a target of the selection. Cells are formatted per column, with
 * utilization and beacon overhead also colored. The first column stays in place while the others
 * can be reordered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using AppKit;
using Foundation;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Mac.Interfaces;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Mac.ViewModels
{
    [Export]
    public class ChannelTableViewModel : BaseTableViewModel
    {
        #region Private Members

        /// <summary>
        /// Supplies the currently selected channel and receives new selections from `selectRow`.
        /// </summary>
        readonly IChannelDataProvider _channelDataProvider;

        internal List<NetworkChannel> _channels;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Created inline, so it exists before the constructor subscribes and events start
        /// arriving.
        /// </summary>
        private readonly object _lock = new object();
        private SubscriptionToken _channelDataToken;

        /// <summary>
        /// Stays null until a column header is clicked, so no sorting happens before that.
        /// </summary>
        internal NSSortDescriptor _sortDescriptor;

        #endregion 
        
        #region Constructors

        [ImportingConstructor]
        public ChannelTableViewModel(IEventAggregator eventAggregator, IChannelDataProvider channelDataProvider) 
		    : this(eventAggregator, channelDataProvider, RowColorProvider.GroupTableRowColorProviderInstance)
		{ 
		}

        public ChannelTableViewModel(IEventAggregator eventAggregator, IChannelDataProvider channelDataProvider, IRowColorProvider rowColorProvider)
		    : base(rowColorProvider)
		{
            _eventAggregator = eventAggregator;
            _channelDataProvider = channelDataProvider;
		    // Runs before subscribing, because the handler fills `_channels`.
		    initializeNetworkCollection();
            subscribeToEvents();
        }

        private void initializeNetworkCollection()
        {
            _channels = new List<NetworkChannel>();
        }

        private void subscribeToEvents()
        {
            // The handler runs on whatever thread publishes the event, which is why it takes the
            // lock and uses an autorelease pool.
            _channelDataToken = _eventAggregator.GetEvent<ChannelDataAvailableEvent>().Subscribe(OnChannelDataAvailable, ThreadOption.PublisherThread, true);
        }

        #endregion

        private void OnChannelDataAvailable(IList<NetworkChannel> channels)
        {
            using(new NSAutoreleasePool())
            {
                lock (_lock)
                {
                    // Clears and refills the same list instance, instead of replacing it as the
                    // networks table does.
                    _channels.Clear();
                    _channels.AddRange(channels);
                    sortChannels();

                    // Assigned directly rather than through `selectRow`, so restoring the
                    // selection does not notify the provider again. The index is -1 when the
                    // provider's channel is not in the new list.
                    ItsLastSelectedRowIndex = _channels.IndexOf(_channelDataProvider.ItsSelectedNetworkChannel);
                }
            }
            
            RaiseDataSourceUpdatedEvent();
        }

        private void sortChannels()
        {
            lock (_lock)
            {
                // Nothing to sort until a sort descriptor is set or while there are no channels.
                if (_sortDescriptor == null || !_channels.Any())
                    return;

                var direction = _sortDescriptor.Ascending ? 1 : -1;

                switch (_sortDescriptor.Key)
                {
                    case "BNetworksPresentColumn":
                        // Without a `StringComparison`, this compare is culture-sensitive, and a
                        // null string sorts before any text.
                        _channels.Sort((first, second) => string.Compare(first.ItsNonErpPresentString, second.ItsNonErpPresentString) * direction);
                        break;
                    case "BeaconOverheadColumn":
                        // `Nullable.Compare` puts channels with no value first when ascending.
                        // Multiplying by -1 puts them last when descending.
                        _channels.Sort((first, second) => Nullable.Compare(first.ItsBeaconOverhead, second.ItsBeaconOverhead) * direction);
                        break;
                    case "ChannelColumn":
                        _channels.Sort((first, second) => first.ItsChannelNumber.CompareTo(second.ItsChannelNumber) * direction);
                        break;
                    case "SpectrumUtilizationColumn":
                        _channels.Sort((first, second) => Nullable.Compare(first.ItsSpectrumUtilization, second.ItsSpectrumUtilization) * direction);
                        break;
                    case "WifiUtilizationColumn":
                        _channels.Sort((first, second) => Nullable.Compare(first.ItsWiFiUtilization, second.ItsWiFiUtilization) * direction);
                        break;
                    case "MaxOverlappingSignalColumn":
                        // Signals are compared by their numeric dBm values; as above, a channel with
                        // no measurement comes first when ascending.
                        _channels.Sort((first, second) => Nullable.Compare(first.ItsMaxOverlappingDbm, second.ItsMaxOverlappingDbm) * direction);
                        break;
                    case "MaxSignalColumn":
                        _channels.Sort((first, second) => Nullable.Compare(first.ItsMaxDbm, second.ItsMaxDbm) * direction);
                        break;
                    case "OnChannelNetworksColumn":
                        // Sorted by how many networks are in each list, not by their contents.
                        _channels.Sort((first, second) => first.ItsOnChannelNetworks.Count.CompareTo(second.ItsOnChannelNetworks.Count) * direction);
                        break;
                    case "OverlappingNetworksColumn":
                        _channels.Sort((first, second) => first.ItsOverlappingNetworks.Count.CompareTo(second.ItsOverlappingNetworks.Count) * direction);
                        break;
                }
            }
        }

        public override void SortDescriptorsChanged(NSTableView tableView, NSSortDescriptor[] oldDescriptors)
        {
            lock (_lock)
            {
                // Only the first descriptor is used. The sort and reload run under the lock
                // together.
                _sortDescriptor = tableView.SortDescriptors.First();
                sortChannels();
                tableView.ReloadData();
            }
        }

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            var channel = GetChannelAtRow(row);
            var identifier = tableColumn.Identifier;
            var cellView = tableView.MakeView(identifier, this) as NSTableCellView;
            // Rows with no channel return the view unfilled.
            if (channel == null) {
                return cellView;
            }
            if (cellView != null)
            {
                cellView.WantsLayer = true;
            }
            
            switch (identifier)
            {
                case "BNetworksPresentColumn":
                    cellView.TextField.StringValue =  channel.ItsNonErpPresentString ?? string.Empty ;
                    break;
                case "BeaconOverheadColumn":
                    if (channel.ItsBeaconOverhead.HasValue)
                    {
                        // "P1" turns a fraction into a percentage with one decimal, e.g. 0.123
                        // shows as about 12.3%.
                        cellView.TextField.StringValue = channel.ItsBeaconOverhead.Value.ToString("P1");
                        // The text color comes from the overhead value and is only set when a
                        // value is present.
                        cellView.TextField.TextColor = MacssiderColorFactory.BeaconOverheadToNsColor(channel.ItsBeaconOverhead.Value);
                    }
                    else
                    {
                        cellView.TextField.StringValue = string.Empty;
                    }
                    break;
                case "ChannelColumn":
                    cellView.TextField.StringValue = channel.ItsChannelNumber.ToString();
                    break;
                case "SpectrumUtilizationColumn":
                    // A missing utilization shows as an empty cell.
                    cellView.TextField.StringValue = channel.ItsSpectrumUtilization?.ToString("P1") ?? string.Empty;
                    break;
                case "WifiUtilizationColumn":
                    if (channel.ItsWiFiUtilization.HasValue)
                    {
                        cellView.TextField.StringValue = channel.ItsWiFiUtilization.Value.ToString("P1");
                        cellView.TextField.TextColor = MacssiderColorFactory.WiFiUtilizationToNsColor(channel.ItsWiFiUtilization.Value);
                    }
                    else
                    {
                        cellView.TextField.StringValue = string.Empty;
                    }
                    break;
                case "MaxOverlappingSignalColumn":
                    cellView.TextField.StringValue = channel.ItsMaxOverlappingDbm.ConvertToFormattedDbmString();
                    break;
                case "MaxSignalColumn":
                    cellView.TextField.StringValue = channel.ItsMaxDbm.ConvertToFormattedDbmString();
                    break;
                case "OnChannelNetworksColumn":
                    // A channel with no networks shows a blank cell rather than "0".
                    cellView.TextField.StringValue = !channel.ItsOnChannelNetworks.Any() ? string.Empty : channel.ItsOnChannelNetworks.Count.ToString();
                    break;
                case "OverlappingNetworksColumn":
                    cellView.TextField.StringValue = !channel.ItsOverlappingNetworks.Any() ? string.Empty : channel.ItsOverlappingNetworks.Count.ToString();
                    break;
            }

            return cellView;
        }

        private void selectRow(nint row)
        {
            // Re-selecting the same row returns early, so the provider is not told the same thing
            // twice.
            if (ItsLastSelectedRowIndex == row)
                return;
            
            ItsLastSelectedRowIndex = row;
            // A row of -1 or one past the end gives null, so clearing the selection passes null to
            // the provider.
            _channelDataProvider.SetSelectedChannel(GetChannelAtRow(row));
        }

        public override void SelectionDidChange(NSNotification notification)
        {
            if (_selectionDeferrer != null && _selectionDeferrer.ItsDeferFlag)
                return;
            
            var tableView = notification.Object as NSTableView;
            if (tableView == null)
                return;
            
            selectRow(tableView.SelectedRow);
        }

        public override nint GetRowCount(NSTableView tableView)
        {
            lock (_lock)
            {
                return _channels.Count;
            }
        }

        private NetworkChannel GetChannelAtRow(nint row)
        {
            lock (_lock)
            {
                if (row < 0 || row >= _channels.Count)
                    return null;
                if (row < _channels.Count)
                    return _channels[(int) row];
            }
            return null;
        }

        public override bool ShouldReorder(NSTableView tableView, nint columnIndex, nint newColumnIndex)
        {
            // Refuses any move that involves column 0, which pins the first column. For example,
            // moving column 3 to 1 is allowed, but moving 0 to 2 or 2 to 0 is not.
            return !(columnIndex == 0 || newColumnIndex == 0);
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes whatever the value of `disposing`, since the stored token is all it
            // needs.
            unsubscribeFromEvents();

            base.Dispose(disposing);
        }

        private void unsubscribeFromEvents()
        {
            _eventAggregator.GetEvent<ChannelDataAvailableEvent>().Unsubscribe(_channelDataToken);
        }
    }
}
