/*
 * Holds what is needed to draw one radio on a channel graph. The constructor picks a colour from
 * RSSI thresholds and takes the primary and wide channel edges, the centre frequency and the
 * B-type flag from a ChannelInfo. Line thickness, label, priority and fill percentage can be
 * changed after construction.
 */
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;
using System;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    public class DrawableRadio
    {
        public Color ItsColor { get; set; }
        public float ItsLineThickness { get; set; } = 2.0F;
        public string ItsLabel { get; set; }
        public int ItsRssi { get; set; }

        public uint ItsWideLeftEdgeFrequency { get; set; }
        public uint ItsWideRightEdgeFrequency { get; set; }
        public uint ItsCenterFrequency { get; set; }

        public uint ItsPrimaryLeftEdgeFrequency { get; set; }
        public uint ItsPrimaryRightEdgeFrequency { get; set; }

        public bool ItsBTypeFlag { get; set; }
        public DrawingPriority ItsDrawingPriority { get; set; }
        private double _itsFillPercentage;
        public double ItsFillPercentage
        {
            get { return _itsFillPercentage; }
            set
            {
                // Only the upper bound is enforced: 1.4 is stored as 1, while negative values pass
                // through unchanged.
                _itsFillPercentage = Math.Min(value, 1d);
            }
        }
        public bool ItsHighlightFontFlag { get; set; }

        #region Constructor.
        public DrawableRadio(int rssi, ChannelInfo channelInfo, bool highlightFontFlag = false)
        {
            // Bounds are inclusive: -65 gives the good colour, -70 and -75 the strong colour, and
            // -76 or lower the weak colour.
            if (rssi >= -65)
            {
                ItsColor = Services.StaticColorService.ItsGoodSignalColor;
            }
            else if (rssi >= -75)
            {
                ItsColor = Services.StaticColorService.ItsDefaultStrongColor;
            }
            else
            {
                ItsColor = Services.StaticColorService.ItsDefaultWeakColor;
            }

            // Every radio starts in the background priority, whatever its signal.
            ItsDrawingPriority = DrawingPriority.Background;
            ItsRssi = rssi;
            // For these widths the wide edges come straight from the channel. The primary edges
            // come from a second ChannelInfo that has the same primary frequency and band but the
            // enum's default width. The edges that this second channel reports are then used as
            // the primary span.
            if (channelInfo.Width == ChannelWidth.TwentyMHz ||
                 channelInfo.Width == ChannelWidth.FourtyMHz ||
                 channelInfo.Width == ChannelWidth.EightyMHz ||
                 channelInfo.Width == ChannelWidth.OneSixtyMHz)
            {
                ItsWideLeftEdgeFrequency = channelInfo.WideLeftEdgeFrequency;
                ItsWideRightEdgeFrequency = channelInfo.WideRightEdgeFrequency;
                var manualChannel = new ChannelInfo();
                manualChannel.PrimaryFrequency = channelInfo.PrimaryFrequency;
                manualChannel.Band = channelInfo.Band;
                manualChannel.Width = default(ChannelWidth);
                ItsPrimaryLeftEdgeFrequency = manualChannel.WideLeftEdgeFrequency;
                ItsPrimaryRightEdgeFrequency = manualChannel.WideRightEdgeFrequency;
            }
            else
            {
                // For any other width, the primary and wide spans are the same edges.
                ItsPrimaryLeftEdgeFrequency = channelInfo.WideLeftEdgeFrequency;
                ItsWideLeftEdgeFrequency = channelInfo.WideLeftEdgeFrequency;
                ItsPrimaryRightEdgeFrequency = channelInfo.WideRightEdgeFrequency;
                ItsWideRightEdgeFrequency = channelInfo.WideRightEdgeFrequency;
            }
            // Integer average of the wide edges, truncated: edges 2401 and 2422 give 2411.
            ItsCenterFrequency = (ItsWideLeftEdgeFrequency + ItsWideRightEdgeFrequency) / 2;
            ItsBTypeFlag = channelInfo.IsBType;
            ItsHighlightFontFlag = highlightFontFlag;
        }
        #endregion Constructor.

    }
}
