using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Data;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Office.Interfaces;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    public partial class ChannelsTableViewModel
    {
        private SubscriptionToken itsChannelDataAvailableToken;

        /// <summary>
        /// The table's rows follow each publication of channel data, as the Mac channel tables'
        /// do (002/005 ChannelTableViewModel, on the same channel data provider); the view source
        /// over them is what the channels views bind to. Picking a row (the grid's selection moves
        /// the view's current item) selects its channel and opens its details, as the group table does.
        /// </summary>
        [ImportingConstructor]
        public ChannelsTableViewModel(IEventAggregator eventAggregator, IChannelDataProvider channelDataProvider)
        {
            itsEventAggregator = eventAggregator;
            itsChannelDataProvider = channelDataProvider;
            itsRefreshLock = new object();
            m_Channels = new ObservableCollection<NetworkChannel>();
            ItsChannelCollectionViewSource = new CollectionViewSource { Source = m_Channels };
            itsChannelDataAvailableToken = itsEventAggregator.GetEvent<ChannelDataAvailableEvent>().Subscribe(OnChannelDataAvailable, ThreadOption.UIThread, true);
            ItsChannelCollectionViewSource.View.CurrentChanged += OnCurrentChannelChanged;
        }

        /// <summary>
        /// A picked row, not one the refresh moves to (a refresh holds the refresh lock), is the
        /// selected channel, and its details open.
        /// </summary>
        private void OnCurrentChannelChanged(object sender, EventArgs e)
        {
            var channel = ItsChannelCollectionViewSource.View.CurrentItem as NetworkChannel;
            if (Monitor.IsEntered(itsRefreshLock) || channel == null)
            {
                return;
            }
            itsChannelDataProvider.SetSelectedChannel(channel);
            groupDetailsSynchronizer.Value.Open(channel);
        }

        /// <summary>
        /// The list is cleared and refilled in place under the refresh lock, so the view source
        /// keeps its sorting.
        /// </summary>
        private void OnChannelDataAvailable(IList<NetworkChannel> channels)
        {
            lock (itsRefreshLock)
            {
                m_Channels.Clear();
                foreach (NetworkChannel channel in channels)
                {
                    m_Channels.Add(channel);
                }
                // The selected channel's row stays picked, so a click on any other row is a change.
                uint? selected = itsChannelDataProvider.ItsSelectedNetworkChannel?.ItsChannelNumber;
                ItsChannelCollectionViewSource.View.MoveCurrentTo(m_Channels.FirstOrDefault(channel => channel.ItsChannelNumber == selected));
            }
        }

        public void Dispose()
        {
            ItsChannelCollectionViewSource.View.CurrentChanged -= OnCurrentChannelChanged;
            if (itsChannelDataAvailableToken != null)
            {
                itsEventAggregator.GetEvent<ChannelDataAvailableEvent>().Unsubscribe(itsChannelDataAvailableToken);
                itsChannelDataAvailableToken = null;
            }
        }

        /// <summary>
        /// The channels table as tab-separated lines with a header, for the channels view's clipboard
        /// button (066 ChannelsTableView).
        /// </summary>
        public string ItsContentsForChannelsTableClipboard
        {
            get
            {
                var builder = new StringBuilder();
                builder.AppendLine("CHANNEL\tNETWORKS\tOVERLAPPING\tMAX SIGNAL\tUTILIZATION");
                if (m_Channels != null)
                {
                    foreach (var channel in m_Channels)
                    {
                        builder.AppendLine($"{channel.ItsChannelNumber}\t{channel.ItsOnChannelNetworks?.Count}\t{channel.ItsOverlappingNetworks?.Count}\t{channel.ItsMaxDbm}\t{channel.ItsUtilization:p2}");
                    }
                }

                return builder.ToString();
            }
        }
    }
}
