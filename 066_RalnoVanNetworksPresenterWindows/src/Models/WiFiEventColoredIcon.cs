/*
 * Pairs an icon string with the WPF Brush it is drawn in; both are plain read-write properties
 * without change notification, so bindings won't see later assignments.
 */
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Models
{
    public class WiFiEventColoredIcon
    {
        private string iconString;
        private Brush iconColor;

        public string ItsIconString
        {
            get
            {
                return iconString;
            }

            set
            {
                iconString = value;
            }
        }

        public Brush ItsIconColor
        {
            get
            {
                return iconColor;
            }

            set
            {
                iconColor = value;
            }
        }
    }
}
