/*
 * Extends the base group-table selection logic with a channel group. When the channel group is
 * active, it uses the channels table, a partial channels table beside the details view, a channel
 * details view and a "Channel: n" header. Channel selection arrives as NetworkChannelSelectedEvent
 * and opens or closes the details view, while other group types fall through to the base class.
 * _detailsOpenFlag, shared with the base, decides whether the full or the partial table goes into
 * GroupTableContentRegion.
 */
using AppKit;
using System;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Mac.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.NetworksPresenter.Mac.Interfaces;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.WiFi.Enums;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Enums;
using RalnoVan.NetworksPresenter.Mac.UI;
using RalnoVan.NetworksPresenter.Office.Mac.Controllers;
using RalnoVan.Inssider.Mac.Interfaces;

namespace Macssider
{
    [Export(typeof(IGroupTableSelectionSynchronizer))]
    [Export(typeof(IGroupDetailsSynchronizer))]
    public class OfficeGroupTableSelectionSynchronizer : GroupTableSelectionSynchronizer
    {
        [Import]
        private ChannelPartialTableViewController _channelPartialTableViewController;

        [Import]
        private ChannelsTableViewController _channelsTableViewController;

        [Import]
        private IChannelDataProvider _channelDataProvider;
        
        [ImportingConstructor]
        public OfficeGroupTableSelectionSynchronizer(IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
            // Subscribed in the constructor, so channel selections are handled from creation, even
            // before a channel group is shown.
            _eventAggregator.GetEvent<NetworkChannelSelectedEvent>().Subscribe(NetworkChannelSelectedEventHandler);
        }

        void NetworkChannelSelectedEventHandler(NetworkChannel networkChannel)
        {
            // Selections are ignored unless the channel group is the one currently shown.
            if (_selectedGroupType == GroupType.ChannelGroup)
            {
                // If detail view is showing, and a new network is selected, update header
                UpdateHeaderForGroupType(_selectedGroupType);

                // A null channel means the selection was cleared, so details close. For example,
                // selecting channel 6 with details shut sets the flag and shows them, and a later
                // null hides them again.
                var showDetailsFlag = networkChannel != null;
                // DoShowDetails runs only when the state changes, so picking another channel while
                // details are open just refreshes the header above.
                if (showDetailsFlag != _detailsOpenFlag)
                {
                    _detailsOpenFlag = showDetailsFlag;
                    base.DoShowDetails(showDetailsFlag);
                }
            }
        }

        protected override void SetupViewsForSelectedGroupType(GroupType groupType)
        {
            // Every group type other than the channel group keeps the default group table
            // controller.
            var viewController = (NSViewController)_groupTableViewController;

            if (groupType == GroupType.ChannelGroup)
            {
                viewController = _channelsTableViewController;
            }

            // The chosen controller becomes current, and its view replaces the region's content
            // before the base setup runs.
            _currentGroupTableViewController = (IGroupTableViewController)viewController;
            _regionManager.SetupViewWithReplacement("GroupTableContentRegion", viewController.View);

            base.SetupViewsForSelectedGroupType(groupType);
        }

        protected override bool CanShowDetailsForGroupType(GroupType groupType)
        {
            if (_selectedGroupType == GroupType.ChannelGroup)
            {
                // For the channel group, details are possible only while a channel is selected;
                // the groupType argument is not consulted here.
                return (_channelDataProvider.ItsSelectedNetworkChannel != null);
            }

            return base.CanShowDetailsForGroupType(groupType);
        }

        protected override void ShowDetailsViewForGroupType(GroupType groupType)
        {
            if (_selectedGroupType == GroupType.ChannelGroup)
            {
                _mainWindowController.ShowChannelDetailsView();
                UpdateHeaderForGroupType(groupType);
            }
            else
            {
                base.ShowDetailsViewForGroupType(groupType);
            }
        }

        protected override void OnBeforeDetailsShow()
        {
            // Set up the view, and make sure it's the first responder
            var displayMode = _detailsOpenFlag ? GroupTableDisplayMode.PartialTable : GroupTableDisplayMode.FullTable;

            if (_selectedGroupType == GroupType.ChannelGroup)
            {
                if (displayMode == GroupTableDisplayMode.PartialTable)
                {
                    _regionManager.SetupViewWithReplacement(
                        "GroupTableContentRegion", _channelPartialTableViewController.View);
                    _channelPartialTableViewController.BecomeFirstResponder();
                }
                else
                {
                    _regionManager.SetupViewWithReplacement(
                        "GroupTableContentRegion", _channelsTableViewController.View);
                    _channelsTableViewController.BecomeFirstResponder();
                }
            }

            base.OnBeforeDetailsShow();
        }

        protected override void UpdateHeaderForGroupType(GroupType groupType)
        {
            switch (_selectedGroupType)
            {
                case GroupType.ChannelGroup:
                    // With no selected channel, the header is left unchanged and the base is not
                    // called; otherwise channel 6 gives "Channel: 6".
                    var networkChannel = _channelDataProvider.ItsSelectedNetworkChannel;
                    if (networkChannel == null)
                    {
                        break;
                    }
                    var channelHeader = string.Format("Channel: {0}", networkChannel.ItsChannelNumber);
                    _groupDetailsHeaderViewController.SetHeader(channelHeader);
                    return;

                default:
                    base.UpdateHeaderForGroupType(groupType);
                    break;
            }
        }

        protected override void NetworkGroupTypeSelectedEventHandler(GroupTypeSelectionInfo info)
        {
            // Clears the channels table selection when leaving the channel group, checked before
            // the base handler runs.
            if (_selectedGroupType == GroupType.ChannelGroup) _channelsTableViewController.ClearSelection();
            base.NetworkGroupTypeSelectedEventHandler(info);
        }
    }
}
