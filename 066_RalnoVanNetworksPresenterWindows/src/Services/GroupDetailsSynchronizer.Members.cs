using RalnoVan.Inssider.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows.Services
{
	public partial class GroupDetailsSynchronizer
	{
		/// <summary>
		/// Hides the details pane: the dashboard's group-selected flag goes down.
		/// </summary>
		public void Close()
		{
			_dashboardViewModel.Value.ItsNetworkDataGroupSelectedFlag = false;
		}

		/// <summary>
		/// Shows the details of a channel: the header gets the channel, the dashboard shows the pane.
		/// </summary>
		public void Open(NetworkChannel networkChannel)
		{
			_groupSummaryViewModel.Value.ItsSelectedNetworkChannel = networkChannel;
			_dashboardViewModel.Value.ItsNetworkDataGroupSelectedFlag = true;
		}

		/// <summary>
		/// Shows the details of a network group: the header gets the group, the dashboard shows the pane.
		/// </summary>
		public void Open(INetworkDataGroup networkDataGroup)
		{
			_groupSummaryViewModel.Value.ItsSelectedDataGroup = networkDataGroup;
			_dashboardViewModel.Value.ItsNetworkDataGroupSelectedFlag = true;
		}
	}
}
