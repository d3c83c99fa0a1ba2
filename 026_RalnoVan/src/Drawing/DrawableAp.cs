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

        /// <summary>
        /// The alias the user gave, else the SSID.
        /// </summary>
        public string GetNetworkLabel()
        {
            return string.IsNullOrEmpty(_accessPoint.ItsAlias) ? _accessPoint.ItsSsid : _accessPoint.ItsAlias;
        }
    }
}
