namespace RalnoVan.Inssider.Services
{
    #region Using Directives

    using System.Collections.Generic;
    using System.ComponentModel.Composition;

    using RalnoVan.Infrastructure.Drawing;
    using RalnoVan.WiFi.Interfaces;

    #endregion

    /// <summary>
    /// Gives each access point its own colour: the next colour of a fixed palette, the first time
    /// the access point (by BSSID) is asked for; the same colour every time after.
    /// </summary>
    [Export]
    public class AccessPointColorProvider
    {
        internal static readonly Color[] Palette =
        {
            Color.FromArgb(255, 31, 119, 180),
            Color.FromArgb(255, 255, 127, 14),
            Color.FromArgb(255, 44, 160, 44),
            Color.FromArgb(255, 214, 39, 40),
            Color.FromArgb(255, 148, 103, 189),
            Color.FromArgb(255, 140, 86, 75),
            Color.FromArgb(255, 227, 119, 194),
            Color.FromArgb(255, 127, 127, 127),
            Color.FromArgb(255, 188, 189, 34),
            Color.FromArgb(255, 23, 190, 207),
        };

        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public Color GetAccessPointColor(IAccessPoint accessPoint)
        {
            string key = accessPoint.ItsBssid.ItsStringValue;
            lock (_colors)
            {
                Color color;
                if (!_colors.TryGetValue(key, out color))
                {
                    color = Palette[_colors.Count % Palette.Length];
                    _colors.Add(key, color);
                }
                return color;
            }
        }
    }
}
