/*
 * Names a span of channels by its first and last channel number plus a display label; the
 * constructor sets all three, and the setters allow later changes without any notification.
 */
namespace RalnoVan.Inssider.Windows.Models
{
    public class ChannelsGroupModel
    {
        private uint _startChannel;
        private uint _endChannel;
        private string _displayName;

        public uint ItsStartChannel
        {
            get { return _startChannel; }
            set { _startChannel = value; }
        }

        public uint ItsEndChannel
        {
            get { return _endChannel; }
            set { _endChannel = value; }
        }

        public string ItsDisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }
        /// <summary>
        /// Nothing checks that the start is at or below the end; the values are stored exactly as
        /// given.
        /// </summary>
        public ChannelsGroupModel(uint startChannel, uint endChannel, string displayName)
        {
            _startChannel = startChannel;
            _endChannel = endChannel;
            _displayName = displayName;
        }
    }
}
