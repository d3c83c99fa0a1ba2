/*
 * View-bound state for one channel selection button: its label, selected and supported flags, and
 * the channels it covers. The label and both flags raise change notifications through the
 * NotificationObject base so bindings refresh. The channel list does not, so replacing it is not
 * announced.
 */
using RalnoVan.Infrastructure.ViewModels;
using System.Collections.Generic;

namespace RalnoVan.Inssider.Windows.Models
{
    public class ChannelsSelectionViewButtonModel : NotificationObject
    {
        private string _buttonString;
        /// <summary>
        /// Both flags start false, so a new button is unselected and unsupported until set.
        /// </summary>
        private bool _selected = false;
        private bool _supported = false;
        private List<uint> _channels;

        public List<uint> ItsChannels
        {
            get { return _channels; }
            set { _channels = value; }
        }

        public string ItsChannelsButtonString
        {
            get { return _buttonString; }
            set
            {
                _buttonString = value;
                RaisePropertyChanged(() => ItsChannelsButtonString);
            }
        }

        public bool ItsSelectedFlag
        {
            get { return _selected; }
            set
            {
                _selected = value;
                RaisePropertyChanged(() => ItsSelectedFlag);
            }
        }

        public bool ItsSupportedFlag
        {
            get { return _supported; }
            set
            {
                _supported = value;
                RaisePropertyChanged(() => ItsSupportedFlag);
            }
        }

        public ChannelsSelectionViewButtonModel(string buttonString)
        {
            // The label goes through its property setter, so a change notification is already
            // raised during construction.
            ItsChannelsButtonString = buttonString;
            // The list starts empty rather than null, so callers can add channels at once.
            ItsChannels = new List<uint>();
        }
    }
}
