/*
 * Holds one row of the channels table as bindable state: each property setter stores its value and
 * then raises a change notification for that property, even when the new value equals the old one.
 * The constructor fills in the channel details and a starting dot brush. The channel string stays
 * null and the active flag stays false until a caller sets them.
 */
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Core.Models;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Models
{
    /// <summary>
    /// Data model of a row in the Channels Table component in the Assessment page
    /// </summary>
    public class ChannelsTableDataModel : NotificationObject
    {
        private bool itsChannelActive;
        private SolidColorBrush itsActivityDotColorBrush;
        private ChannelDetails itsChannelDetails;
        private string itsChannelString;

        public bool ItsChannelActive
        {
            get
            {
                return itsChannelActive;
            }
            set
            {
                itsChannelActive = value;
                // The notification comes after the assignment, so listeners that read the property
                // on change see the new value.
                RaisePropertyChanged(() => ItsChannelActive);
            }

        }

        public SolidColorBrush ItsActivityDotColorBrush
        {
            get
            {
                return itsActivityDotColorBrush;
            }
            set
            {
                itsActivityDotColorBrush = value;
                RaisePropertyChanged(() => ItsActivityDotColorBrush);
            }

        }

        public ChannelDetails ItsChannelDetails
        {
            get
            {
                return itsChannelDetails;
            }
            set
            {
                itsChannelDetails = value;
                RaisePropertyChanged(() => ItsChannelDetails);
            }

        }

        public string ItsChannelString
        {
            get
            {
                return itsChannelString;
            }
            set
            {
                itsChannelString = value;
                RaisePropertyChanged(() => ItsChannelString);
            }

        }

        public ChannelsTableDataModel(ChannelDetails channelDetails)
        {
            ItsChannelDetails = channelDetails;
            // An ARGB colour with alpha 0 makes the activity dot fully transparent, so it stays
            // invisible until a caller assigns another brush.
            ItsActivityDotColorBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
        }
    }
}
