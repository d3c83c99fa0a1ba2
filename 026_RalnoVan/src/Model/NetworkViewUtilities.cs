/*
 * Shared colours for access points. ApColors holds eleven fixed colours, and UsedColors is a
 * static list, empty at start, that all callers share.
 */
using System.Collections.Generic;
using System.Drawing;

namespace RalnoVan.Model
{
    public static class NetworkViewUtilities
    {
        /// <summary>
        /// FromArgb with three arguments sets alpha to 255, so every entry is opaque.
        /// </summary>
        public static Color[] ApColors = new Color[] {
            Color.FromArgb(0xFF,0x0,0x0),
            Color.FromArgb(0x2E,0xCE,0xC),
            Color.FromArgb(0xCE,0xC,0x82),
            Color.FromArgb(0xFE,0xE7,0x0),
            Color.FromArgb(0x15,0x34,0xCE),
            Color.FromArgb(0x99,0x99,0x99),
            Color.FromArgb(0xFF,0x99,0x0),
            Color.FromArgb(0xC,0x99,0xCE),
            Color.FromArgb(0x73,0x4E,0x0),
            Color.FromArgb(0xBA,0xE8,0x6),
            Color.FromArgb(0x7F,0xC,0xCE)
        };

        public static List<Color> UsedColors = new List<Color>();

    }
}
