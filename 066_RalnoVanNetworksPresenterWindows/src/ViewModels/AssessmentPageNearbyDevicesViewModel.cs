using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Enums;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// The assessment page's table of nearby devices: the clients heard around that are not
    /// associated with a network (the client list's Unassociated filter, all bands).
    /// </summary>
    [Export]
    public class AssessmentPageNearbyDevicesViewModel : NotificationObject
    {
        private readonly IWiFiCollectionsService _wiFiCollections;

        [ImportingConstructor]
        public AssessmentPageNearbyDevicesViewModel(IWiFiCollectionsService wiFiCollections)
        {
            _wiFiCollections = wiFiCollections;
        }

        /// <summary>
        /// The nearby devices as tab-separated lines with a header, for the clipboard button.
        /// </summary>
        public string ItsContentsForNearbyDevicesClipboard
        {
            get
            {
                var builder = new StringBuilder();
                builder.AppendLine("DEVICE\tVENDOR\tSIGNAL");
                foreach (var client in _wiFiCollections.ItsClientCollection.Values.ToList()
                    .Where(client => ClientFilterHelper.DoesPassViewFilter(client, ClientViewFilters.Unassociated, ChannelBand.All, null)))
                {
                    builder.AppendLine($"{client.ItsName}\t{client.ItsVendor}\t{client.ItsRssi}");
                }

                return builder.ToString();
            }
        }
    }
}
