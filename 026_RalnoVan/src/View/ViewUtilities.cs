/*
 * Shared view enums for channel, dash and x-axis styles, plus an image scaling helper.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using Growl.Connector;
using Growl.CoreLibrary;

namespace RalnoVan.View
{
    public enum ChannelTypes
    {
        Network = 0,
        Zigbee = 1
    }

    public enum DashType
    {
        Dot,
        Dash,
        Solid
    };

    public enum XAxisStylesEnum 
    {
        None = 0, 
        Frequency = 1,
        Wifi = 2,
        Zigbee = 3
    };

    public sealed class ViewUtilities
    {
        /// <summary>
        /// Draws the whole source image stretched into a new width-by-height bitmap with bicubic
        /// interpolation, ignoring aspect ratio. For example, a 200x100 image scaled to 50x50 is
        /// squashed horizontally. The caller owns the returned bitmap.
        /// </summary>
        public static System.Drawing.Image ScaleImage(int width, int height, System.Drawing.Image img)
        {
            Bitmap bmp = new Bitmap(width, height);
            Graphics graph = Graphics.FromImage(bmp);
            graph.InterpolationMode = InterpolationMode.HighQualityBicubic;

            graph.DrawImage(img, 0, 0, width, height);
            graph.Dispose();
            return (Image)bmp;
        }
    }
}
