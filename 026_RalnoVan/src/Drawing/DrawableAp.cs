using System.Drawing;
using RalnoVan.WiFi.Helpers;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Drawing
{
    /// <summary>
    /// Adapts one access point to the drawing interface so it is drawn as its own arc.
    /// </summary>
    public class DrawableAp : IDrawableNetwork
    {
        readonly IAccessPoint _accessPoint;

        /// <summary>
        /// An access point with no known width reports 0 here, so it is drawn with zero width.
        /// </summary>
        public float ItsChannelWidth { get { return _accessPoint.ChannelWidth().GetValueOrDefault(); } }
        public float ItsCenterFrequency { get { return _accessPoint.CenterFrequency(); } }
        public int ItsSignal { get { return _accessPoint.ItsRssiData.ItsLastReadRssi; } }
        public string ItsSecurityString { get { return _accessPoint.ItsSecurityString; } }

        public Color ItsColor { get; private set; }

        public DrawableAp(IAccessPoint accessPoint, Color color)
        {
            _accessPoint = accessPoint;
            ItsColor = color;
        }

        public bool NetworkIsBStyle()
        {
            return _accessPoint.IsTypeB();
        }

        public string GetNetworkLabel()
        {
            return _accessPoint.ItsAlias;
        }
    }
}
