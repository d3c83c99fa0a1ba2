using System.Text;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    public partial class ChannelsTableViewModel
    {
        /// <summary>
        /// The committed half of the view model subscribes to nothing (its drill-down token is never
        /// set), so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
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
