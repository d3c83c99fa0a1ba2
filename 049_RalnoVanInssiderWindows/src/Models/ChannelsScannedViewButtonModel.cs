/*
 * Describes one channel button in the channels-scanned view: the channel numbers it covers, its
 * label text, and whether it is selected and supported.
 */
using RalnoVan.Infrastructure.ViewModels;
using System.Collections.Generic;

namespace RalnoVan.Inssider.Windows.Models
{
    public class ChannelsScannedViewButtonModel : NotificationObject
    {
        private string _ChannelsButtonString;
        private bool _SelectedFlag;
        private bool _SupportedFlag;

        private List<uint> _Channels;

        public List<uint> ItsChannels { get; set; }
        public string ItsChannelsButtonString { get; set; }
        public bool ItsSelectedFlag { get; set; }
        public bool ItsSupportedFlag { get; set; }
    }
}
