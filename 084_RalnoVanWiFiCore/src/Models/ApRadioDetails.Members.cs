using System.Linq;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFi.Core.Models
{
    public partial class ApRadioDetails
    {
        /// <summary>
        /// Address (as a number) of the radio's first BSSID, by which the collections service
        /// tells radios apart; 0 once the radio has no BSSID left.
        /// </summary>
        public ulong ItsAdvertisingBssid
        {
            get
            {
                IBssidDetails first = ItsBssidCollection.Values.FirstOrDefault();
                return first == null ? 0 : first.ItsMacAddress.AsUint64;
            }
        }

        public Channel Channel
        {
            get { return ItsChannelInfo?.ItsChannel; }
        }

        public int Health { get; set; }
    }
}
