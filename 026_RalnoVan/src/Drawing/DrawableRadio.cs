/*
 * Wraps a RadioGroup as an IDrawableNetwork, so the shared network drawer can plot a whole radio.
 * Frequency, width, signal and label come from the group, and the color is fixed when the object
 * is constructed.
 */
using System.Drawing;
using RalnoVan.WiFi.Helpers;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Drawing
{
    public class DrawableRadio : IDrawableNetwork
    {
        readonly RadioGroup _radio;

        public float ItsChannelWidth { get { return _radio.ChannelWidth().GetValueOrDefault(); } }
        public float ItsCenterFrequency { get { return _radio.CenterFrequency().GetValueOrDefault(); } }
        public int ItsSignal { get { return (int)_radio.ItsSignal; } }
        /// <summary>
        /// Always empty, so the dash-style lookup in NetworksDrawer falls to its default and radios
        /// get solid outlines.
        /// </summary>
        public string ItsSecurityString { get { return ""; } }

        public Color ItsColor { get; private set; }

        public DrawableRadio(RadioGroup dataGroup, Color color)
        {
            _radio = dataGroup;
            ItsColor = color;
        }

        public bool NetworkIsBStyle()
        {
            return _radio.IsTypeB();
        }

        public string GetNetworkLabel()
        {
            return _radio.ItsAlias;
        }

    }
}
