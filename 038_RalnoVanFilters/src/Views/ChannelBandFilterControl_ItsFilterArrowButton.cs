using System.Drawing;

namespace RalnoVan.Resources.Views
{
    /// <summary>
    /// Image of ChannelBandFilterControl's arrow button. The image is not in this code base:
    /// GetObject hands back a blank placeholder.
    /// </summary>
    public class ChannelBandFilterControl_ItsFilterArrowButton
    {
        public object GetObject()
        {
            return new Bitmap(16, 16);
        }
    }
}
