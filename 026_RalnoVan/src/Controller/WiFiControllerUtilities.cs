/*
 * Shared palette of eleven fixed access-point colours, plus a list for recording which colours are
 * in use; both are public static fields.
 */
namespace RalnoVan.Controller
{
    using System.Collections.Generic;
    using System.Drawing;

    public static class WifiControllerUtilities
    {
        public static Color[] ApColors = new[]
        {
            Color.FromArgb(255, 0, 0),     // red
            Color.FromArgb(46, 206, 12),    // lt green
            Color.FromArgb(206, 12, 130),   // lt red
            Color.FromArgb(254, 231, 0),    // yellow
            Color.FromArgb(21, 52, 206),   // blue
            Color.FromArgb(153, 153, 153),  // gray
            Color.FromArgb(255, 153, 0),    // orange
            Color.FromArgb(12, 153, 206),   // lt blue
            Color.FromArgb(115, 78, 00),    // brown
            Color.FromArgb(186, 232, 06),   // lime
            Color.FromArgb(127, 12, 206),   // purple
        };

        /// <summary>
        /// Starts empty and is mutable, so additions persist for the process and are seen by all
        /// callers.
        /// </summary>
        public static List<Color> UsedColors = new List<Color>();
    }
}
