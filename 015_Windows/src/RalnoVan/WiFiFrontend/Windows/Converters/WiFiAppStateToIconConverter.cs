using System;
using System.Windows.Data;
using RalnoVan.WiFiFrontend.Enums;

namespace RalnoVan.WiFiFrontend.Windows.Converters
{
    /// <summary>
    /// Converts a <see cref="WiFiAppStateType"/> into the correct icon to display to the user.
    /// </summary>
    [ValueConversion(typeof(WiFiAppStateType), typeof(string))]
    public partial class WiFiAppStateToIconConverter : IValueConverter
    {
        /// <summary>
        /// The leading space and trailing padding offset the glyph to counter centering in a large
        /// square and scaling the svg; Error uses one fewer trailing space.
        /// </summary>
        private readonly string Stopped = String.Concat(" ", IconResources.Stop, "    "); // need this offset product of centering in a large square and scaling the svg
        private readonly string Scanning = IconResources.Unlocked20LtGreen;
        /// <summary>
        /// Shares the Scanning icon, so these states look identical to the user.
        /// </summary>
        private readonly string StoppingOrScanningCrashed = IconResources.Unlocked20LtGreen;
        private readonly string Error = String.Concat(" ", IconResources.Exclamation, "   "); // need this offset product of centering in a large square and scaling the svg
    }
}
