/*
 * Exported view model for the channel summary report. It returns a fixed report name and holds the
 * selected channel.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.ReportBuilder.Models;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    [Export]
    public class ChannelSummaryViewModel : NotificationObject, IReportDelegate
    {
        // 'itsEventAggregator' is used in MEF for construction
        private readonly IEventAggregator itsEventAggregator;

        public string ItsReportName
        {
            get { return "ChannelSummaryReport"; }
        }

        private NetworkChannel m_ItsSelectedNetworkChannel;
        /// <summary>
        /// The setter only stores the value and raises no change notification, so bindings to this
        /// property do not refresh when it is assigned.
        /// </summary>
        public NetworkChannel ItsSelectedNetworkChannel
        {
            get { return m_ItsSelectedNetworkChannel; }
            
            set { m_ItsSelectedNetworkChannel = value;  }
        }
    }
}
