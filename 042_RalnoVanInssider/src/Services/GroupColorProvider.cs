namespace RalnoVan.Inssider.Services
{
    #region Using Directives

    using System.Collections.Generic;
    using System.ComponentModel.Composition;

    using RalnoVan.Infrastructure.Drawing;
    using RalnoVan.Inssider.Interfaces;
    using RalnoVan.WiFi.Interfaces;

    #endregion

    /// <summary>
    /// Gives each network group its own colour: the next colour of the access points' palette, the first time
    /// the group (by identifier) is asked for; the same colour every time after. Its access points
    /// are drawn in the group's colour, the connected one filled.
    /// </summary>
    [Export]
    [Export(typeof(IGroupColorProvider))]
    public class GroupColorProvider : IGroupColorProvider
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public Color GetColorBrush(INetworkDataGroup networkDataGroup)
        {
            string key = networkDataGroup.ItsIdentifier ?? string.Empty;
            lock (_colors)
            {
                Color color;
                if (!_colors.TryGetValue(key, out color))
                {
                    color = AccessPointColorProvider.Palette[_colors.Count % AccessPointColorProvider.Palette.Length];
                    _colors.Add(key, color);
                }
                return color;
            }
        }

        public Color GetAccessPointColor(IAccessPoint ap, INetworkDataGroup networkDataGroup)
        {
            return GetColorBrush(networkDataGroup);
        }

        public bool GetAccessPointFillBool(IAccessPoint ap)
        {
            return ap.ItsConnectedFlag;
        }
    }
}
