namespace RalnoVan.Inssider.Mac.Controllers
{
	public partial class MainWindowController
	{
		/// <summary>
		/// Channel grouping: the details pane holds the channel details in place of the network
		/// (radio and network-name) details.
		/// </summary>
		public void SwitchToChannelsViews ()
		{
			essidDetails.Hidden = true;
			radioDetails.Hidden = true;
			channelDetails.Hidden = false;
		}

		/// <summary>
		/// Any grouping but channels: the channel details give way to the network details.
		/// </summary>
		public void SwitchToNetworkViews ()
		{
			channelDetails.Hidden = true;
		}
	}
}
