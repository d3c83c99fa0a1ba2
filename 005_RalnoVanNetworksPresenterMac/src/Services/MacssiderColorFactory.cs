/*
 * Supplies the Mac palette as static colors and maps measured values to one of four NSColors each
 * for signal strength, beacon overhead and WiFi utilization. The class is exported to MEF under
 * the InssiderColorFactory contract, so composition that imports that base type receives this
 * subclass. The three four-step NSColor sets reuse the same four RGB values in the same order.
 */
using AppKit;

using RalnoVan.Inssider.Services;

using System.ComponentModel.Composition;

using Color = RalnoVan.Infrastructure.Drawing.Color;

namespace RalnoVan.NetworksPresenter.Mac.Services
{
    [Export(typeof(InssiderColorFactory))]
    public class MacssiderColorFactory : InssiderColorFactory
    {
        /// <summary>
        /// Infrastructure Color values are given as alpha, red, green, blue. Callers such as
        /// RowColorProvider convert them with ToNSColor.
        /// </summary>
        public static Color DefaultTextColor = Color.FromArgb(255, 240, 240, 240);
        public static Color DefaultBgColor = Color.FromArgb(255, 5, 5, 5);
        public static Color SelectedMemberTextColor = Color.FromArgb(255, 1, 1, 1);
        public static Color OddRowColor = Color.FromArgb(255, 0, 0, 0);
        public static Color EvenRowColor = Color.FromArgb(255, 37, 37, 37);
        public static Color TableHeaderBgColor = Color.FromArgb(255, 24, 34, 36);
        public static Color TableHeaderBgSelectedColor = Color.FromArgb(240, 24, 34, 36);
        public static Color TableHeaderFgColor = Color.FromArgb(255, 149, 181, 181);
        public static Color TableHeaderBorderColor = Color.FromArgb(255, 0, 0, 0);
        public static Color TableHorizontalGridColor = Color.FromArgb(255, 50, 50, 50);

        public static NSColor GreatSignalColor = NSColor.FromRgb(0.149019608f, 0.498039216f, 0.0f);
        public static NSColor GoodSignalColor = NSColor.FromRgb(0.203921569f, 0.678431373f, 0.0f);
        public static NSColor MedSignalColor = NSColor.FromRgb(1.0f, 0.533333333f, 0.0f);
        public static NSColor LowSignalColor = NSColor.FromRgb(0.929411765f, 0.396078431f, 0.396078431f);

        public static NSColor LowOverheadColor = NSColor.FromRgb(0.149019608f, 0.498039216f, 0.0f);
        public static NSColor MediumOverheadColor = NSColor.FromRgb(0.203921569f, 0.678431373f, 0.0f);
        public static NSColor HighOverheadColor = NSColor.FromRgb(1.0f, 0.533333333f, 0.0f);
        public static NSColor VeryHighOverheadColor = NSColor.FromRgb(0.929411765f, 0.396078431f, 0.396078431f);

        public static NSColor LowWiFiUtilizationColor = NSColor.FromRgb(0.149019608f, 0.498039216f, 0.0f);
        public static NSColor MediumWiFiUtilizationColor = NSColor.FromRgb(0.203921569f, 0.678431373f, 0.0f);
        public static NSColor HighWiFiUtilizationColor = NSColor.FromRgb(1.0f, 0.533333333f, 0.0f);
        public static NSColor VeryHighWiFiUtilizationColor = NSColor.FromRgb(0.929411765f, 0.396078431f, 0.396078431f);

        /// <summary>
        /// Bands are 10 wide and include their upper edge: -60 gives Great, -65 Good, -80 Med and
        /// -80.5 Low. NaN fails every comparison and ends as LowSignalColor.
        /// </summary>
        public static NSColor SignalStrengthToNsColor(float signal)
        {
            if (signal >= -60)
            {
                return GreatSignalColor;
            }
            else if (signal < -60 && signal >= -70)
            {
                return GoodSignalColor;
            }
            else if (signal < -70 && signal >= -80)
            {
                return MedSignalColor;
            }
            else
            {
                return LowSignalColor;
            }
        }

        /// <summary>
        /// Upper bounds are inclusive: 0.10 gives Low, 0.15 Medium, 0.50 High and 0.51 VeryHigh.
        /// Negative values fall in Low. NaN fails every test and returns VeryHighOverheadColor.
        /// </summary>
        public static NSColor BeaconOverheadToNsColor(double beaconOverhead)
        {
            if (beaconOverhead <= 0.10)
            {
                return LowOverheadColor;
            }
            if (beaconOverhead <= 0.20)
            {
                return MediumOverheadColor;
            }
            if (beaconOverhead <= 0.50)
            {
                return HighOverheadColor;
            }
            return VeryHighOverheadColor;
        }

        /// <summary>
        /// Uses the same scheme as beacon overhead, with steps at 0.20, 0.40 and 0.60. For example,
        /// 0.40 gives Medium and 0.41 gives High.
        /// </summary>
        public static NSColor WiFiUtilizationToNsColor(double beaconOverhead)
        {
            if (beaconOverhead <= 0.20)
            {
                return LowWiFiUtilizationColor;
            }
            if (beaconOverhead <= 0.40)
            {
                return MediumWiFiUtilizationColor;
            }
            if (beaconOverhead <= 0.60)
            {
                return HighWiFiUtilizationColor;
            }
            return VeryHighWiFiUtilizationColor;
        }
    }
}
